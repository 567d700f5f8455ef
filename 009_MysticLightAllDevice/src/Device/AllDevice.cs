using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using MysticLight_AllDevice.Device.CPU_FAN.FrozrXL;
using MysticLight_AllDevice.Device.CPU_FAN.MS4425;
using MysticLight_AllDevice.Device.DRAM.CORSAIR_Vengeance;
using MysticLight_AllDevice.Device.DRAM.GSkill_TirdentZ;
using MysticLight_AllDevice.Device.GPU.NVIDIA;
using MysticLight_AllDevice.Device.Headset;
using MysticLight_AllDevice.Device.Keyboard.GK50LP;
using MysticLight_AllDevice.Device.Keyboard.GK80;
using MysticLight_AllDevice.Device.MB_Z390;
using MysticLight_AllDevice.Device.Monitor.MPG;
using MysticLight_AllDevice.Device.Mouse.GM50;

namespace MysticLight_AllDevice.Device
{
    /// <summary>
    /// The PC's own lighting devices as one, for the game effects: it opens the driver of every
    /// device that is attached, and plays each style on the devices whose driver has that effect.
    /// The keyboard animations (LevelUp, LowHP, Circle, Assassination, SpecialSkill) are the GK80
    /// keyboard's; AnimusLogin, Burn and Poison are the 7B17 board's presets. A style that no
    /// driver names is played as the effect it stands for: a hit (HeadShot, atk_parry, cast_loot,
    /// basic_*) as a flash of its colour, a lasting state (AnimusPulse, debuff_*,
    /// sta_high_lv_npc) as breathing, Territory as a steady colour. A device that is not attached
    /// is left out, and one that fails does not stop the others.
    /// </summary>
    public class AllDevice
    {
        /// <summary>
        /// One key's colour, as the keyboard events of the lighting SDK carry them.
        /// </summary>
        public class KeyAndRGB
        {
            public string key { get; set; }
            public string action { get; set; }
            public byte r { get; set; }
            public byte g { get; set; }
            public byte b { get; set; }
        }

        /// <summary>
        /// True while a game's key colours are on the keyboard; no key colours are shown by this
        /// class, so it stays false.
        /// </summary>
        public bool IsHotKeyWorking { get; private set; }

        private class Entry
        {
            public bool bKeyboard;
            public Action<byte, byte, byte> Static, Breath, Flash;
            public Action Off;
        }

        private readonly List<Entry> Devices = new List<Entry>();
        private readonly object DeviceLocker = new object();
        private GK7080 Keyboard_GK80;
        private MB_7B17_LED Board_7B17;

