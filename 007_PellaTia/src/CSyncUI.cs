using System;
using System.Windows;
using System.Windows.Input;

namespace PellaTia
{
    /// <summary>
    /// The party sync's windows: the main window, and the create-room, control-group, invite
    /// and group-invitation windows that it opens.
    /// </summary>
    public static class CSyncUI
    {
        internal static W_SyncMain _SyncMain;
        internal static W_ControlGroup _ControlGroup;
        internal static W_InviteRoom _InviteRoom;
        internal static W_GroupInviteRoom _GroupInviteRoom;
        /// <summary>
        /// Set when the create-room window was left with a new room.
        /// </summary>
        internal static bool CreateRoom;

        internal static void Show_CreateRoom()
        {
            new W_CreateRoom() { Owner = _SyncMain }.ShowDialog();
        }

        internal static void Show_ControlGroup()
        {
            if (_ControlGroup == null)
            {
                _ControlGroup = new W_ControlGroup() { Owner = _SyncMain };
                _ControlGroup.Closed += (s, e) => _ControlGroup = null;
                _ControlGroup.Show();
            }
            _ControlGroup.Activate();
        }

        internal static void Show_InviteRoom()
        {
            if (_InviteRoom == null)
            {
                _InviteRoom = new W_InviteRoom() { Owner = _SyncMain };
                _InviteRoom.Closed += (s, e) => _InviteRoom = null;
                _InviteRoom.Show();
                _InviteRoom.UpdateInviteList();
            }
            _InviteRoom.Activate();
        }

        internal static void Show_GroupInviteRoom()
        {
            if (_GroupInviteRoom == null)
            {
                _GroupInviteRoom = new W_GroupInviteRoom() { Owner = _SyncMain };
                _GroupInviteRoom.Closed += (s, e) => _GroupInviteRoom = null;
                _GroupInviteRoom.Show();
                _GroupInviteRoom.UpdateGroupInviteList();
            }
            _GroupInviteRoom.Activate();
        }

        internal static void Close_InviteRoom()
        {
            _InviteRoom?.Close();
            _InviteRoom = null;
        }

        internal static void Close_GroupInviteRoom()
        {
            _GroupInviteRoom?.Close();
            _GroupInviteRoom = null;
        }

        /// <summary>
        /// Shows the wait cursor while a sync is being prepared.
        /// </summary>
        internal static void SetMouseCursor(bool bBusy)
        {
            Application.Current?.Dispatcher.BeginInvoke((Action)(() => Mouse.OverrideCursor = bBusy ? Cursors.Wait : null));
        }

        /// <summary>
        /// Keeps a window (the sender) inside the screen's work area; each window calls it when it
        /// loads.
        /// </summary>
        internal static void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            if (sender is Window window)
            {
                window.Left = Math.Max(SystemParameters.WorkArea.Left, Math.Min(window.Left, SystemParameters.WorkArea.Right - window.ActualWidth));
                window.Top = Math.Max(SystemParameters.WorkArea.Top, Math.Min(window.Top, SystemParameters.WorkArea.Bottom - window.ActualHeight));
            }
        }
    }
}
