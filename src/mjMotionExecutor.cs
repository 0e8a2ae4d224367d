/*
 * Builds a machine's hardware from a settings file and runs motions on one background thread.
 * Initial reads the Log and Info sections, then builds motion boards, IO boards and the virtual
 * pin map, axes, capture boards and cameras, and lighting drivers and channels. It then calls the
 * subclass's InitialComponents and starts the loop; the first failing step ends the chain with its
 * own LastError text. Callers put motions either in a serial queue, where one runs at a time in
 * order, or in a parallel list, where all of them advance on each pass. MainLoop refreshes
 * hardware status and calls Run on each motion until it reports Finish or Error. The queue and the
 * list are each guarded by locking the collection itself, and WaitForMachineIdle polls the state
 * flag that the loop recomputes.
 */
using System;
using System.IO;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using mjUtility.IniF;
using mjUtility.LogF;

namespace mjAutomationTools
{
    public abstract class mjMotionExecutor
    {
        protected string m_name = "MotionExecutor";
        protected string m_last_error = "";
        /// <summary>
        /// Read from the Info section and passed to every device, axis, camera and lighting driver
        /// constructor, so an offline machine builds all of its hardware offline.
        /// </summary>
        protected bool m_online = false;

        /// <summary>
        /// Read from the Info section; this class only exposes it.
        /// </summary>
        protected bool m_detect_timeout = false;

        protected LogFile m_log_file = null;

        /// <summary>
        /// Written by the adding methods under their lock and by the loop on each pass;
        /// WaitForMachineIdle reads it without a lock.
        /// </summary>
        protected mjMotionExecuteState m_motion_state;

        /// <summary>
        /// Created in InitialIODevices once the IO board count matches, so it stays null when an
        /// earlier step of Initial fails.
        /// </summary>
        protected mjVirtualIOControlDevice m_virtual_io_device;

        #region event & event handler
        /// <summary>
        /// MotionStart and MotionDone are raised on the loop thread, and only for motions whose
        /// TriggerEvent is true. MotionStepAdded is raised on the caller's thread by JustRun and
        /// AddToRun, but not by AddParallelToRun.
        /// </summary>
        public event mjMotionEventHandler MotionStart = null;
        public event mjMotionEventHandler MotionDone = null;
        public event mjMotionEventHandler MotionStepAdded = null;
        /// <summary>
        /// Raised with empty arguments each time LastError is set, so handlers must read LastError
        /// for the text.
        /// </summary>
        public event EventHandler UpdateMessage = null;
        #endregion

        #region property

        public bool Online { get => m_online; }

        public bool DetectTimeout { get => m_detect_timeout; }

        public string Name { get => m_name; }

