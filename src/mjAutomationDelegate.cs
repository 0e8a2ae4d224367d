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

    //影像擷取請求完成事件傳入的變數名稱
    public class mjCaptureDoneEventArgs : System.EventArgs
    {
        /// <summary>
        /// Both buffers are stored as given and may be null; receivers must check before use.
        /// </summary>
        public mjCaptureDoneEventArgs(mjICaptureBuffer sbuffer, mjICaptureBuffer cbuffer)
        {
            m_source_buffer = sbuffer;
            m_color_buffer = cbuffer;
        }

        private mjICaptureBuffer m_source_buffer;
        private mjICaptureBuffer m_color_buffer;

        public mjICaptureBuffer SourceBuffer
        {
            get { return m_source_buffer; }
        }

        public mjICaptureBuffer ColorBuffer
        {
            get { return m_color_buffer; }
        }
    }


    /// <summary>
    /// 影像擷取完成的Delegate
    /// </summary>
    public delegate void mjCaptureDoneEventHandler(object sender, mjCaptureDoneEventArgs e);
    #endregion


    #region mjCaptureNotify

    //通知影像擷取程式，系統當時的狀態
    public class mjCaptureNotifyEventArgs : System.EventArgs
    {
        /// <summary>
        /// Carries a notify kind with the current source and color buffers, which are stored as
        /// given.
        /// </summary>
        public mjCaptureNotifyEventArgs(mjCaptureNotify notify, mjICaptureBuffer src_buff, mjICaptureBuffer color_buf)
        {
            m_notify = notify;
            //< 通知種類
            m_source_buffer = src_buff;
            m_color_buffer = color_buf;
        }

        private mjCaptureNotify m_notify;
        private mjICaptureBuffer m_source_buffer;
        private mjICaptureBuffer m_color_buffer;

        public mjICaptureBuffer SourceBuffer
        {
            get { return m_source_buffer; }
        }

        public mjICaptureBuffer ColorBuffer
        {
            get { return m_color_buffer; }
        }

        public mjCaptureNotify Notify
        {
            get { return m_notify; }
        }
    }


    /// <summary>
    /// Handlers get the notify kind and buffers of the capture at that moment.
    /// </summary>
    public delegate void mjCaptureNotifyEventHandler(object sender, mjCaptureNotifyEventArgs e);
    #endregion
}
