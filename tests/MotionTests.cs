/*
 * Drives the motion executor with MoveStep, a test step that logs its start, moves one axis to an
 * absolute position and finishes once the axis reports motion done. The tests queue steps with
 * AddToRun, replace the queue with JustRun, run steps beside the queue with AddParallelToRun, and
 * merge several steps into one with mjMergeMultiMotionSteps. They check order through the static
 * Log and through the executor's added, start and done events. An error text given to a step makes
 * it fail on its first Run, and Throws makes Run raise an exception instead.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xunit;

namespace mjAutomationTools.Tests
{
    /// <summary>
    /// A motion as a machine program writes one: move the axis, wait until it is done; or fail.
    /// </summary>
    public class MoveStep : mjMotionSteps
    {
        private readonly mjMotionAxis m_axis;
        private readonly double m_target_mm;
        /// <summary>
        /// Log is static and shared by every MoveStep, so StartMachine clears it at the start of
        /// each test, and writes to it are locked.
        /// </summary>
        public static readonly List<string> Log = new List<string>();
        /// <summary>
        /// Hold keeps the step in Running after its move is done, so a test can keep it as the
        /// machine's current motion for as long as it needs.
        /// </summary>
        public bool Hold;
        public bool Throws;

        /// <summary>
        /// A non-null error is stored as m_msg. The step then ends in Error on its first Run, and
        /// that text becomes the machine's LastError, as the error tests show.
        /// </summary>
        public MoveStep(string name, mjMotionAxis axis, double target_mm, string error = null)
        {
            m_name = name;
            m_axis = axis;
            m_target_mm = target_mm;
            m_msg = error;
        }

        public override void Run()
        {
            // Throws is checked before anything else, so a throwing step neither logs nor moves.
            if (Throws) throw new InvalidOperationException(m_msg);
            // m_now_step is 0 only on the first call: that call logs, starts the move and sets it
            // to 1. Every later call only polls.
            if (m_now_step == 0)
            {
                lock (Log) { Log.Add("run " + m_name); }
                m_state = mjMotionStepState.Running;
                // With an error text, the step goes to Error without moving the axis.
                if (m_msg != null)
                {
                    m_state = mjMotionStepState.Error;
                    return;
                }
                m_axis.T_MoveAbsoluteMM(m_target_mm);
                m_now_step = 1;
            }
            else if (!Hold && m_axis.IsMotionDone)
            {
                // Finish is set only once the step is not held and the axis reports done. Until
                // then the state stays Running.
                m_state = mjMotionStepState.Finish;
            }
        }
    }

    public class MotionTests
    {
        /// <summary>
        /// The handlers add to this list under a lock, as the events may be raised off the test
        /// thread.
        /// </summary>
        private readonly List<string> m_events = new List<string>();

        private TestMachine StartMachine()
        {
            // Log is cleared before the machine starts, so each test sees only its own steps.
            MoveStep.Log.Clear();
            var machine = TestMachine.Start();
            machine.MotionStart += (s, e) => { lock (m_events) m_events.Add("start " + e.Key); };
            machine.MotionDone += (s, e) => { lock (m_events) m_events.Add("done " + ((mjMotionSteps)e.Data[0]).Name); };
            machine.MotionStepAdded += (s, e) => { lock (m_events) m_events.Add("added " + e.Key); };
            return machine;
        }

        [Fact]
        public void AddToRun_RunsQueuedMotionsInOrderWithTheirEvents()
        {
            using (var machine = StartMachine())
            {
                var axis = machine.MotionAxes[0];
                machine.AddToRun(new MoveStep("A", axis, 10));
                machine.AddToRun(new MoveStep("B", axis, 20));
                Assert.True(machine.WaitForMachineIdle(5000));

                // Added events are checked apart from start and done, since they come from
                // AddToRun and could interleave with the start of A.
                Assert.Equal(new[] { "added A", "added B" }, m_events.FindAll(e => e.StartsWith("added")));
                Assert.Equal(new[] { "start A", "done A", "start B", "done B" }, m_events.FindAll(e => !e.StartsWith("added")));
                // The axis ends at the target of the last queued step, 20 mm.
                Assert.Equal(20, Settings.Position(axis), 3);
                Assert.False(machine.IsError);
            }
        }

        [Fact]
        public void JustRun_ReplacesQueuedMotionsAndParallelMotionsRunBesideTheQueue()
        {
            using (var machine = StartMachine())
            {
                var x = machine.MotionAxes[0];
                var held = new MoveStep("held", x, 5) { Hold = true };
                machine.AddToRun(held);
                // The test waits until held is the current motion, so the calls below act on a
                // busy queue.
                Assert.True(Settings.WaitFor(() => machine.NowMotion == held));
                // "dropped" is queued behind held. The JustRun that follows replaces it, so it
                // never appears in Log.
                machine.AddToRun(new MoveStep("dropped", x, 7));
                machine.JustRun(new MoveStep("replacement", x, 9));
                // The parallel step moves the second axis while held still blocks the queue, so
                // the machine stays Running after it is done.
                machine.AddParallelToRun(new MoveStep("parallel", machine.MotionAxes[1], 3));
                Assert.True(Settings.WaitFor(() => m_events.Contains("done parallel")));
                Assert.Equal(mjMotionExecuteState.Running, machine.State);

                // Releasing held lets it finish, and then the replacement step runs.
                held.Hold = false;
                Assert.True(machine.WaitForMachineIdle(5000));
                Assert.Equal(new[] { "run held", "run parallel", "run replacement" }, MoveStep.Log);
                Assert.Equal(9, Settings.Position(x), 3);
                Assert.Equal(3, Settings.Position(machine.MotionAxes[1]), 3);
            }
        }

        [Fact]
        public void AnErrorStep_SetsIsErrorAndLastErrorUntilTheNextAddToRun()
        {
            using (var machine = StartMachine())
            {
                // The error text makes this step fail at once. Its done event is still raised.
                machine.AddToRun(new MoveStep("broken", machine.MotionAxes[0], 1, "axis X lost"));
                Assert.True(machine.WaitForMachineIdle(5000));
                Assert.True(machine.IsError);
                Assert.Equal("axis X lost", machine.LastError);
                Assert.Contains("done broken", m_events);

                // The next AddToRun clears IsError, and a good step then leaves it false.
                machine.AddToRun(new MoveStep("fine", machine.MotionAxes[0], 1));
                Assert.True(machine.WaitForMachineIdle(5000));
                Assert.False(machine.IsError);
            }
        }

        [Fact]
        public void AMergedMotion_RunsItsPartsInTurnAndEndsInTheErrorOfAPart()
        {
            using (var machine = StartMachine())
            {
                var axis = machine.MotionAxes[0];
                // A merged motion with no parts must still finish without error. LastError serves
                // as the assertion message.
                machine.AddToRun(new mjMergeMultiMotionSteps("empty", true));
                Assert.True(machine.WaitForMachineIdle(5000), machine.LastError);
                // Parts given to the constructor run one after another, and the merged motion
                // finishes after B. The axis ends at 8 mm.
                var merged = new mjMergeMultiMotionSteps("merged", true, new MoveStep("A", axis, 4), new MoveStep("B", axis, 8));
                machine.AddToRun(merged);
                Assert.True(machine.WaitForMachineIdle(5000));
                Assert.Equal(new[] { "run A", "run B" }, MoveStep.Log);
                Assert.Equal(mjMotionStepState.Finish, merged.State);
                Assert.Equal(8, Settings.Position(axis), 3);

                // Parts can also be added with AddMotionStep. C fails, so D never runs, and the
                // merged motion ends in Error with C's text.
                var failing = new mjMergeMultiMotionSteps("failing", true);
                failing.AddMotionStep(new MoveStep("C", axis, 2, "part C failed"));
                failing.AddMotionStep(new MoveStep("D", axis, 6));
                machine.AddToRun(failing);
                Assert.True(machine.WaitForMachineIdle(5000));
                Assert.Equal(mjMotionStepState.Error, failing.State);
                Assert.True(machine.IsError);
                Assert.Equal("part C failed", machine.LastError);
                Assert.DoesNotContain("run D", MoveStep.Log);
            }
        }

        [Fact]
        public void AParallelMotionThatThrows_EndsTheLoopWithItsErrorAndReleasesTheLock()
        {
            using (var machine = StartMachine())
            {
                machine.AddParallelToRun(new MoveStep("throwing", machine.MotionAxes[0], 1, "axis X lost") { Throws = true });
                // WaitForMachineIdle is called with no timeout inside a task, so the test can
                // bound the wait itself. It returns false because the loop ended in error.
                var wait = Task.Run(() => machine.WaitForMachineIdle());
                Assert.True(wait.Wait(5000));
                Assert.False(wait.Result);
                Assert.True(machine.IsError);
                Assert.Equal("axis X lost", machine.LastError);
                // A further AddParallelToRun must return within two seconds, which shows that the
                // lock held for parallel motions was let go after the throw.
                Assert.True(Task.Run(() => machine.AddParallelToRun(new MoveStep("after", machine.MotionAxes[0], 1))).Wait(2000));
            }
        }
    }
}
