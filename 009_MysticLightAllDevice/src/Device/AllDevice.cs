using System;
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
    /// sta_high_lv_npc) as breathing, Territory as a steady colour. A device that is not attached,
    /// or that fails to open, is left out (the failure is written to AllDevice.log); a failure
    /// while a style plays reaches the caller, save the keyboards' colour on its own thread,
    /// whose failure is written to the log.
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

        #region devices
        /// <summary>
        /// The drivers of the devices (null once found absent), and whether the memory modules
        /// that their static drivers serve are there.
        /// </summary>
        private GK7080 Keyboard_GK80 = new GK7080();
        private Class_GK50LP Keyboard_GK50LP = new Class_GK50LP();
        private Class_GM50 Mouse_GM50 = new Class_GM50();
        private Class_GH50 Headset_GH50 = new Class_GH50();
        private GH70 Headset_GH70 = new GH70();
        private PELRAVEL_MLC Monitor_MLC = new PELRAVEL_MLC();
        private MB_7B17_LED Board_7B17 = new MB_7B17_LED();
        private PELRAVEL_B926_LED Board_B926 = new PELRAVEL_B926_LED();
        private Nuvoton_MS4425_CPUFAN Cooler_MS4425 = new Nuvoton_MS4425_CPUFAN();
        private DraveLia_0x1FC9_Sync Cooler_1FC9 = new DraveLia_0x1FC9_Sync();
        private GTX1650_GAMING Card_GTX1650;
        private bool bCORSAIR_Vengeance, bCORSAIR_Vengeance_Pro, bGSkill_TirdentZ;
        #endregion

        private readonly object DeviceLocker = new object();
        private readonly LogWriter Log = new LogWriter("AllDevice.log");

        public AllDevice()
        {
            try
            {
                if (!Keyboard_GK80.Init_GK70AndGK80()) Keyboard_GK80 = null;
                if (!Keyboard_GK50LP.Init()) Keyboard_GK50LP = null;
                if (!Mouse_GM50.Init()) Mouse_GM50 = null;
                if (!Headset_GH50.Init()) Headset_GH50 = null;
                if (Headset_GH70.Init() != GH70.GH70_Error.SUCCESS) Headset_GH70 = null;
                if (PELRAVEL_MLC.IsDeviceConnect() == 0 || !Monitor_MLC.Init()) Monitor_MLC = null;
                if (!Board_7B17.Init()) Board_7B17 = null;
                if (!Board_B926.Init()) Board_B926 = null;
                if (!Cooler_MS4425.Init()) Cooler_MS4425 = null;
                if (!Cooler_1FC9.Init()) Cooler_1FC9 = null;
            }
            catch (Exception ex)
            {
                Log.Log_Write("Open HID devices : " + ex.Message);
            }

            try
            {
                if (GTX1650_GAMING.Get_ConnectedDeviceCount() > 0)
                    Card_GTX1650 = new GTX1650_GAMING();
            }
            catch (Exception ex)
            {
                Log.Log_Write("Open graphics card : " + ex.Message);
            }

            try
            {
                bCORSAIR_Vengeance = CORSAIR_Vengeance.IsConnected();
                bCORSAIR_Vengeance_Pro = CORSAIR_Vengeance_Pro.IsConnected();
                bGSkill_TirdentZ = GSkill_TirdentZ.IsConnected();
                if (bGSkill_TirdentZ) GSkill_TirdentZ.Init();
            }
            catch (Exception ex)
            {
                Log.Log_Write("Open memory modules : " + ex.Message);
            }
        }

        /// <summary>
        /// The keyboards' steady colour; it also runs on a thread of its own, so a failure is logged.
        /// </summary>
        private void Static_Keyboards(byte r, byte g, byte b)
        {
            lock (DeviceLocker)
            {
                try
                {
                    Keyboard_GK80?.Static(r, g, b);
                    Keyboard_GK50LP?.Set_SyncColor_All(r, g, b);
                }
                catch (Exception ex)
                {
                    Log.Log_Write("Static keyboards : " + ex.Message);
                }
            }
        }

        /// <summary>
        /// The steady colour of every device other than the keyboards.
        /// </summary>
        private void Static_Others(byte r, byte g, byte b)
        {
            lock (DeviceLocker)
            {
                Mouse_GM50?.Static(r, g, b);
                Headset_GH50?.LED_Style_Static(r, g, b);
                Headset_GH70?.Style_Static(new[] { r, r, r, r }, new[] { g, g, g, g }, new[] { b, b, b, b });
                Monitor_MLC?.Set_Color_All(r, g, b);
                Board_7B17?.Set_AllStatic(r, g, b);
                Board_B926?.Set_Style_Static(r, g, b);
                Cooler_MS4425?.Set_SyncStatic(r, g, b);
                Cooler_1FC9?.SetColor((byte)DraveLia_0x1FC9_Sync.mode.Static, r, g, b);
                if (Card_GTX1650 != null) GTX1650_GAMING.Style_Static();
                if (bCORSAIR_Vengeance) CORSAIR_Vengeance.Style_Static(r, g, b);
                if (bCORSAIR_Vengeance_Pro) CORSAIR_Vengeance_Pro.Style_Static(r, g, b);
                if (bGSkill_TirdentZ) GSkill_TirdentZ.Style_Static(r, g, b);
            }
        }

        /// <summary>
        /// Breathing in the colour, on every device that breathes (all but the 7B17 board and the
        /// MS4425 cooler).
        /// </summary>
        private void Breath(byte r, byte g, byte b)
        {
            lock (DeviceLocker)
            {
                Keyboard_GK80?.Breathing(r, g, b);
                Keyboard_GK50LP?.Set_StyleBreath(r, g, b);
                Mouse_GM50?.Breath(r, g, b);
                Headset_GH50?.LED_Style_Breathe(r, g, b, 1);
                Headset_GH70?.Style_Breathing(new[] { r, r, r, r }, new[] { g, g, g, g }, new[] { b, b, b, b });
                Monitor_MLC?.Style_Breathe(r, g, b, 1);
                Board_B926?.Set_Style_Breathing(r, g, b);
                Cooler_1FC9?.SetColor((byte)DraveLia_0x1FC9_Sync.mode.Breathing, r, g, b);
                Card_GTX1650?.Style_Breathe(r, g, b);
                if (bCORSAIR_Vengeance) CORSAIR_Vengeance.Style_Breathe(r, g, b);
                if (bCORSAIR_Vengeance_Pro) CORSAIR_Vengeance_Pro.Style_Breathe(r, g, b);
                if (bGSkill_TirdentZ) GSkill_TirdentZ.Style_Breathe(r, g, b);
            }
        }

        /// <summary>
        /// A flash of the colour, on every device that flashes (all but the GK50LP keyboard, the GH70
        /// headset and the MS4425 cooler).
        /// </summary>
        private void Flash(byte r, byte g, byte b)
        {
            lock (DeviceLocker)
            {
                Keyboard_GK80?.Flashing(r, g, b);
                Mouse_GM50?.Flashing(r, g, b);
                Headset_GH50?.LED_Style_Flashing(r, g, b, 1);
                Monitor_MLC?.Style_Flashing(r, g, b, 1);
                Board_7B17?.Set_AllFlashing(r, g, b);
                Board_B926?.Set_Style_Flashing(r, g, b);
                Cooler_1FC9?.SetColor((byte)DraveLia_0x1FC9_Sync.mode.Flashing, r, g, b);
                Card_GTX1650?.Style_Flashing(r, g, b);
                if (bCORSAIR_Vengeance) CORSAIR_Vengeance.Style_Flashing(r, g, b);
                if (bCORSAIR_Vengeance_Pro) CORSAIR_Vengeance_Pro.Style_Flashing(r, g, b);
                if (bGSkill_TirdentZ) GSkill_TirdentZ.Style_Flashing(r, g, b);
            }
        }

        public void Set_Style_Static(int iType, byte r, byte g, byte b)
        {
            Static_Keyboards(r, g, b);
            Static_Others(r, g, b);
        }

        public void Set_Style_StaticWithOutKeyboard(int iType, byte r, byte g, byte b) { Static_Others(r, g, b); }

        /// <summary>
        /// The keyboards' colour, set on a thread of its own.
        /// </summary>
        public void Set_LED_Static_Keyboard_Thread(int iType, byte r, byte g, byte b)
        {
            Thread thread = new Thread(() => Static_Keyboards(r, g, b));
            thread.IsBackground = true;
            thread.Start();
        }

        public void Set_Style_Off()
        {
            lock (DeviceLocker)
            {
                Keyboard_GK80?.off();
                Keyboard_GK50LP?.Set_SyncColor_All(0, 0, 0);
                Mouse_GM50?.Static(0, 0, 0);
                Headset_GH50?.LED_Style_Static(0, 0, 0);
                Headset_GH70?.Style_Static(new byte[4], new byte[4], new byte[4]);
                Monitor_MLC?.Set_Color_All(0, 0, 0);
                Board_7B17?.Set_AllStatic(0, 0, 0);
                Board_B926?.Set_Style_Static(0, 0, 0);
                Cooler_MS4425?.Set_SyncStatic(0, 0, 0);
                Cooler_1FC9?.SetColor((byte)DraveLia_0x1FC9_Sync.mode.Off, 0, 0, 0);
                if (Card_GTX1650 != null) GTX1650_GAMING.Style_Off();
                if (bCORSAIR_Vengeance) CORSAIR_Vengeance.Style_Off();
                if (bCORSAIR_Vengeance_Pro) CORSAIR_Vengeance_Pro.Style_Off();
                if (bGSkill_TirdentZ) GSkill_TirdentZ.Style_Off();
            }
        }

        public void Set_Style_Breath(int iType, byte r, byte g, byte b) { Breath(r, g, b); }

        public void Set_Style_LevelUp(byte r, byte g, byte b, int iProfile)
        {
            lock (DeviceLocker)
                Keyboard_GK80?.Animation_LevelUp(r, g, b);
        }

        public void Set_Style_LowHP(byte r, byte g, byte b, int iProfile)
        {
            lock (DeviceLocker)
                Keyboard_GK80?.Animation_LowHP();
        }

        public void Set_Style_Assassination(byte r, byte g, byte b, int iProfile)
        {
            lock (DeviceLocker)
                Keyboard_GK80?.Animation_Assassination();
        }

        public void Set_Style_SpecialAttack(byte r, byte g, byte b, int iProfile)
        {
            lock (DeviceLocker)
                Keyboard_GK80?.Animation_SpecialSkill(r, g, b);
        }

        /// <summary>
        /// The keyboard's ring for the effect's percentage, as 005 passes it: 100 lights all eight
        /// steps of the ring, below 13 none (the ring is off).
        /// </summary>
        public void Set_Style_Circle(int iType, byte bPercentage, byte r, byte g, byte b)
        {
            lock (DeviceLocker)
                Keyboard_GK80?.Circle((byte)(bPercentage * 8 / 100), r, g, b);
        }

        public void Set_Style_AnimusLogin(byte r, byte g, byte b, int iProfile) { Board_7B17?.Set_AnimusLogin(r, g, b); }

        public void Set_Style_Burn(byte r, byte g, byte b, int iProfile) { Board_7B17?.Set_Burn(); }

        public void Set_Style_Poison(byte r, byte g, byte b, int iProfile) { Board_7B17?.Set_Poison(); }

        public void Set_Style_AnimusPulse(byte r, byte g, byte b, int iProfile) { Breath(r, g, b); }

        public void Set_Style_HeadShot(byte r, byte g, byte b, int iProfile) { Flash(r, g, b); }

        public void Set_Style_Territory(byte r, byte g, byte b, int iProfile) { Set_Style_Static(0, r, g, b); }

        public void Set_Style_basic_warrior(byte r, byte g, byte b, int iProfile) { Flash(r, g, b); }

        public void Set_Style_basic_hunter(byte r, byte g, byte b, int iProfile) { Flash(r, g, b); }

        public void Set_Style_basic_assassin(byte r, byte g, byte b, int iProfile) { Flash(r, g, b); }

        public void Set_Style_basic_health(byte r, byte g, byte b, int iProfile) { Flash(r, g, b); }

        public void Set_Style_atk_parry(byte r, byte g, byte b, int iProfile) { Flash(r, g, b); }

        public void Set_Style_cast_loot(byte r, byte g, byte b, int iProfile) { Flash(r, g, b); }

        public void Set_Style_debuff_death(byte r, byte g, byte b, int iProfile) { Breath(r, g, b); }

        public void Set_Style_debuff_low_oxygen(byte r, byte g, byte b, int iProfile) { Breath(r, g, b); }

        public void Set_Style_sta_high_lv_npc(byte r, byte g, byte b, int iProfile) { Breath(r, g, b); }
    }
}
