using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using API_Nanoleaf;
using API_PhilipsHue;
using Microsoft.Win32;
using PellaTia;

namespace NORMEDEX
{
    /// <summary>
    /// The loop of the lighting SDK server (localhost:1462): it keeps the lamps (Hue bridges and
    /// Nanoleaf panels, restored from the registry infos), reads the server's command state
    /// (/sdk/command: discovery, pairing, removal, rotation, light choice, sides, mode) and runs
    /// the handler of each request once, and plays every new game effect (/sdk/vfx) with setVFX.
    /// </summary>
    public partial class MainLoopForSDK
    {
        static VFXInfo _CurrentVfxInfo;
        /// <summary>
        /// The colour that the devices other than the keyboard return to after a game effect.
        /// </summary>
        static RGBColor DynamicDefaultColor = new RGBColor();
        /// <summary>
        /// The parts of the registry path of the lamps' infos: the 32-bit branch on a 64-bit OS,
        /// and the project's path under the maker's key, as CRegistry keeps them.
        /// </summary>
        static string OS64A = Environment.Is64BitOperatingSystem ? @"Wow6432Node\" : "";
        static string project_pathA = CRegistry.PELRAVEL_Project_Path.Substring(CRegistry.PELRAVEL_Project_Path.IndexOf('\\', ("SOFTWARE\\" + OS64A).Length) + 1) + "\\";
        static bool bCancelHueDiscover = false;
        static bool bCancelNanoDiscover = false;
        /// <summary>
        /// The lamps' mode chosen on the server ("rdbRed", "rdbColors", ...).
        /// </summary>
        static string CurMode = "";

        private static string Command => @"http://localhost:1462/sdk/command";

        /// <summary>
        /// Makes the lamps, restores the paired ones from the registry and starts the loop.
        /// </summary>
        public void Start()
        {
            PhilipsHue = new Hue();
            nanolight = new Nanoleaf();
            try
            {
                string hue = CRegistry.GetKeyValue("LED", "Ambi_HueInfos");
                if (hue != "")
                    foreach (var info in JavaScriptDeserialize<Dictionary<string, HueInfo>>(hue))
                    {
                        PhilipsHue.dicHueInfos[info.Key] = info.Value;
                        PhilipsHue.Register(info.Key);
                    }
                string nano = CRegistry.GetKeyValue("LED", "Ambi_NanoleafInfos");
                if (nano != "")
                    foreach (var info in JavaScriptDeserialize<Dictionary<string, NanoleafInfo>>(nano))
                    {
                        nanolight.dicNanoleafInfos[info.Key] = info.Value;
                        nanolight.Register(info.Key);
                    }
            }
            catch (Exception ex)
            {
                App.LogMessage?.WriteErrLog("Restore lamps : " + ex.Message);
            }
            new Thread(Loop) { IsBackground = true }.Start();
        }

        private void Loop()
        {
            long lastEffect = -1;
            CommandSDK last = null;
            while (true)
            {
                try
                {
                    string sCmd = WebRequestGet(Command, 500);
                    if (sCmd.StartsWith("{"))
                    {
                        CommandSDK cmd = JavaScriptDeserialize<CommandSDK>(sCmd);
                        Dispatch(cmd, last);
                        last = cmd;
                    }
                    string sVfx = WebRequestGet("http://localhost:1462/sdk/vfx", 500);
                    if (sVfx.StartsWith("{"))
                    {
                        var effect = JavaScriptDeserialize<Dictionary<string, object>>(sVfx);
                        long seq = Convert.ToInt64(effect["seq"]);
                        if (seq != lastEffect && effect["vfx_infos"] != null)
                        {
                            lastEffect = seq;
                            setVFX(JavaScriptDeserialize<VFXInfo>(JavaScriptSerialize(effect["vfx_infos"])));
                        }
                    }
                }
                catch (Exception ex)
                {
                    App.LogMessage?.WriteErrLog("SDK loop : " + ex.Message);
                }
                Thread.Sleep(200);
            }
        }

