using System;
using System.Linq;
using MsiHid;
using NORMEDEX;
using Xunit;

namespace Tests
{
    // The engine's drivers that do not touch WPF, against stand-in devices.
    public class NormedexTests : IDisposable
    {
        public NormedexTests() { HID_Basic.DetachAll(); }

        public void Dispose() { HID_Basic.DetachAll(); }

        [Fact]
        public void BoardController_OnboardAllRed_SendsItsImage()
        {
            var device = HID_Basic.Attach(0x1462, 0x7B12);
            Nuvoton_7B12_MCU.PID_Current = 0x7B12;
            var mcu = new Nuvoton_7B12_MCU();
            Assert.True(mcu.Init());
            mcu.InitData();
            mcu.SetOnboardAllRed();
            byte[] image = device.FeatureLog.Last();
            Assert.Equal(162, image.Length);
            Assert.Equal(0x52, image[0]);
            // JRGB1 at byte 1 and the whole board at byte 41: mode 1, red, brightness 10
            Assert.Equal(new byte[] { 1, 0xFF, 0, 0, 40 }, image.Skip(1).Take(5));
            Assert.Equal(new byte[] { 1, 0xFF, 0, 0, 40 }, image.Skip(41).Take(5));
        }

        [Fact]
        public void CpuCoolerRing_Static_SendsItsFramesOnlyWhenPresent()
        {
            var absent = new AMD_Prism_LED();
            Assert.False(absent.Init());
            Assert.False(absent.AMD_Prism_AllLED_Static(10, 20, 30, 255));

            var device = HID_Basic.Attach(0x2516, 0x0051);
            var ring = new AMD_Prism_LED();
            Assert.True(ring.Init());
            ring.AMD_Prism_AllLED_Static(10, 20, 30, 255);
            // the 0x2C frames carry brightness and colour at bytes 10 to 13
            Assert.Contains(device.Outputs, o => o[1] == 0x51 && o[2] == 0x2C && o.Skip(10).Take(4).SequenceEqual(new byte[] { 255, 10, 20, 30 }));
        }

        [Fact]
        public void BoardTable_GivesItsLedAreas()
        {
            var board = new DeviceData.MB.NuvotonMCU_7C34();
            Assert.True(board.List_LedAreaData.Count > 0);
            Assert.Equal(board.LedAreaCount, board.List_LedAreaData.Count);
            Assert.Contains(board.List_LedAreaData, a => a.LedAreaName == "JRAINBOW1" && a.LedCount > 0);
        }
    }
}
