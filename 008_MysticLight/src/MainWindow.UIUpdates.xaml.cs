/*
 * Declares the enums and delegate types that the main window's lighting code names. The MainWindow
 * partial class holds an all-sync style list, an insert/remove switch and three parameterless
 * delegates. Outside it are two separate numberings of lighting styles, one general and one for
 * the 800-generation boards. MB800Mode reuses the second numbering for a subset of those styles.
 */
using System.Collections.Concurrent;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Management;
using System.Net.NetworkInformation;
using System.Runtime.Serialization.Json;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using Microsoft.Win32;
using PellaTia;
using SyncData;
using Application = System.Windows.Application;
using Brush=System.Windows.Media.Brush;
using Brushes=System.Windows.Media.Brushes;
using Button=System.Windows.Controls.Button;
using Cursors=System.Windows.Input.Cursors;
using Image = System.Windows.Controls.Image;
using MessageBox=System.Windows.MessageBox;
using Path=System.IO.Path;
using Point=System.Windows.Point;
using RadioButton=System.Windows.Controls.RadioButton;
using Timer = System.Threading.Timer;

namespace Mystic_Light
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// With no explicit values, Off is 0 and CPUTemp is 10; this list matches neither
        /// radio-button style numbering below, so values cannot be swapped between them.
        /// </summary>
        private enum AllSyncStyle
        {
            Off,
            Rainbow,
            ColorShift,
            Lapped,
            Sequence,
            Music,
            Marquee,
            Breathing,
            Flashing,
            NoAnimation,
            CPUTemp
        }

        private delegate void DisplayMsg();

        private enum ResetBtArray
        {
            /// <summary>
            /// Insert is 0 and Remove is 1, set explicitly so that casts to and from int keep these
            /// numbers.
            /// </summary>
            Insert = 0,
            Remove = 1
        }

        private delegate void UpdateDeviceInfoUIDispatcherDelegate();

        private delegate void UpdateUIDispatcherDelegate();
    }

    internal enum RdBtnStyleType
    {
        /// <summary>
        /// Values run from 0 to 24 with no gaps, and the four NA entries take 8, 10, 11 and 12.
        /// </summary>
        Style_Off = 0,
        Style_Rainbow = 1,
        Style_Flame = 2,
        Style_Meteor = 3,
        Style_Stack = 4,
        Style_Breathing = 5,
        Style_Flashing = 6,
        Style_Steady = 7,
        Style_NA1 = 8,
        Style_CPU_Temperature = 9,
        Style_NA2 = 10,
        Style_NA3 = 11,
        Style_NA4 = 12,
        Style_Color_Ring = 13,
        Style_Planetary = 14,
        Style_Double_Meteor = 15,
        Style_Energy = 16,
        Style_Clock = 17,
        Style_Color_Pulse = 18,
        Style_Color_Shift = 19,
        Style_Color_Wave = 20,
        Style_Visor = 21,
        Style_Rainbow_Double_Flashing = 22,
        Style_Weather = 23,
        Style_Lightning = 24,
    }

    internal enum RdBtnStyleType_MB800
    {
        /// <summary>
        /// A separate numbering from 0 to 10: Flame is 3 here but 2 in RdBtnStyleType, so the same
        /// number means a different style depending on which enum it is cast to.
        /// </summary>
        Style_Off = 0,
        Style_Wave = 1,
        Style_Steady = 2,
        Style_Flame = 3,
        Style_Breath = 4,
        Style_CPUTemp = 5,
        Style_Color_Ring = 6,
        Style_Lightning = 7,
        Style_MusicRecreation = 8,
        Style_Meteor = 9,
        Style_Default = 10,
    }

    /// <summary>
    /// The styles of the 800-generation boards as the profile keeps them: each is its
    /// RdBtnStyleType_MB800 number, which is also its index in a part's StyleData.
    /// </summary>
    internal enum MB800Mode
    {
        Off = (int)RdBtnStyleType_MB800.Style_Off,
        Wave = (int)RdBtnStyleType_MB800.Style_Wave,
        Steady = (int)RdBtnStyleType_MB800.Style_Steady,
        Flame = (int)RdBtnStyleType_MB800.Style_Flame,
        Breath = (int)RdBtnStyleType_MB800.Style_Breath,
        /// <summary>
        /// CPUTemp (5), MusicRecreation (8) and Default (10) have no MB800Mode name, so casting
        /// those numbers gives unnamed values; Meteor keeps 9 even though it is listed last.
        /// </summary>
        Color_Ring = (int)RdBtnStyleType_MB800.Style_Color_Ring,
        Lightning = (int)RdBtnStyleType_MB800.Style_Lightning,
        Meteor = (int)RdBtnStyleType_MB800.Style_Meteor
    }
}