        /// <summary>
        /// Runs the handler of each request of the command state; one-shot requests are cleared
        /// on the server once taken, the others run when their value changes (on the first poll,
        /// when they are set).
        /// </summary>
        private void Dispatch(CommandSDK cmd, CommandSDK last)
        {
            // On the first poll what is already set counts as changed.
            if (last == null)
                last = new CommandSDK();
            if (cmd.isstart_discover > 0)
            {
                WebRequestPost(Command, "{\"isstart_discover\":0}");
                hue_Discover();
                nanoleaf_Discover();
            }
            if (cmd.isstart_philips_connect)
            {
                WebRequestPost(Command, "{\"isstart_philips_connect\":false}");
                CRegistry.SetKeyValue("LED", "Ambi_HueSelect", cmd.ihue_select.ToString(), RegistryValueKind.String);
                bt_philips_scan_ip_Click();
                cmd.iphilips_select_index = PostedSelectIndex(cmd.iphilips_select_index);
                last.iphilips_select_index = cmd.iphilips_select_index;
            }
            if (cmd.isstart_nanoleaf_connect)
            {
                WebRequestPost(Command, "{\"isstart_nanoleaf_connect\":false}");
                CRegistry.SetKeyValue("LED", "Ambi_NanoleafSelect", cmd.inanoleaf_select.ToString(), RegistryValueKind.String);
                bt_nanoleaf_scan_ip_Click();
            }
            if (cmd.ihue_remove > 0)
            {
                WebRequestPost(Command, "{\"ihue_remove\":0}");
                SetRemoveHueInfo(cmd.ihue_remove - 1);
            }
            if (cmd.inanoleaf_remove > 0)
            {
                WebRequestPost(Command, "{\"inanoleaf_remove\":0}");
                SetRemoveNanoInfo(cmd.inanoleaf_remove - 1);
            }
            if (cmd.inanoleaf_rotation != last.inanoleaf_rotation)
                SetNanoDegree(cmd.inanoleaf_rotation);
            if (cmd.iphilips_select_index != last.iphilips_select_index && cmd.iphilips_select_index > 0)
                SetDisplayHueLight(cmd.iphilips_select_index - 1);
            if (cmd.dicphilips_select_side != null)
                foreach (var side in cmd.dicphilips_select_side.Where(s => last.dicphilips_select_side == null || !last.dicphilips_select_side.TryGetValue(s.Key, out int old) || old != s.Value))
                    if (int.TryParse(side.Key, out int light))
                    {
                        SetHueLightLR(light, side.Value == 0);
                        cmd.iphilips_select_index = PostedSelectIndex(cmd.iphilips_select_index);
                    }
            if (cmd.ibrightness != last.ibrightness)
                nanolight.SetBrightness(cmd.ibrightness);
            if (cmd.smode_select != null && cmd.smode_select != last.smode_select)
            {
                CurMode = cmd.smode_select;
                if (CurMode.IndexOf("rdb") > -1)
                    Set9Mode(CurMode);
            }
        }

        /// <summary>
        /// The light's select index as the server holds it after a Hue handler has posted its own
        /// (the pairing's first light, a side's next light); that post is no request of the
        /// server's. The index that was read stays when the server does not answer.
        /// </summary>
        private int PostedSelectIndex(int iSelectIndex)
        {
            string sSeen = WebRequestGet(Command, 500);
            if (sSeen.StartsWith("{"))
                return JavaScriptDeserialize<CommandSDK>(sSeen).iphilips_select_index;
            return iSelectIndex;
        }

        /// <summary>
        /// The lamps' modes, as the lighting app's presets: a colour (red, yellow, green, indigo,
        /// blue, purple, white) on every lamp, which the devices also return to after a game
        /// effect, or a cycle of colours.
        /// </summary>
        private void Set9Mode(string sMode)
        {
            var colours = new Dictionary<string, byte[]>
            {
                { "rdbRed", new byte[] { 255, 0, 0 } }, { "rdbYellow", new byte[] { 255, 255, 0 } }, { "rdbGreen", new byte[] { 0, 255, 0 } },
                { "rdbIndigo", new byte[] { 0, 255, 255 } }, { "rdbBlue", new byte[] { 0, 0, 255 } }, { "rdbPurple", new byte[] { 255, 0, 255 } },
                { "rdbWhite", new byte[] { 255, 255, 255 } }
            };
            if (colours.TryGetValue(sMode, out byte[] c))
            {
                DynamicDefaultColor = new RGBColor { r = c[0], g = c[1], b = c[2] };
                PhilipsHue.SetColor(new API_PhilipsHue.RGBColor(c[0], c[1], c[2]), 0, 5);
                nanolight.SetColor(new API_Nanoleaf.RGBColor(c[0], c[1], c[2]), 0, 5);
            }
            else if (sMode == "rdbColors")
            {
                PhilipsHue.SetBreath(new API_PhilipsHue.RGBColor(255, 0, 0), new API_PhilipsHue.RGBColor(0, 255, 0), new API_PhilipsHue.RGBColor(0, 0, 255), 0, 2, 20, 1, 0);
                nanolight.SetRainbow(0, 10, 1, 1);
            }
        }
    }
}
