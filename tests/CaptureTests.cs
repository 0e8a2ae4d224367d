/*
 * Runs the machine's line-scan cameras through the grabber and checks the frames and notices they
 * raise. Collect hooks CaptureDone and records each frame's id, size, pitch and two pixel bytes;
 * the tests then poll that list with WaitFor. The expected sizes are 64 by 4 with pitch 64 for the
 * mono camera, and 32 by 2 with pitch 96 for the colour camera, three bytes per pixel. The last
 * two tests build a grabber and cameras by hand to check file, channel and board errors and
 * offline behaviour.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Xunit;

namespace mjAutomationTools.Tests
{
    public class CaptureTests
    {
        /// <summary>
        /// What CaptureDone delivered: id, width, height, pitch and the first bytes of the frame,
        /// copied while the buffer is locked.
        /// </summary>
        private static List<int[]> Collect(mjCamera camera)
        {
            var frames = new List<int[]>();
            camera.CaptureDone += (s, e) =>
            {
                // Four bytes are copied so that bytes 0 and 3 can both be kept from one
                // Marshal.Copy.
                var pixels = new byte[4];
                Marshal.Copy(e.ImagePtr, pixels, 0, pixels.Length);
                // The lock guards the list against adds from the CaptureDone handler that overlap.
                lock (frames) frames.Add(new[] { e.ImageID, e.ImageWidth, e.ImageHeight, e.ImagePitch, pixels[0], pixels[3] });
            };
            return frames;
        }

        [Fact]
        public void ACameraSetUpFromItsSection_GoesLiveForNPagesAndDeliversNFrames()
        {
            using (var machine = TestMachine.Start())
            {
                mjCamera camera = machine.Cameras[0];
                var frames = Collect(camera);
                // The section gives the camera two buffers and a 100 µs exposure.
                Assert.Equal(2, camera.BufferCount);
                Assert.Equal(100, camera.ExposureTime_us);
                // Live(3) grabs three pages, and the frame ids run 0, 1, 2 although there are only
                // two buffers.
                Assert.True(camera.Live(3), camera.LastError);
                Assert.True(Settings.WaitFor(() => frames.Count == 3));
                // In each frame byte 0 equals the id and byte 3 equals the id plus 3, so frame 2
                // gives 2 and 5 and shows that each frame carries its own contents.
                Assert.Equal(new[] { 0, 64, 4, 64, 0, 3 }, frames[0]);
                Assert.Equal(new[] { 1, 64, 4, 64, 1, 4 }, frames[1]);
                Assert.Equal(new[] { 2, 64, 4, 64, 2, 5 }, frames[2]);

                mjCamera color = machine.Cameras[1];
                var color_frames = Collect(color);
                Assert.True(color.Live(2), color.LastError);
                Assert.True(Settings.WaitFor(() => color_frames.Count == 2));
                // Colour frame 1 is width 32, height 2 and pitch 96 = 32 × 3.
                Assert.Equal(new[] { 1, 32, 2, 96, 1, 4 }, color_frames[1]);
            }
        }

        [Fact]
        public void LiveFromABusyChannel_FailsUntilTheCameraStops()
        {
            using (var machine = TestMachine.Start())
            {
                mjCamera camera = machine.Cameras[0];
                var frames = Collect(camera);
                // Live with no count keeps grabbing, so a second Live(1) fails and LastError holds
                // the grabber's ACTIVE state.
                Assert.True(camera.Live());
                Assert.False(camera.Live(1));
                Assert.Equal("ACTIVE", camera.LastError);
                Assert.True(Settings.WaitFor(() => frames.Count > 3));
                Assert.True(camera.Stop());
                // Live(1) is retried until the stopped channel accepts it, and the new run's frame
                // ids start again at 0.
                Assert.True(Settings.WaitFor(() => camera.Live(1)));
                Assert.True(Settings.WaitFor(() => frames[frames.Count - 1][0] == 0));
            }
        }

        [Fact]
        public void AGrabberWithoutFreeSurfaces_ReachesCaptureNotify()
        {
            using (var machine = TestMachine.Start())
            {
                mjCamera camera = machine.Cameras[0];
                var messages = new List<string>();
                camera.CaptureNotify += (s, e) => { lock (messages) messages.Add(e.Message); };
                var frames = Collect(camera);
                // With no buffers, Live(2) raises two CaptureNotify messages, the first one for
                // signal 8, and no CaptureDone at all.
                camera.BufferCount = 0;
                Assert.True(camera.Live(2));
                Assert.True(Settings.WaitFor(() => messages.Count == 2));
                Assert.StartsWith("Signal : 8, SignalInfo : ", messages[0]);
                Assert.Empty(frames);
            }
        }

        [Fact]
        public void AMissingCameraFile_FailsTheMachineWithTheGrabbersError()
        {
            var machine = new TestMachine();
            // A bad camera file fails the whole machine's Initial with the capture-system message,
            // while a camera built alone reports the grabber's text naming the parameter and the
            // file.
            Assert.False(machine.Initial(Settings.Variant("CamFilePathName = mono16k.cam", "CamFilePathName = missing.cam")));
            Assert.Equal("initial capture system fail!", machine.LastError);
            var grabber = new mjEuresysGrabLinkFull(true);
            Assert.True(grabber.Initial(Settings.Section("CaptureDevice0")));
            var camera = new mjMono16KCamera(true, 0, grabber, 0);
            Assert.False(camera.Initial(Settings.Section("Camera0", "CamFilePathName = mono16k.cam", "CamFilePathName = missing.cam")));
            Assert.Equal("Cannot set parameter 'CamFile' to value 'missing.cam' : File not found", camera.LastError);
            // The same section with 1 as the last constructor argument also fails Initial.
            Assert.False(new mjMono16KCamera(true, 0, grabber, 1).Initial(Settings.Section("Camera0")));
            // An offline camera passes Initial with the bad file.
            var offline = new mjMono16KCamera(false, 0, grabber, 0);
            Assert.True(offline.Initial(Settings.Section("Camera0", "CamFilePathName = mono16k.cam", "CamFilePathName = missing.cam")));
            // Close succeeds when it is called twice.
            Assert.True(grabber.Close(), grabber.LastError);
            Assert.True(grabber.Close(), grabber.LastError);
        }

        [Fact]
        public void AnOfflineCamera_ReportsFixedSizesAndSkipsTheGrabber()
        {
            // With grabber and camera offline, Live succeeds, the pitch is a fixed 4096 × 3 bytes
            // and BufferCount is 0.
            var grabber = new mjEuresysGrabLinkFull(false);
            Assert.True(grabber.Initial(Settings.Section("CaptureDevice0")));
            var camera = new mjColor4KCamera(false, 0, grabber, 0);
            Assert.True(camera.Initial(Settings.Section("Camera1", "CamFilePathName = color4k.cam", "CamFilePathName = missing.cam")));
            Assert.True(camera.Live(1));
            Assert.Equal(4096 * 3, camera.ImagePitch);
            Assert.Equal(0, camera.BufferCount);
            // Even offline the trigger setters check their board index: 0 passes, and 1 is refused
            // with the board message.
            Assert.True(grabber.SetPageTriggerSource(0, mjPageTriggerSource.A));
            Assert.False(grabber.SetLineTriggerSource(1, mjLineTriggerSource.B));
            Assert.Equal("Board ID 錯誤!", grabber.LastError);
        }
    }
}