        public mjMotionExecuteState State { get => m_motion_state; }
        public bool IsError { get => m_is_error; }
        /// <summary>
        /// Setting LastError also logs it once the log file exists; the missing-file error in
        /// Initial comes before that, so it only raises UpdateMessage.
        /// </summary>
        public string LastError { get => m_last_error; set
            {
                m_last_error = value;
                if (m_log_file != null)
                {
                    m_log_file.WriteLog(value);
                }
                if (UpdateMessage != null)
                {
                    UpdateMessage.Invoke(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Read without the lock, and it excludes the motion the loop has already taken.
        /// </summary>
        public int MotionQueueCount { get => m_motion_queue.Count; }

        /// <summary>
        /// Passes per second, smoothed by MainLoop and reset to 0 when the loop ends.
        /// </summary>
        public double FPS { get => m_fps; }
        public int IntervalTimeMS { get => m_interval_time_ms; }

        public mjMotionSteps NowMotion { get => m_now_motion; }

        public mjVirtualIOControlDevice VirtualIOControlDevice { get => m_virtual_io_device; }


        public mjMotionAxes MotionAxes { get => m_motion_axes; }


        public mjCameras Cameras { get => m_cameras; }

        public mjLightingChannels LightingChannels { get => m_lighting_channels; }

        #endregion

        /// <summary>
        /// Serial motions waiting to be taken. The queue object is also the lock that every
        /// producer and the loop take before touching it.
        /// </summary>
        protected Queue<mjMotionSteps> m_motion_queue = new Queue<mjMotionSteps>();

        /// <summary>
        /// Motions that advance together; the list object is their lock, and the loop holds it for
        /// its whole walk over the list.
        /// </summary>
        protected Collection<mjMotionSteps> m_parallel_motion = new Collection<mjMotionSteps>();



        /// <summary>
        /// Sleep in milliseconds at the end of each pass; it sets the loop's pace together with the
        /// time the motions themselves take.
        /// </summary>
        protected int m_interval_time_ms = 3;

        #region 機構資訊
        /// <summary>
        /// Each Initial step clears its list before filling it, so running Initial again rebuilds
        /// the hardware instead of appending to it.
        /// </summary>
        protected mjMotionControlDevices m_motion_devices = new mjMotionControlDevices();
        protected mjIOControlDevices m_io_devices = new mjIOControlDevices();
        protected mjMotionAxes m_motion_axes = new mjMotionAxes();
        protected mjCaptureControlDevices m_capture_devices = new mjCaptureControlDevices();
        protected mjCameras m_cameras = new mjCameras();

        protected mjSerialPortLightingDevices m_lighting_drivers = new mjSerialPortLightingDevices();
        protected mjLightingChannels m_lighting_channels = new mjLightingChannels();
        #endregion

        public mjMotionExecutor()
        {
        }
        ~mjMotionExecutor()
        {
        }

        /// <summary>
        /// The order is required. Info sets the counts every later step loops over. Axes index the
        /// motion boards and the pin map uses both board lists, so the boards come first. Cameras
        /// index capture boards and channels index lighting drivers, so those devices are also
        /// built first.
        /// </summary>
        virtual public bool Initial(string setting_file)
        {

            if (!File.Exists(setting_file))
            {
                LastError = "lose machine setup file!";
                return false;
            }
            IniFile cini_reader = new IniFile(setting_file);
            // The log is created before the other sections are read so that every later failure
            // text also reaches the log.
            m_log_file = new LogFile(cini_reader["Log"]);
            if (!InitialMachineInfo(cini_reader))
            {
                LastError = "initial machine info fail!";
                return false;
            }
            if (!InitialMotionDevices(cini_reader))
            {
                LastError = "initial motion devices fail!";
                return false;
            }
            if (!InitialIODevices(cini_reader))
            {
                LastError = "initial io devices fail!";
                return false;
            }
            if (!InitialMotionAxes(cini_reader))
            {
                LastError = "initial motion axes fail!";
                return false;
            }
            if (!InitialCaptureSystem(cini_reader))
            {
                LastError = "initial capture system fail!";
                return false;
            }
            if (!InitialLightingSystem(cini_reader))
            {
                LastError = "initial lighting system fail!";
                return false;
            }
            if (!InitialComponents())
            {
                LastError = "initial components fail!";
                return false;
            }
            // Start returns true without a new thread when the loop is already running, so this
            // step fails only when creating or starting the thread throws.
            if (!Start())
            {
                LastError = "start motion fail!";
                return false;
            }
            return true;
        }
        /// <summary>
        /// Stop only raises the flag, so the loop may still finish its current pass. The clears
        /// then empty the queue and the parallel list, but not the motion the loop has already
        /// taken.
        /// </summary>
        virtual public void Cloae()
        {
            Stop();
            ClearAllMotion();
            ClearAllParallelMotion(null);
        }

        /// <summary>
        /// Before Initial creates the log file this does nothing.
        /// </summary>
        public void WriteLog(string msg)
        {
            if (m_log_file != null)
            {
                m_log_file.WriteLog(msg);
            }
        }

        /// <summary>
        /// Drops anything still queued and replaces it with this motion; a motion already taken by
        /// the loop keeps running. State is set to Running under the queue's lock, before
        /// enqueueing, so a waiter does not see Idle in the gap before the loop picks it up.
        /// </summary>
        public void JustRun(mjMotionSteps motion)
        {
            Monitor.Enter(m_motion_queue);
            m_motion_state = mjMotionExecuteState.Running;
            m_motion_queue.Clear();
            m_motion_queue.Enqueue(motion);
            Monitor.Exit(m_motion_queue);
            OnMotionStepAdded(this, new mjMotionEventArgs(motion));
        }
        /// <summary>
        /// Unlike JustRun and AddParallelToRun, this clears the error flag, so IsError then covers
        /// only errors since the last AddToRun.
        /// </summary>
        public void AddToRun(mjMotionSteps motion)
        {
            m_is_error = false;
            Monitor.Enter(m_motion_queue);
            m_motion_state = mjMotionExecuteState.Running;
            m_motion_queue.Enqueue(motion);
            Monitor.Exit(m_motion_queue);
            OnMotionStepAdded(this, new mjMotionEventArgs(motion));
        }

        /// <summary>
        /// No MotionStepAdded event is raised here. The loop walks the list from its end, so the
        /// newest parallel motion runs first within each pass.
        /// </summary>
        public void AddParallelToRun(mjMotionSteps motion)
        {
            Monitor.Enter(m_parallel_motion);
            m_motion_state = mjMotionExecuteState.Running;
            m_parallel_motion.Add(motion);
            Monitor.Exit(m_parallel_motion);
        }

        /// <summary>
        /// The state is not changed here; the loop recomputes Idle on its next pass.
        /// </summary>
        public void ClearAllMotion()
        {
            Monitor.Enter(m_motion_queue);
            m_motion_queue.Clear();
            Monitor.Exit(m_motion_queue);

        }

        /// <summary>
        /// Every parallel motion is dropped at once, without a done event or AfterMotionDone for
        /// any of them.
        /// </summary>
        public void ClearAllParallelMotion(mjMotionSteps motion)
        {
            Monitor.Enter(m_parallel_motion);
            m_parallel_motion.Clear();
            Monitor.Exit(m_parallel_motion);
        }

        public bool WaitForMachineIdle()
        {
            // A timeout of -1 means the call returns only on Idle or when the loop thread has
            // ended.
            return WaitForMachineIdle(-1);
        }
        /// <summary>
        /// Polls every 30 ms. A timeout of zero or less waits forever, so the overload without a
        /// timeout passes -1. Returns false when the timeout passes while the machine is still
        /// busy, or when the loop has ended.
        /// </summary>
        public bool WaitForMachineIdle(double timeout_ms)
        {
            DateTime start_time = DateTime.Now;
            while (true)
            {
                if (m_motion_state == mjMotionExecuteState.Idle)
                {
                    return true;
                }
                // MainLoop leaves the state at Stop when it exits, so Idle can never come after
                // that; this check keeps the wait from running forever.
                if (m_main_thread == null || !m_main_thread.IsAlive)
                {
                    break;
                }
                System.Threading.Thread.Sleep(30);
                if (timeout_ms > 0)
                {
                    // Example: with 100 ms, the fourth 30 ms sleep brings the elapsed time to
                    // about 120 ms, and the wait returns false without checking the state one last
                    // time.
                    if ((DateTime.Now - start_time).TotalMilliseconds > timeout_ms)
                    {
                        break;
                    }
                }
            }
            return false;
        }

        #region event firing
        /// <summary>
        /// These are virtual so a subclass can hook the events. They run on the loop thread, so
        /// handlers delay the next Run of every motion.
        /// </summary>
        virtual protected void OnMotionStart(object sender, mjMotionEventArgs e)
        {
            if (MotionStart != null)
                MotionStart(sender, e);
        }
        virtual protected void OnMotionDone(object sender, mjMotionEventArgs e)
        {
            if (MotionDone != null)
                MotionDone(sender, e);
        }
        virtual protected void OnMotionStepAdded(object sender, mjMotionEventArgs e)
        {
            if (MotionStepAdded != null)
                MotionStepAdded(sender, e);
        }
        #endregion


        /// <summary>
        /// Runs at the start of each pass, refreshing axes, then motion boards, then IO boards, so
        /// the motions' Run calls in that pass see freshly read status.
        /// </summary>
        virtual protected void RefreshStatus()
        {
            foreach (var axis in m_motion_axes)
            {
                axis.RefreshAxisStatus();
            }

            foreach (var device in m_motion_devices)
            {
                device.RefreshInputStatus();
            }
            foreach (var device in m_io_devices)
            {
                device.RefreshInputStatus();
            }
        }
        /// <summary>
        /// Called after all hardware lists are built and before the loop starts; returning false
        /// stops Initial with its own error text.
        /// </summary>
        abstract protected bool InitialComponents();
        /// <summary>
        /// Called on the loop thread once per motion, before its first Run. For a queued motion
        /// this happens just after it is dequeued and before its start event.
        /// </summary>
        virtual protected void BeforeMotionStart(mjMotionSteps motion)
        {

        }
        /// <summary>
        /// Called on the loop thread after the done event and after LastError has taken the message
        /// of a failed motion.
        /// </summary>
        virtual protected void AfterMotionDone(mjMotionSteps motion)
        {

        }

        /// <summary>
        /// Only the loop thread sets and clears this; JustRun and the clearing methods leave it
        /// alone.
        /// </summary>
        protected mjMotionSteps m_now_motion = null;

        /// <summary>
        /// Set by a failed motion or by an exception in the loop; only AddToRun clears it.
        /// </summary>
        protected bool m_is_error = false;
        protected System.Threading.Thread m_main_thread = null;
        /// <summary>
        /// Read by the loop once per pass; the loop exits at the next check after the flag is set.
        /// </summary>
        protected bool m_stop_main_thread = false;
        protected double m_fps = 0;

        #region machine info
        /// <summary>
        /// Read from the Info section. Each Initial step must build exactly this many items, or
        /// Initial fails.
        /// </summary>
        protected int m_motion_device_count = 0;
        protected int m_io_device_count = 0;
        protected int m_axis_count = 0;
        protected int m_capture_device_count = 0;
        protected int m_camera_count = 0;
        protected int m_lighting_device_count = 0;
        protected int m_lighting_channel_count = 0;
        #endregion
        /// <summary>
        /// One pass: refresh hardware status, start or step the current queued motion, step every
        /// parallel motion, then recompute Idle or Running. Any exception ends the loop, releases
        /// the parallel list's lock, sets IsError and LastError and leaves the state at Stop.
        /// </summary>
        virtual protected void MainLoop()
        {

            // The state is set as the thread starts, so waiters see Idle rather than Stop while
            // the loop runs.
            m_motion_state = mjMotionExecuteState.Idle;

            try
            {
                while (!m_stop_main_thread)
                {
                    // Taken before the status refresh, so the pass time used for FPS includes the
                    // refresh, the Run calls and the sleep.
                    long start_tick = DateTime.Now.Ticks;
                    RefreshStatus();

                    // A queued motion is taken only when none is current, which keeps serial
                    // motions one at a time and in order.
                    if (m_now_motion == null)
                    {
                        Monitor.Enter(m_motion_queue);
                        if (m_motion_queue.Count > 0)
                        {
                            m_now_motion = m_motion_queue.Dequeue();
                        }
                        Monitor.Exit(m_motion_queue);

                        if (m_now_motion != null)
                        {
                            BeforeMotionStart(m_now_motion);
                            if (m_now_motion.TriggerEvent)
                            {
                                OnMotionStart(this, new mjMotionEventArgs(m_now_motion));
                            }
                        }
                    }
                    if (m_now_motion != null)
                    {
                        // The current motion gets one Run per pass until it reports Finish or
                        // Error.
                        m_now_motion.Run();
                        if (m_now_motion.State == mjMotionStepState.Finish || m_now_motion.State == mjMotionStepState.Error)
                        {
                            if (m_now_motion.State == mjMotionStepState.Error)
                            {
                                m_is_error = true;
                            }
                            // MotionDone fires before LastError takes the message, so a MotionDone
                            // handler that reads LastError still sees the previous text.
                            if (m_now_motion.TriggerEvent)
                            {
                                OnMotionDone(this, new mjMotionEventArgs(m_now_motion));
                            }
                            if (m_now_motion.State == mjMotionStepState.Error)
                            {
                                LastError = m_now_motion.Message;
                            }
                            AfterMotionDone(m_now_motion);
                            // Clearing the current motion lets the next queued motion be taken on
                            // the following pass, not in this one.
                            m_now_motion = null;
                        }
                    }

                    // The lock is held through every parallel Run and every done handler, so
                    // AddParallelToRun blocks until this part of the pass ends.
                    Monitor.Enter(m_parallel_motion);
                    // The walk runs backwards so RemoveAt does not shift items still to be
                    // visited. Example: with three motions, removing index 2 leaves indexes 0 and
                    // 1 in place.
                    for (int ti = m_parallel_motion.Count - 1; ti >= 0; ti--)
                    {
                        mjMotionSteps motion_step = m_parallel_motion[ti];
                        // A parallel motion still in Waiting has not run yet, so this is its start;
                        // it gets BeforeMotionStart but no start event.
                        if (motion_step.State == mjMotionStepState.Waiting)
                        {
                            BeforeMotionStart(motion_step);
                        }
                        motion_step.Run();
                        if (motion_step.State == mjMotionStepState.Finish || motion_step.State == mjMotionStepState.Error)
                        {
                            if (motion_step.State == mjMotionStepState.Error)
                            {
                                m_is_error = true;
                            }
                            if (motion_step.TriggerEvent)
                            {
                                OnMotionDone(this, new mjMotionEventArgs(motion_step));
                            }

                            if (motion_step.State == mjMotionStepState.Error)
                            {
                                LastError = motion_step.Message;
                            }
                            AfterMotionDone(motion_step);


                            m_parallel_motion.RemoveAt(ti);
                        }
                    }
                    Monitor.Exit(m_parallel_motion);

                    // Counts are read under both locks, so a motion added right now is not
                    // overwritten by Idle.
                    Monitor.Enter(m_motion_queue);
                    Monitor.Enter(m_parallel_motion);
                    // Idle needs all three conditions at once: no current motion, an empty queue
                    // and an empty parallel list.
                    if (m_now_motion == null && m_motion_queue.Count == 0 && m_parallel_motion.Count == 0)
                    {
                        m_motion_state = mjMotionExecuteState.Idle;
                    }
                    else
                    {
                        m_motion_state = mjMotionExecuteState.Running;
                    }
                    Monitor.Exit(m_parallel_motion);
                    Monitor.Exit(m_motion_queue);

                    System.Threading.Thread.Sleep(m_interval_time_ms);
                    // Weighted average with the new sample at one fifth. Example: FPS at 100 and a
                    // 4 ms pass (40000 ticks) give an instant rate of 250, so (400 + 250) / 5 =
                    // 130.
                    m_fps = (m_fps * 4 + (double)TimeSpan.TicksPerSecond / (DateTime.Now.Ticks - start_tick)) / 5;
                }
            }
            catch (Exception e)
            {
                // An exception thrown during the parallel walk would otherwise leave that list
                // locked, and every later AddParallelToRun would block.
                if (Monitor.IsEntered(m_parallel_motion)) Monitor.Exit(m_parallel_motion);
                m_is_error = true;
                LastError = e.Message;
            }
            // Both a stop request and an exception end here, so waiters see Stop and find the
            // thread dead.
            m_motion_state = mjMotionExecuteState.Stop;
            m_fps = 0;
        }
        /// <summary>
        /// A live loop thread is kept and reported as started. Otherwise the stop flag is reset and
        /// a new thread runs MainLoop, and any exception during this makes Start return false.
        /// </summary>
        private bool Start()
        {
            try
            {
                if (m_main_thread != null)
                {
                    if (m_main_thread.IsAlive)
                    {
                        return true;
                    }
                    m_main_thread.Abort();
                }
                m_stop_main_thread = false;
                m_main_thread = new System.Threading.Thread(MainLoop);
                m_main_thread.Name = "Thread mjMotionExecutor MainLoop";
                m_main_thread.Start();
            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// This only raises the flag and does not wait for the thread to end.
        /// </summary>
        private void Stop()
        {
            m_stop_main_thread = true;
        }

        #region 初始化
        /// <summary>
        /// This step always succeeds; the subclass can override it to read more keys. The counts
        /// read here drive every later step.
        /// </summary>
        virtual protected bool InitialMachineInfo(IniFile ini_reader)
        {
            SectionData cinfo_section = ini_reader["Info"];
            m_online = cinfo_section["Online"].ValueBoolean;
            m_detect_timeout = cinfo_section["DetectTimeout"].ValueBoolean;
            m_name = cinfo_section["Name"].ValueString;
            m_motion_device_count = cinfo_section["MotionDeviceCount"].ValueInt32;
            m_io_device_count = cinfo_section["IODeviceCount"].ValueInt32;
            m_axis_count = cinfo_section["AxisCount"].ValueInt32;
            m_capture_device_count = cinfo_section["CaptureDeviceCount"].ValueInt32;
            m_camera_count = cinfo_section["CameraCount"].ValueInt32;
            m_lighting_device_count = cinfo_section["LightingDeviceCount"].ValueInt32;
            m_lighting_channel_count = cinfo_section["LightingChannelCount"].ValueInt32;
            return true;
        }
        /// <summary>
        /// Sections MotionDevice0 through MotionDevice(N-1) must all exist. A missing section, an
        /// unknown DeviceType or a failed board Initial stops the step at once. Example: a count of
        /// 2 needs MotionDevice0 and MotionDevice1.
        /// </summary>
        private bool InitialMotionDevices(IniFile ini_reader)
        {
            m_motion_devices.Clear();
            for (int ti = 0; ti < m_motion_device_count; ti++)
            {
                string section_name = "MotionDevice" + ti.ToString();
                if (ini_reader.IsSectionExists(section_name))
                {
                    SectionData cinfo_section = ini_reader[section_name];
                    string device_type = cinfo_section["DeviceType"].ValueString;
                    mjMotionControlDevice tdevice = null;
                    if (device_type == "AMAX1240")
                    {
                        tdevice = new mjAdvantechAMAX1240(m_online);
                    }
                    if (tdevice == null)
                    {
                        return false;
                    }
                    if (!tdevice.Initial(cinfo_section))
                    {
                        return false;
                    }
                    m_motion_devices.Add(tdevice);
                }
                else
                {
                    return false;
                }
            }
            // The board list must end with exactly the configured count.
            if (m_motion_devices.Count != m_motion_device_count)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Works like the motion board step with IODevice sections, where three DeviceType strings
        /// are recognised. It then builds the virtual pin map over both board lists.
        /// </summary>
        private bool InitialIODevices(IniFile ini_reader)
        {
            m_io_devices.Clear();
            for (int ti = 0; ti < m_io_device_count; ti++)
            {
                string section_name = "IODevice" + ti.ToString();
                if (ini_reader.IsSectionExists(section_name))
                {
                    SectionData cinfo_section = ini_reader[section_name];
                    string device_type = cinfo_section["DeviceType"].ValueString;
                    mjIOControlDevice tdevice = null;
                    if (device_type == "AMAX1752")
                    {
                        tdevice = new mjAdvantechAMAX1752(m_online);
                    }
                    else if (device_type == "AMAX1754")
                    {
                        tdevice = new mjAdvantechAMAX1754(m_online);
                    }
                    else if (device_type == "AMAX1756")
                    {
                        tdevice = new mjAdvantechAMAX1756(m_online);
                    }
                    if (tdevice == null)
                    {
                        return false;
                    }
                    if (!tdevice.Initial(cinfo_section))
                    {
                        return false;
                    }
                    m_io_devices.Add(tdevice);
                }
                else
                {
                    return false;
                }
            }
            if (m_io_devices.Count != m_io_device_count)
            {
                return false;
            }
            else
            {
                // A new virtual device is created on every call, even when no pins are configured.
                m_virtual_io_device = new mjVirtualIOControlDevice();
                // When any IO or motion board is configured, both the InputPin and OutputPin
                // sections are required. With no boards of either kind, the virtual device is left
                // without pins.
                if (m_io_device_count != 0 || m_motion_device_count != 0)
                {
                    string section_name = "InputPin";
                    if (ini_reader.IsSectionExists(section_name))
                    {
                        SectionData cinfo_section = ini_reader[section_name];
                        if (!m_virtual_io_device.InitialInputPins(m_io_devices, m_motion_devices, cinfo_section))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                    section_name = "OutputPin";
                    if (ini_reader.IsSectionExists(section_name))
                    {
                        SectionData cinfo_section = ini_reader[section_name];
                        if (!m_virtual_io_device.InitialOutputPins(m_io_devices, m_motion_devices, cinfo_section))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }

            }


            return true;
        }

        private bool InitialMotionAxes(IniFile ini_reader)
        {
            m_motion_axes.Clear();
            for (int ti = 0; ti < m_axis_count; ti++)
            {
                string section_name = "MotionAxis" + ti.ToString();
                if (ini_reader.IsSectionExists(section_name))
                {
                    SectionData cinfo_section = ini_reader[section_name];
                    // DeviceID indexes the motion boards built earlier and is range-checked below;
                    // DeviceAxisID is passed on to the axis as it is.
                    int device_id = cinfo_section["DeviceID"].ValueInt32;
                    int device_axis_id = cinfo_section["DeviceAxisID"].ValueInt32;
                    string axis_type = cinfo_section["AxisType"].ValueString;

                    if (device_id < 0 || device_id >= m_motion_devices.Count)
                    {
                        return false;
                    }

                    mjMotionAxis taxis = null;
                    if (axis_type == "Motion")
                    {
                        // The loop index becomes the axis's own number, so axis numbers follow the
                        // MotionAxis section numbers.
                        taxis = new mjMotionAxis(m_online, ti, m_motion_devices[device_id], device_axis_id);
                    }
                    else if (axis_type == "Scan")
                    {
                        taxis = new mjScanAxis(m_online, ti, m_motion_devices[device_id], device_axis_id);
                    }
                    if (taxis == null)
                    {
                        return false;
                    }
                    if (!taxis.Initial(cinfo_section))
                    {
                        return false;
                    }
                    // The speed template is optional. If the file fails to load, the axis is still
                    // added without it and Initial does not fail.
                    if (cinfo_section.IsKeyExists("SpeedTemplateFile"))
                    {
                        IniFile cspeed_list_reader = new IniFile();
                        if (cspeed_list_reader.Load(cinfo_section["SpeedTemplateFile"].ValueString))
                        {
                            taxis.LoadSpeedTemplate(cspeed_list_reader, "SpeedList");
                        }
                    }
                    // Each axis is servoed on during initialization, before it joins the list.
                    taxis.ServoOn(true);

                    m_motion_axes.Add(taxis);
                }
                else
                {
                    return false;
                }
            }
            if (m_motion_axes.Count != m_axis_count)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Capture boards are built first because each camera's DeviceID indexes that list. A
        /// camera whose CameraType is neither of the two recognised strings stops the step.
        /// </summary>
        private bool InitialCaptureSystem(IniFile ini_reader)
        {
            m_capture_devices.Clear();
            for (int ti = 0; ti < m_capture_device_count; ti++)
            {
                string section_name = "CaptureDevice" + ti.ToString();
                if (ini_reader.IsSectionExists(section_name))
                {
                    SectionData cinfo_section = ini_reader[section_name];
                    string device_type = cinfo_section["DeviceType"].ValueString;

                    mjCaptureControlDevice tdevice = null;
                    if (device_type == "GrabLinkFull")
                    {
                        tdevice = new mjEuresysGrabLinkFull(m_online);
                    }
                    if (tdevice == null)
                    {
                        return false;
                    }
                    if (!tdevice.Initial(cinfo_section))
                    {
                        return false;
                    }
                    m_capture_devices.Add(tdevice);
                }
                else
                {
                    return false;
                }
            }
            if (m_capture_devices.Count != m_capture_device_count)
            {
                return false;
            }
            m_cameras.Clear();
            for (int ti = 0; ti < m_camera_count; ti++)
            {
                string section_name = "Camera" + ti.ToString();
                if (ini_reader.IsSectionExists(section_name))
                {
                    SectionData cinfo_section = ini_reader[section_name];
                    string camera_type = cinfo_section["CameraType"].ValueString;
                    mjCamera tcamera = null;
                    int device_id = cinfo_section["DeviceID"].ValueInt32;
                    int device_channel_id = cinfo_section["DeviceChannelID"].ValueInt32;
                    if (device_id < 0 || device_id >= m_capture_devices.Count)
                    {
                        return false;
                    }
                    if (camera_type == "Mono16K")
                    {
                        tcamera = new mjMono16KCamera(m_online, ti, m_capture_devices[device_id], device_channel_id);
                    }
                    else if (camera_type == "Color4K")
                    {
                        tcamera = new mjColor4KCamera(m_online, ti, m_capture_devices[device_id], device_channel_id);
                    }
                    if (tcamera == null)
                    {
                        return false;
                    }
                    if (!tcamera.Initial(cinfo_section))
                    {
                        return false;
                    }
                    m_cameras.Add(tcamera);
                }
                else
                {
                    return false;
                }
            }
            if (m_cameras.Count != m_camera_count)
            {
                return false;
            }
            return true;
        }
        private bool InitialLightingSystem(IniFile ini_reader)
        {
            m_lighting_drivers.Clear();
            for (int ti = 0; ti < m_lighting_device_count; ti++)
            {
                string section_name = "LightingDevice" + ti.ToString();
                if (ini_reader.IsSectionExists(section_name))
                {
                    SectionData cinfo_section = ini_reader[section_name];
                    string device_type = cinfo_section["DeviceType"].ValueString;
                    // The channel limit from the section is given to the driver constructor,
                    // before any channel is added.
                    int channel_count = cinfo_section["MaxChannelNum"].ValueInt32;
                    mjSerialPortLightingDevice tdevice = null;
                    if (device_type == "Ellinvision")
                    {
                        tdevice = new mjEllinvisionLightingDevice(m_online, channel_count);
                    }
                    else if (device_type == "Adptive")
                    {
                        tdevice = new mjAdptiveLightingDevice(m_online, channel_count);
                    }
                    if (tdevice == null)
                    {
                        return false;
                    }
                    if (!tdevice.Initial(cinfo_section))
                    {
                        return false;
                    }
                    m_lighting_drivers.Add(tdevice);
                }
                else
                {
                    return false;
                }
            }
            if (m_lighting_drivers.Count != m_lighting_device_count)
            {
                return false;
            }
            m_lighting_channels.Clear();

            for (int ti = 0; ti < m_lighting_channel_count; ti++)
            {
                string section_name = "LightingChannel" + ti.ToString();
                if (ini_reader.IsSectionExists(section_name))
                {
                    SectionData cinfo_section = ini_reader[section_name];
                    // The loop index becomes the channel's number.
                    mjLightingChannel channel = new mjLightingChannel(ti);
                    if (!channel.Initial(cinfo_section))
                    {
                        return false;
                    }
                    // DeviceID must name a driver that has already been built. The channel is then
                    // registered with that driver, and a refusal from AddChannel stops the step.
                    if (channel.DeviceID >= m_lighting_drivers.Count)
                    {
                        return false;
                    }
                    if (!m_lighting_drivers[channel.DeviceID].AddChannel(channel))
                    {
                        return false;
                    }
                    m_lighting_channels.Add(channel);
                }
                else
                {
                    return false;
                }
            }
            if (m_lighting_channels.Count != m_lighting_channel_count)
            {
                return false;
            }
            return true;
        }

        #endregion

    }
}