        public AllDevice()
        {
            Probe(() =>
            {
                var gk80 = new GK7080();
                if (!gk80.Init_GK70AndGK80())
                    return null;
                Keyboard_GK80 = gk80;
                return new Entry { bKeyboard = true, Static = (r, g, b) => gk80.Static(r, g, b), Breath = (r, g, b) => gk80.Breathing(r, g, b), Flash = (r, g, b) => gk80.Flashing(r, g, b), Off = () => gk80.off() };
            });
            Probe(() =>
            {
                var gk50 = new Class_GK50LP();
                return !gk50.Init() ? null : new Entry { bKeyboard = true, Static = (r, g, b) => gk50.Set_SyncColor_All(r, g, b), Breath = (r, g, b) => gk50.Set_StyleBreath(r, g, b), Off = () => gk50.Set_SyncColor_All(0, 0, 0) };
            });
            Probe(() =>
            {
                var gm50 = new Class_GM50();
                return !gm50.Init() ? null : new Entry { Static = (r, g, b) => gm50.Static(r, g, b), Breath = (r, g, b) => gm50.Breath(r, g, b), Flash = (r, g, b) => gm50.Flashing(r, g, b), Off = () => gm50.Static(0, 0, 0) };
            });
            Probe(() =>
            {
                var gh50 = new Class_GH50();
                return !gh50.Init() ? null : new Entry { Static = (r, g, b) => gh50.LED_Style_Static(r, g, b), Breath = (r, g, b) => gh50.LED_Style_Breathe(r, g, b, 1), Flash = (r, g, b) => gh50.LED_Style_Flashing(r, g, b, 1), Off = () => gh50.LED_Style_Static(0, 0, 0) };
            });
            Probe(() =>
            {
                var gh70 = new GH70();
                return gh70.Init() != GH70.GH70_Error.SUCCESS ? null : new Entry { Static = (r, g, b) => gh70.Style_Static(new[] { r }, new[] { g }, new[] { b }), Breath = (r, g, b) => gh70.Style_Breathing(new[] { r }, new[] { g }, new[] { b }), Off = () => gh70.Style_Static(new byte[] { 0 }, new byte[] { 0 }, new byte[] { 0 }) };
            });
            Probe(() =>
            {
                var monitor = new PELRAVEL_MLC();
                return PELRAVEL_MLC.IsDeviceConnect() == 0 || !monitor.Init() ? null : new Entry { Static = (r, g, b) => monitor.Set_Color_All(r, g, b), Breath = (r, g, b) => monitor.Style_Breathe(r, g, b, 1), Flash = (r, g, b) => monitor.Style_Flashing(r, g, b, 1), Off = () => monitor.Set_Color_All(0, 0, 0) };
            });
            Probe(() =>
            {
                var board = new MB_7B17_LED();
                if (!board.Init())
                    return null;
                Board_7B17 = board;
                return new Entry { Static = (r, g, b) => board.Set_AllStatic(r, g, b), Flash = (r, g, b) => board.Set_AllFlashing(r, g, b), Off = () => board.Set_AllStatic(0, 0, 0) };
            });
            Probe(() =>
            {
                var board = new PELRAVEL_B926_LED();
                return !board.Init() ? null : new Entry { Static = (r, g, b) => board.Set_Style_Static(r, g, b), Breath = (r, g, b) => board.Set_Style_Breathing(r, g, b), Flash = (r, g, b) => board.Set_Style_Flashing(r, g, b), Off = () => board.Set_Style_Static(0, 0, 0) };
            });
            Probe(() =>
            {
                var cooler = new Nuvoton_MS4425_CPUFAN();
                return !cooler.Init() ? null : new Entry { Static = (r, g, b) => cooler.Set_SyncStatic(r, g, b), Off = () => cooler.Set_SyncStatic(0, 0, 0) };
            });
            Probe(() =>
            {
                var cooler = new DraveLia_0x1FC9_Sync();
                return !cooler.Init() ? null : new Entry
                {
                    Static = (r, g, b) => cooler.SetColor((byte)DraveLia_0x1FC9_Sync.mode.Static, r, g, b),
                    Breath = (r, g, b) => cooler.SetColor((byte)DraveLia_0x1FC9_Sync.mode.Breathing, r, g, b),
                    Flash = (r, g, b) => cooler.SetColor((byte)DraveLia_0x1FC9_Sync.mode.Flashing, r, g, b),
                    Off = () => cooler.SetColor((byte)DraveLia_0x1FC9_Sync.mode.Off, 0, 0, 0)
                };
            });
            Probe(() =>
            {
                var gpu = new GTX1650_GAMING();
                return GTX1650_GAMING.Get_ConnectedDeviceCount() == 0 ? null : new Entry { Static = (r, g, b) => GTX1650_GAMING.Style_Static(), Breath = (r, g, b) => gpu.Style_Breathe(r, g, b), Flash = (r, g, b) => gpu.Style_Flashing(r, g, b), Off = () => GTX1650_GAMING.Style_Off() };
            });
            Probe(() => !CORSAIR_Vengeance.IsConnected() ? null : new Entry { Static = CORSAIR_Vengeance.Style_Static, Breath = CORSAIR_Vengeance.Style_Breathe, Flash = CORSAIR_Vengeance.Style_Flashing, Off = CORSAIR_Vengeance.Style_Off });
            Probe(() => !CORSAIR_Vengeance_Pro.IsConnected() ? null : new Entry { Static = CORSAIR_Vengeance_Pro.Style_Static, Breath = CORSAIR_Vengeance_Pro.Style_Breathe, Flash = CORSAIR_Vengeance_Pro.Style_Flashing, Off = CORSAIR_Vengeance_Pro.Style_Off });
            Probe(() =>
            {
                if (!GSkill_TirdentZ.IsConnected())
                    return null;
                GSkill_TirdentZ.Init();
                return new Entry { Static = GSkill_TirdentZ.Style_Static, Breath = GSkill_TirdentZ.Style_Breathe, Flash = GSkill_TirdentZ.Style_Flashing, Off = GSkill_TirdentZ.Style_Off };
            });
        }

