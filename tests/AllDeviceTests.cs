/*
 * Drives AllDevice's style setters against six test devices attached through HID_Basic and checks
 * the bytes each one receives, either as a feature report or as an output report. Each test gets a
 * fresh class instance, so the constructor clears any devices left attached, attaches the six and
 * then builds AllDevice. Dispose detaches them again. The bytes are read back from each device's
 * logs under that device's lock.
 */
using System;
using System.Linq;
using System.Threading;
using MsiHid;
using MysticLight_AllDevice.Device;
using Xunit;

namespace Tests
{
    // The local devices as 005 drives them through AllDevice, with stand-in devices attached: two
    // boards, a cooler, two headsets and a GK80 keyboard (which answers its profile and version reads).
    public class AllDeviceTests : IDisposable
    {
        readonly HID_Basic.Device board7B17, boardB926, cooler, headset, headsetGH70, keyboard;
        readonly AllDevice devices;

        public AllDeviceTests()
        {
            HID_Basic.DetachAll();
            board7B17 = HID_Basic.Attach(0x1462, 0x7B17);
            boardB926 = HID_Basic.Attach(0x1462, 0xB926);
            cooler = HID_Basic.Attach(0x1FC9, 0x000B);
            headset = HID_Basic.Attach(0x0DB0, 0x0750);
            headsetGH70 = HID_Basic.Attach(0x0D22, 0x2871);
            keyboard = HID_Basic.Attach(0x0D62, 0x0B80);
            // Built after every attach, so each device is already present when AllDevice is made.
            devices = new AllDevice();
        }

        public void Dispose() { HID_Basic.DetachAll(); }

        /// <summary>
        /// Returns null when the device got no feature report. The lock is the same one the other
        /// log reads in this class take.
        /// </summary>
        static byte[] LastFeature(HID_Basic.Device device) { lock (device) return device.FeatureLog.LastOrDefault(); }

        [Fact]
        public void Static_AndOff_ReachEveryAttachedDeviceAsItsReport()
        {
            devices.Set_Style_Static(0, 10, 20, 30);
            Assert.Equal(new byte[] { 0x52, 0x01, 10, 20, 30 }, LastFeature(board7B17).Take(5));
            // 162 bytes: the board receives its whole image, not just the five bytes checked
            // above.
            Assert.Equal(162, LastFeature(board7B17).Length);
            Assert.Equal(new byte[] { 0x01, 10, 20, 30 }, LastFeature(boardB926).Skip(11).Take(4));
            Assert.Equal(new byte[] { 0x02, 0x01, 10, 20, 30 }, LastFeature(cooler).Take(5));
            // For these three devices, a match against any report in the log counts, not only
            // against the last one.
            Assert.Contains(headset.Outputs, o => o.Take(7).SequenceEqual(new byte[] { 0xFF, 0x04, 0, 0, 10, 20, 30 }));
            lock (headsetGH70) Assert.Contains(headsetGH70.FeatureLog, f => f.Skip(1).Take(6).SequenceEqual(new byte[] { 0x01, 0, 10, 20, 30, 3 }));
            lock (keyboard) Assert.Contains(keyboard.FeatureLog, f => f[1] == 0xEA && f.Skip(3).Take(10).Contains((byte)10) && f.Skip(3).Take(10).Contains((byte)30));

            devices.Set_Style_Off();
            Assert.Equal(new byte[] { 0x52, 0x01, 0, 0, 0 }, LastFeature(board7B17).Take(5));
            Assert.Equal(new byte[] { 0x02, 0x06, 0, 0, 0 }, LastFeature(cooler).Take(5));
        }

        [Fact]
        public void Breath_GoesOnlyToDevicesThatBreathe()
        {
            int sent = board7B17.FeatureLog.Count;
            devices.Set_Style_Breath(0, 10, 20, 30);
            // The count is unchanged, so nothing at all was sent to this board for Breath.
            Assert.Equal(sent, board7B17.FeatureLog.Count);
            Assert.Equal(new byte[] { 0x02, 10, 20, 30 }, LastFeature(boardB926).Skip(11).Take(4));
            Assert.Equal(new byte[] { 0x02, 0x04, 10, 20, 30 }, LastFeature(cooler).Take(5));
        }

        [Fact]
        public void BoardPresets_SendTheWholeImage()
        {
            devices.Set_Style_AnimusLogin(10, 20, 30, 0);
            byte[] image = LastFeature(board7B17);
            Assert.Equal(162, image.Length);
            Assert.Equal(new byte[] { 2, 10, 20, 30 }, image.Skip(41).Take(4));
            devices.Set_Style_Burn(0, 0, 0, 0);
            // Burn's arguments are all zero, yet bytes 2 to 4 read 0xFF, 0, 0: the colour comes
            // from the preset, not from the call.
            Assert.Equal(new byte[] { 0x52, 0x00, 0xFF, 0x00, 0x00 }, LastFeature(board7B17).Take(5));
        }

        [Fact]
        public void KeyboardAnimation_LevelUp_LightsTheRingsInItsColour()
        {
            devices.Set_Style_LevelUp(10, 20, 30, 0);
            // LevelUp runs as an animation, hence the wait. Its 8-byte reports have room for only
            // two colour bytes after byte 5, so Skip(6) leaves 10 and 20, and the 30 is never
            // checked.
            Assert.True(BrideTiaTests.WaitFor(() => { lock (keyboard) return keyboard.FeatureLog.Any(f => f.Length == 8 && f[3] == 0x78 && f[4] == 0x02 && f.Skip(6).SequenceEqual(new byte[] { 10, 20 })); }));
        }
    }
}
