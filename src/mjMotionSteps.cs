/*
 * Defines the motion objects the executor drives. A motion's Run is called again and again, and it
 * reports progress through State: Waiting until its first Run, then Running, then Finish or Error,
 * with Message holding the error text. The base Run only marks the motion Running; subclasses
 * advance m_now_step, set Finish or Error themselves, and can use the timer helpers to bound a
 * wait. mjMergeMultiMotionSteps runs a list of motions one after another through its own Run
 * calls, so the executor sees them as a single motion.
 */
using System;
using System.Collections.ObjectModel;
namespace mjAutomationTools
{
    /// <summary>
    /// 動作定義
    /// </summary>
    public class mjMotionSteps
    {


        protected int m_identify;
        protected string m_name;
        /// <summary>
        /// The base class starts at 0; the merged motion uses -1 to mean not started.
        /// </summary>
        protected int m_now_step;

        protected mjMotionStepState m_state;

        /// <summary>
        /// Defaults to true; the executor raises start and done events only when this is true.
        /// </summary>
        protected bool m_trigger_event;

        /// <summary>
        /// IsTimeout reports a timeout only while this is true; IsTimeElapse does not read it.
        /// </summary>
        protected bool m_detect_timeout;

        #region 計時
        protected DateTime m_check_time;

        protected double m_timeout_sec;

        #endregion

        protected string m_msg;

        protected bool m_merge_steps;

        protected mjMotionExecutor m_machine;

        public int Identify { get => m_identify; }

        public mjMotionStepState State { get => m_state; }
        public string Name { get => m_name; }
        public bool TriggerEvent { get => m_trigger_event; }

        public bool DetectTimeout { get => m_detect_timeout; }

        public int NowStep { get => m_now_step; }

        public string Message { get => m_msg; }
        public bool MergedSteps { get => m_merge_steps; }

        public mjMotionSteps()
        {
            m_state = mjMotionStepState.Waiting;
            m_machine = null;
            m_now_step = 0;
            m_merge_steps = false;
            m_trigger_event = true;
        }

        virtual public void Run()
        {
            m_state = mjMotionStepState.Running;
        }

        /// <summary>
        /// Later elapsed times are measured from this call. Example: after StartTimerSec(2.5),
        /// IsTimeElapse becomes true once more than 2.5 s have passed.
        /// </summary>
        protected void StartTimerSec(double timeout_sec)
        {
            m_check_time = DateTime.Now;
            m_timeout_sec = timeout_sec;
        }

        protected double ElapseInSec()
        {
            return (DateTime.Now - m_check_time).TotalSeconds;
        }

        protected bool IsTimeout()
        {
            if (!m_detect_timeout)
            {
                return false;
            }
            return ElapseInSec() > m_timeout_sec;
        }
        protected bool IsTimeElapse()
        {
            return ElapseInSec() > m_timeout_sec;
        }
    }

    /// <summary>
    /// 合併動作，將多個動作整合成單個動作用的動作
    /// </summary>
    public class mjMergeMultiMotionSteps : mjMotionSteps
    {
        private Collection<mjMotionSteps> m_motion_step_list;

        private mjMotionSteps m_now_motion_step = null;

        /// <summary>
        /// Returns 0 before the first sub-motion is taken.
        /// </summary>
        public int NowExecutingSubMotionStep
        {
            get
            {
                if (m_now_motion_step != null)
                {
                    return m_now_motion_step.NowStep;
                }
                else
                {
                    return 0;
                }
            }
        }

        public mjMotionSteps NowExecutingSubMotion { get => m_now_motion_step; }

        public mjMergeMultiMotionSteps(string name, bool trigger_event) : base()
        {
            // A value of -1 tells Run that the first sub-motion has not been taken yet.
            m_now_step = -1;
            m_trigger_event = trigger_event;
            m_name = name;
            m_merge_steps = true;

            m_motion_step_list = new Collection<mjMotionSteps>();
        }
        /// <summary>
        /// Sub-motions run in the order they are passed in.
        /// </summary>
        public mjMergeMultiMotionSteps(string name, bool trigger_event, params mjMotionSteps[] motion_steps) : base()
        {
            m_now_step = -1;
            m_trigger_event = trigger_event;
            m_name = name;
            m_merge_steps = true;
            m_motion_step_list = new Collection<mjMotionSteps>();
            foreach (mjMotionSteps amotion in motion_steps)
            {

                m_motion_step_list.Add(amotion);
            }
        }
        ~mjMergeMultiMotionSteps()
        {
            m_motion_step_list.Clear();
        }

        public override void Run()
        {
            // Every call sets the state to Running first; the Finish or Error set below is what
            // the executor checks when this call returns.
            base.Run();
            // The first sub-motion is read on the first Run; a merged motion without any
            // finishes at once.
            if (m_now_step < 0)
            {
                m_now_step = 0;
                if (m_motion_step_list.Count == 0)
                {
                    m_state = mjMotionStepState.Finish;
                    return;
                }
                m_now_motion_step = m_motion_step_list[0];
            }
            if (m_now_motion_step != null)
            {
                m_now_motion_step.Run();
                // Finish advances; a sub-motion in Error ends this motion in Error with its message.
                if (m_now_motion_step.State == mjMotionStepState.Error)
                {
                    m_msg = m_now_motion_step.Message;
                    m_state = mjMotionStepState.Error;
                }
                else if (m_now_motion_step.State == mjMotionStepState.Finish)
                {
                    // Example: with three sub-motions, when the second finishes the step becomes 2
                    // and the third is taken, and its first Run comes on the next call. When the
                    // third finishes, the step becomes 3, which equals the count, so the merged
                    // motion finishes.
                    m_now_step += 1;
                    if (m_now_step < m_motion_step_list.Count)
                    {
                        m_now_motion_step = m_motion_step_list[m_now_step];
                    }
                    else
                    {
                        m_state = mjMotionStepState.Finish;
                    }
                }
            }
        }

        /// <summary>
        /// The count is read again on each advance, so a sub-motion added before the last one
        /// finishes is still run.
        /// </summary>
        public void AddMotionStep(mjMotionSteps motion_step)
        {
            m_motion_step_list.Add(motion_step);
        }
    }
}
