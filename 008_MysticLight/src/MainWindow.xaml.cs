using System;
using System.Windows;

namespace Mystic_Light
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {
        System.Windows.Size Size_MainWindow;

        System.Windows.Forms.ContextMenuStrip contextMenuStrip = new System.Windows.Forms.ContextMenuStrip();

        bool bMaxWindow = false;
        bool bSelectedLEDHWChanged = false;

        /// <summary>
        /// Values after None count up from 0, so reordering members changes the number each one
        /// holds.
        /// </summary>
        public enum Enum_Optration
        {
            None = 0,
            EnableMBMode,
            LoadProfile_Vender, //Mystic Light V3 activates from an outside program.
            MB700_LoadDPI_Vender
        }

        public Enum_Optration enCurrentOptration;

        public ViewModel viewModel = new ViewModel();

        /// <summary>
        /// Holds one button per stacked sync entry; stays null until assigned.
        /// </summary>
        public UserControl_SyncBTN[] StackButtonArray;  // Stack 堆疊效果中使用。

        public int IconCount = 0; //MB Type : 初始值0, 代表沒有Icon@Funny Type
        System.Windows.Controls.Primitives.ToggleButton CurrentTbtn;  // Save Current Toggle Button Ptr
        public int CurrentMultiColorsIndex = 0; // default 0, color 1
        public int CurrentCPUTempMultiColorsIndex = 0; // default 0, color 1
        public int CurrentProfileIndex = 0;
        public int CurrentDirection = 0; // default FWD
        public bool bInited = false;
        bool bRazerSwitchChecked = false; // for specified board id, the enable switch NE under SY
        public bool bAllSyncSwitchChecked = false;
        bool bSelectAllSwitchChecked = false; // for specified board id, the enable switch NE under SY
        public Utilities.ProfileFunction profileFunction = new Utilities.ProfileFunction();
        public bool bRdbProfileLoadFlag = true;
        public byte[][] Array_CPUTempMultiColorValue; //CPU Temp Color
        /// <summary>
        /// Four colour slots, indexed by CurrentMultiColorsIndex; each slot starts null until a
        /// byte array is assigned.
        /// </summary>
        public byte[][] Array_MultiColorValue = new byte[4][];
        /// <summary>
        /// Static, so one board ID is shared by every MainWindow instance.
        /// </summary>
        public static UInt16 BoardID;

        public int CurrentPart_DeviceIndex = 0;
        public bool IsNU126_Z490_Type = false;
        bool IsStackBtn;

        private double LastWidth;
        private double LastHeight;
        bool bApplyClick = false;
        public bool bGK50_CustApply = false;

        /// <summary>
        /// Windows working-set API imported from kernel32; both limits set to -1 ask Windows to
        /// trim the process working set rather than set fixed bounds.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        private static extern bool SetProcessWorkingSetSize(IntPtr proc, int min, int max);

    }

}
