using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using API_PhilipsHue;
using HueStandIn;
using LightingSdk;
using Microsoft.Win32;
using PellaTia;
using MsiHid;
using NORMEDEX;
using SyncData;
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

        // The engine as App's start makes it: it opens the mouse that is attached, and its apply
        // sends the style with the colour's palette index (each channel rounded at 128) and the
        // exact colour.
        [Fact]
        public void Engine_AppliesTheMouseStyle_WithPaletteIndexAndColour()
        {
            Assert.Null(new CControl().Device_GM50);
            var mouse = HID_Basic.Attach(0x0DB0, 0x0D50);
            var engine = new CControl();
            engine.GM50_Apply_LED(2, 200, 100, 130, 10, 3, false);
            byte[] effect = mouse.Outputs.First(o => o[2] == 0x55 && o[3] == 0x03);
            Assert.Equal(new byte[] { 1, 0x0E, 1, 10, 1, 3 }, effect.Skip(5).Take(6));
            Assert.Equal(5, effect[14]);
            Assert.Equal(new byte[] { 200, 100, 130 }, effect.Skip(50).Take(3));
        }

        static PartItem Part(string itemType, EnumChipest chip, EnumStyle style, string mainDevice, object extend) =>
            new PartItem
            {
                ItemType = itemType, Chipest = new List<EnumChipest> { chip }, Style = new List<EnumStyle> { style }, MainDevice = mainDevice,
                ExtendParameter1 = extend, RGBValue = new byte[] { 10, 20, 30 }, Speed = new[] { 2, 1 }, Brightness = new[] { 10, 8 }
            };

        // The engine's apply of a card part and of a cooler part, as its loops hand them over:
        // each device gets its own mode number for the part's style, and the part's colour.
        [Fact]
        public void Engine_AppliesCardAndCoolerParts_InTheirOwnModeNumbers()
        {
            var cooler = HID_Basic.Attach(0x0DB0, 0x48D1);
            var engine = new CControl();
            engine.ApplyCardPart(Part("V1", EnumChipest.LGT_1618_RGB12CH, EnumStyle.Breathing, "", new List<int> { 0, 2 }));
            Assert.Equal("ADL_SetIlluminationParm_RGB 2,2,7,10,20,30,8,1,0,10,20,30", Class_ADL.Illumination.Last());
            engine.ApplyCardPart(Part("V1", EnumChipest.LGT_1128_RGB12CH, EnumStyle.Off, "", new List<int> { 0, 1 }));
            Assert.StartsWith("NDA_SetIlluminationParmColor_RGB 1,21,", Class_NDA.Illumination.Last());

            engine.ApplyThirdPartyPart(Part("T1", EnumChipest.NULL, EnumStyle.JCORSAIR_Visor, "VID_0DB0&PID_48D1", null));
            Assert.Equal(new byte[] { 0x52, 27, 10, 20, 30 }, cooler.FeatureLog.Last().Take(5));
            engine.ApplyThirdPartyPart(Part("T1", EnumChipest.NULL, EnumStyle.Static, "VID_0DB0&PID_48D1", null));
            Assert.Equal(new byte[] { 0x52, 1, 10, 20, 30 }, cooler.FeatureLog.Last().Take(5));
        }

        // The party sync's effects on this PC's parts: the NVIDIA cards' own effect goes to an
        // NVIDIA card part, by its card index, and not to an LGT card's.
        [Fact]
        public void SyncEffects_GiveTheCardEffectToNvidiaCardsOnly()
        {
            var engine = new CControl();
            engine.ThreadStart_TimerNV1_LED = () => { };
            engine.ThreadStart_TimerNV2_LED = () => { };
            CLEDParser.List_PartItem = new List<PartItem>
            {
                Part("V1", EnumChipest.LGT_1605_4CH, EnumStyle.Off, "", new List<int> { 0 }),
                Part("V2", EnumChipest.NV1_NVHDR, EnumStyle.Off, "", new List<int> { 1 })
            };
            CLEDParser.List_PartItem.ForEach(p => p.DeviceName = new List<EnumDeviceName> { EnumDeviceName.JRGB1 });
            var effects = (List<System.Threading.ThreadStart>)typeof(CControl).GetMethod("SyncEffects", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(engine, null);
            CLEDParser.List_PartItem = new List<PartItem>();
            Assert.Equal(new[] { engine.ThreadStart_TimerNV2_LED }, effects);
        }

        // The OLED board controller's image keeps each setting in bytes of its own: the JCORSAIR
        // cycle number apart from its fan interval, and the block of area 174 within the image.
        [Fact]
        public void OledBoardImage_KeepsCycleAndFanIntervalApart_AndHoldsArea174()
        {
            var device = HID_Basic.Attach(0x1462, 0x7B10);
            var board = new Nuvoton_7B10_MCU();
            Assert.True(board.Init(0x7B10));
            board.Set_CycleNum(2, 50);
            board.Set_DeviceSetting(0, 1, 3, 0);
            board.Set_StyleSetting(174, 2, 1, 10, 1);
            board.Set_ColorSetting(174, 10, 20, 30, 10, 20, 30);
            Assert.True(board.Set_SendLedSetting(false));
            byte[] image = device.FeatureLog.Last();
            Assert.Equal(50, image[40]);
            Assert.Equal(new byte[] { 2, 10, 20, 30 }, image.Skip(174).Take(4));
        }

        // The SDK loop's command "pair the chosen Hue bridge", then "remove it", as its Dispatch
        // hands them to 005's handlers (the loop itself reaches App, so it is called directly).
        [Fact]
        public void SdkCommand_PairsTheHueBridge_ThenRemovesIt()
        {
            using (var sdk = new SdkServer())
            using (var bridge = new HueBridge(18085, 2) { LinkButton = true })
            {
                var hue = new Hue();
                hue.dicHueInfos.Add("b1", new HueInfo { id = "b1", ipaddress_v4 = "127.0.0.1", port = "18085" });
                typeof(MainLoopForSDK).GetField("PhilipsHue", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, hue);
                MethodInfo dispatch = typeof(MainLoopForSDK).GetMethod("Dispatch", BindingFlags.NonPublic | BindingFlags.Instance);
                var loop = new MainLoopForSDK();

                var pair = new CommandSDK { isstart_philips_connect = true, ihue_select = 0 };
                dispatch.Invoke(loop, new object[] { pair, null });
                string infos = (string)Registry.LocalMachine.OpenSubKey(CRegistry.PELRAVEL_Project_Path + @"\LED").GetValue("Ambi_HueInfos");
                Assert.Contains(bridge.Username, infos);
                Assert.Equal(0, sdk.Command["iphilips_connect_message"]);
                Assert.Equal(false, sdk.Command["isstart_philips_connect"]);
                // the walk over the lights starts at the first one, which is flashed
                Assert.Equal(1, sdk.Command["iphilips_select_index"]);
                Assert.True(bridge.States.Values.Sum(s => s.Count) > 0);
                // the next poll finds the select index that the pairing posted: the lights were
                // blanked and the first one flashed once only
                dispatch.Invoke(loop, new object[] { new CommandSDK { iphilips_select_index = 1 }, pair });
                Assert.Equal(2, typeof(Hue).GetField("iEffect", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(hue));

                dispatch.Invoke(loop, new object[] { new CommandSDK { ihue_remove = 1 }, null });
                Assert.Empty(hue.dicHueInfos);
                Assert.Equal("", Registry.LocalMachine.OpenSubKey(CRegistry.PELRAVEL_Project_Path + @"\LED").GetValue("Ambi_HueInfos"));
            }
        }
    }
}
