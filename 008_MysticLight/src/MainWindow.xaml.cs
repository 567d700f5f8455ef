using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Navigation;
using System.Windows.Shapes;
using PellaTia;
using SyncData;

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
        public ProfileFunction profileFunction = new ProfileFunction();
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

        /// <summary>
        /// The window keeps the shape of its design size, 2960 x 1600.
        /// </summary>
        double AspectRatio = 2960.0 / 1600.0;
        bool windowfirstload = true;
        /// <summary>
        /// The device bar: one "MainDevice|start index|count" entry and one button style per
        /// button, padded with "" to StackButtonArraySize.
        /// </summary>
        public List<string> StackButtonNameArray = new List<string>();
        public List<string> StringStyleArray = new List<string>();
        const int StackButtonArraySize = 16;
        public int CurrentPartStartIndex = 0;
        string strCurrentPartMainDevice = "";
        /// <summary>
        /// The cycle number that Apply writes, the styles' default.
        /// </summary>
        int Apply_CycleNumber = 30;
        List<Rectangle> listCPUTempMultiColors = new List<Rectangle>();
        List<UserControl_CPUTempRdb> listCPUTempRdb = new List<UserControl_CPUTempRdb>();

        /// <summary>
        /// Reads the PC's LED parts and the board, then builds the device bar and the default
        /// styles of the selected part. The board id follows "MS-" in the board's product name; the
        /// style page is the 800 generation's (type 2) when a part uses its LED controller, else the
        /// other generation's (type 1) on a board of the maker.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            MainData.main_window = this;
            DataContext = viewModel;
            CLEDParser.LoadData();
            profileFunction.Init();
            profileFunction.LoadProfile();
            string product = MBmodel = GetMotherBoardID();
            int at = product.IndexOf("MS-");
            UInt16.TryParse(at > -1 ? new string(product.Substring(at + 3).TakeWhile(Uri.IsHexDigit).ToArray()) : "", NumberStyles.HexNumber, null, out BoardID);
            App.MBLEDType = CLEDParser.List_PartItem.Any(p => p.Chipest?.Contains(EnumChipest.NUC126_MB800) == true) ? 2 : BoardID != 0 ? 1 : 0;
            IsNU126_Z490_Type = CLEDParser.List_PartItem.Any(p => p.Chipest?.Contains(EnumChipest.NUC126_Z490) == true);
            Default_Style_Color_Setting();
            Initial();
            List_Profile_Init();
        }

        /// <summary>
        /// The palette's colour is kept for the colour block that a click on the palette fills.
        /// </summary>
        private void ColorChangeCallBack(byte R, byte G, byte B)
        {
            DataCenter.ColorPalette3_R = R;
            DataCenter.ColorPalette3_G = G;
            DataCenter.ColorPalette3_B = B;
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(e.Uri.AbsoluteUri);
            e.Handled = true;
        }

        /// <summary>
        /// Fits the window to the screen again when the display changes.
        /// </summary>
        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            Size_MainWindow = C_ScreenView.TransferWindowSize(this, 2960.0, 1600.0);
            MaxWidth = C_ScreenView.ActualWidth;
            MaxHeight = C_ScreenView.ActualHeight;
            C_ScreenView.TransferWindowPostion(this, 0.0, 0.0);
        }

    }

}
