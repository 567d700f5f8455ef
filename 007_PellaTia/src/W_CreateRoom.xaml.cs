/*
 * Collects a room name and grid size for a new sync group. When loaded it fills its fields from
 * CSyncData, and on Create it writes the normalized values back into CSyncData. It reports the
 * result through CSyncUI.CreateRoom: Create sets it true, Exit sets it false, and W_SyncMain's
 * Button_AddRoom_Click reads it after CSyncUI.Show_CreateRoom. Key filtering and the TextChanged
 * check limit the values that Create can be pressed with.
 */
using PellaTia.Properties;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace PellaTia
{
    /// <summary>
    /// W_CreateRoom.xaml 的互動邏輯
    /// </summary>
    public partial class W_CreateRoom : Window
    {
        public W_CreateRoom()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            CSyncUI.SystemEvents_DisplaySettingsChanged(sender, null);

            TextBox_RoomName.Text = CSyncData.GroupRoomName;
            TextBox_ColsSize.Text = CSyncData.GridCols_I.ToString();
            TextBox_RowsSize.Text = CSyncData.GridRows_I.ToString();
        }

        private void Button_Exit_Click(object sender, RoutedEventArgs e)
        {
            // Tells the caller the dialog was cancelled, so it leaves the room settings unused.
            CSyncUI.CreateRoom = false;
            Close();
        }

        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void Button_CreateRoom_Click(object sender, RoutedEventArgs e)
        {
            CSyncData.GroupRoomName = TextBox_RoomName.Text;

            // Text that fails to parse becomes 0, which the next two lines then raise to the
            // minimum.
            if (!int.TryParse(TextBox_ColsSize.Text, out CSyncData.GridCols_I)) CSyncData.GridCols_I = 0;
            if (!int.TryParse(TextBox_RowsSize.Text, out CSyncData.GridRows_I)) CSyncData.GridRows_I = 0;
            // Values from 0 to 12 become 13 and values from 0 to 4 become 5. For example,
            // unparsable text gives 0 and then 13, while negative values and values above the
            // minimums are kept.
            if (CSyncData.GridCols_I >= 0 && CSyncData.GridCols_I < 13) CSyncData.GridCols_I = 13;
            if (CSyncData.GridRows_I >= 0 && CSyncData.GridRows_I < 5) CSyncData.GridRows_I = 5;
            CSyncData.GridCols_D = CSyncData.GridCols_I;
            CSyncData.GridRows_D = CSyncData.GridRows_I;
            // GridTotals is the cell count; for example, 13 columns by 5 rows gives 65.
            CSyncData.GridTotals = CSyncData.GridCols_I * CSyncData.GridRows_I;

            CSyncUI.CreateRoom = true;
            Close();
        }

        /// <summary>
        /// Only digits, Back, Delete, Left and Right get through. Setting Handled on any other key,
        /// Tab included, stops it before it reaches the box.
        /// </summary>
        private void TextBox_ArraySize_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // 判斷輸入內容是否為數字，不是數字則拒絕輸入 
            if (
                (e.Key < Key.D0 || e.Key > Key.D9) &&
                (e.Key < Key.NumPad0 || e.Key > Key.NumPad9) &&
                e.Key != Key.Back &&
                e.Key != Key.Delete &&
                e.Key != Key.Left &&
                e.Key != Key.Right) e.Handled = true;
        }

        /// <summary>
        /// Create is enabled only for a name of 3 or more characters, 13 to 30 columns and 5 to 30
        /// rows. Text that does not parse as a number leaves Create disabled.
        /// </summary>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Every call reads all three boxes again. For example, name "Lab", columns "20" and
            // rows "8" enables Create, while columns "9" disables it.
            int cols, rows;
            bool colsOk = int.TryParse(TextBox_ColsSize.Text, out cols);
            bool rowsOk = int.TryParse(TextBox_RowsSize.Text, out rows);
            Button_CreateRoom.IsEnabled = (TextBox_RoomName.Text.Length >= 3 &&
                TextBox_ColsSize.Text.Length >= 2 && colsOk && (cols >= 13 && cols <= 30) &&
                TextBox_RowsSize.Text.Length >= 1 && rowsOk && (rows >= 5 && rows <= 30));
        }
    }
}