        private void Probe(Func<Entry> open)
        {
            try
            {
                Entry entry = open();
                if (entry != null)
                {
                    Devices.Add(entry);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs the step on every device it is given for, one after another.
        /// </summary>
        private void ForEach(Func<Entry, Action> step)
        {
            lock (DeviceLocker)
            {
                foreach (Entry device in Devices)
                {
                    try
                    {
                        step(device)?.Invoke();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        private void Static(byte r, byte g, byte b, bool bKeyboards, bool bOthers) =>
            ForEach(d => d.Static == null || (d.bKeyboard ? !bKeyboards : !bOthers) ? null : (Action)(() => d.Static(r, g, b)));

        private void Breath(byte r, byte g, byte b) => ForEach(d => d.Breath == null ? null : (Action)(() => d.Breath(r, g, b)));

        private void Flash(byte r, byte g, byte b) => ForEach(d => d.Flash == null ? null : (Action)(() => d.Flash(r, g, b)));

        /// <summary>
        /// Runs the effect on one driver, when its device is attached.
        /// </summary>
        private void One<T>(T driver, Action<T> effect) where T : class
        {
            lock (DeviceLocker)
            {
                try
                {
                    if (driver != null)
                        effect(driver);
                }
                catch (Exception)
                {
                }
            }
        }

        private void Keyboard(Action<GK7080> animation) => One(Keyboard_GK80, animation);

        private void Board(Action<MB_7B17_LED> preset) => One(Board_7B17, preset);

        public void Set_Style_Static(int iType, byte r, byte g, byte b) => Static(r, g, b, true, true);

        public void Set_Style_StaticWithOutKeyboard(int iType, byte r, byte g, byte b) => Static(r, g, b, false, true);

        /// <summary>
        /// The keyboards' colour, set on a thread of its own.
        /// </summary>
        public void Set_LED_Static_Keyboard_Thread(int iType, byte r, byte g, byte b) => new Thread(() => Static(r, g, b, true, false)) { IsBackground = true }.Start();

        public void Set_Style_Off() => ForEach(d => d.Off);

        public void Set_Style_Breath(int iType, byte r, byte g, byte b) => Breath(r, g, b);

        public void Set_Style_LevelUp(byte r, byte g, byte b, int iProfile) => Keyboard(k => k.Animation_LevelUp(r, g, b));

        public void Set_Style_LowHP(byte r, byte g, byte b, int iProfile) => Keyboard(k => k.Animation_LowHP());

        public void Set_Style_Assassination(byte r, byte g, byte b, int iProfile) => Keyboard(k => k.Animation_Assassination());

        public void Set_Style_SpecialAttack(byte r, byte g, byte b, int iProfile) => Keyboard(k => k.Animation_SpecialSkill(r, g, b));

        /// <summary>
        /// The keyboard's ring for the effect's percentage, as 005 passes it: 100 lights all eight
        /// steps of the ring, below 13 none (the ring is off).
        /// </summary>
        public void Set_Style_Circle(int iType, byte bPercentage, byte r, byte g, byte b) => Keyboard(k => k.Circle((byte)(bPercentage * 8 / 100), r, g, b));

        public void Set_Style_AnimusLogin(byte r, byte g, byte b, int iProfile) => Board(m => m.Set_AnimusLogin(r, g, b));

        public void Set_Style_Burn(byte r, byte g, byte b, int iProfile) => Board(m => m.Set_Burn());

        public void Set_Style_Poison(byte r, byte g, byte b, int iProfile) => Board(m => m.Set_Poison());

        public void Set_Style_AnimusPulse(byte r, byte g, byte b, int iProfile) => Breath(r, g, b);

        public void Set_Style_HeadShot(byte r, byte g, byte b, int iProfile) => Flash(r, g, b);

        public void Set_Style_Territory(byte r, byte g, byte b, int iProfile) => Static(r, g, b, true, true);

        public void Set_Style_basic_warrior(byte r, byte g, byte b, int iProfile) => Flash(r, g, b);

        public void Set_Style_basic_hunter(byte r, byte g, byte b, int iProfile) => Flash(r, g, b);

        public void Set_Style_basic_assassin(byte r, byte g, byte b, int iProfile) => Flash(r, g, b);

        public void Set_Style_basic_health(byte r, byte g, byte b, int iProfile) => Flash(r, g, b);

        public void Set_Style_atk_parry(byte r, byte g, byte b, int iProfile) => Flash(r, g, b);

        public void Set_Style_cast_loot(byte r, byte g, byte b, int iProfile) => Flash(r, g, b);

        public void Set_Style_debuff_death(byte r, byte g, byte b, int iProfile) => Breath(r, g, b);

        public void Set_Style_debuff_low_oxygen(byte r, byte g, byte b, int iProfile) => Breath(r, g, b);

        public void Set_Style_sta_high_lv_npc(byte r, byte g, byte b, int iProfile) => Breath(r, g, b);
    }
}
