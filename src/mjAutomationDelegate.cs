namespace mjAutomationTools
{
    #region  mjMotionEvent

    /// <summary>
    /// mjMotionEvent內部變數
    /// </summary>
    public class mjMotionEventArgs : System.EventArgs
    {
        /// <summary>
        /// The data array is stored as given, not copied; changes the caller makes to it show
        /// through Data.
        /// </summary>
        public mjMotionEventArgs(string key, object[] data)
        {
            m_key = key;
            m_data = data;
        }

        /// <summary>
        /// Carries a motion: its Name as Key and the motion itself as Data.
        /// </summary>
        public mjMotionEventArgs(mjMotionSteps motion) : this(motion.Name, new object[] { motion })
        {
        }

        private object[] m_data;

        public object[] Data
        {
            get { return m_data; }
        }

        private string m_key;

        public string Key
        {
            get { return m_key; }
        }
    }

    /// <summary>
    /// Thread與UI連接事件，使用的Delegate
    /// </summary>
    public delegate void mjMotionEventHandler(object sender, mjMotionEventArgs e);
    #endregion


    #region  mjCaptureDone

    /// <summary>
    /// 影像擷取完成的Delegate
    /// </summary>
    public delegate void mjCaptureDoneEventHandler(object sender, mjCaptureDoneEventArgs e);
    #endregion


    #region mjCaptureNotify

    /// <summary>
    /// Handlers get the message of what the capture reported at that moment.
    /// </summary>
    public delegate void mjCaptureNotifyEventHandler(object sender, mjCaptureNotifyEventArgs e);
    #endregion
}
