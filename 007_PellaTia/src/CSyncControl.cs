/*
 * Runs the background side of group sync as worker threads that share static state in CSyncData.
 * Init starts the watcher callback and the listen server. It also starts a 2 second timer thread
 * that broadcasts, ages and prunes known hosts and refreshes UI lists, plus a ping thread that
 * measures each host's round-trip time. A check-sync thread confirms bound items, then sends timed
 * 0803 color commands whose delays subtract those round-trip times; an audio thread supplies
 * volume for the style 8 path. The long-running loops test CSyncData.IsRunning, so stopping code
 * clears that flag before ControlThread interrupts and joins the threads.
 */
using NAudio.CoreAudioApi;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;

namespace PellaTia {
    #region Service_API
    public static class CSyncControl {
        #region variables and properties
        /// <summary>
        /// Class tag passed to CLog so that warnings show which class logged them.
        /// </summary>
        private static String ClassName = "CSyncControl";
        /// <summary>
        /// Handles for the five workers. ControlThread replaces and clears them, and a non-null
        /// handle is what it interrupts on its next call.
        /// </summary>
        private static Thread Thread_Timer = null;
        private static Thread Thread_CheckSync = null;
        private static Thread Thread_ExecuteSync = null;
        private static Thread Thread_AudioVolume = null;
        private static Thread Thread_Ping = null;
        private static ThreadStart ThreadStart_Timer = null;
        private static ThreadStart ThreadStart_CheckSync = null;
        private static ThreadStart ThreadStart_ExecuteSync = null;
        private static ThreadStart ThreadStart_AudioVolume = null;
        private static ThreadStart ThreadStart_Ping = null;
        /// <summary>
        /// Host found for the item being sent in T_CheckSync, shared with the Task queued in the
        /// style 6 loop.
        /// </summary>
        private static SyncHostInfo SyncHostInfo_Temp = null;
        /// <summary>
        /// Style copied from SelectStyleIndex when T_CheckSync starts. The style 6 and style 8
        /// loops repeat only while this still equals their style, so changing it from elsewhere
        /// ends them.
        /// </summary>
        internal static Int32 RunStyleIndex = 0;
        /// <summary>
        /// Per-host start delay in ms, computed in T_CheckSync and also passed to the group UI
        /// marquee update.
        /// </summary>
        internal static Int32 SyncDelayTime = 0;
        /// <summary>
        /// Milliseconds that T_ExecuteSync counts down in 50 ms steps before it raises command
        /// 0x0201.
        /// </summary>
        internal static Int32 SyncTriggerTime = 0;
        /// <summary>
        /// Times the 1 second wait for items at sync status 1 in T_CheckSync.
        /// </summary>
        private static Stopwatch Stopwatch_CheckSync = new Stopwatch();
        //---------------------------------------------
        // Debug Function
        //---------------------------------------------
        private static Boolean DebugMode = false;
        //---------------------------------------------


        public static EnumPowerStatus SyncPowerStatus {
            get {
                return CurrentSyncPowerStatus;
            }
            // The state is stored first, so the getter reflects it even when no main UI exists.
            // Threads are changed only once CSyncUI._SyncMain is set.
            set {
                CurrentSyncPowerStatus = value;

                if (CSyncUI._SyncMain != null) {
                    switch (value) {
                        // Clearing IsRunning before stopping lets the worker loops exit and keeps
                        // their interrupt exceptions out of the log.
                        case EnumPowerStatus.ENTERSUSPEND:
                            // Set Control Flag
                            CSyncData.IsRunning = false;
                            // Clean Up
                            ControlThread(EnumThreaType.TSTimer, false);
                            ControlThread(EnumThreaType.TSCheckSync, false);
                            ControlThread(EnumThreaType.TSExcuteSync, false);
                            ControlThread(EnumThreaType.TSAudioVolume, false);
                            ControlThread(EnumThreaType.TSPing, false);
                            break;
                        // Only the timer and ping threads restart on resume; the check-sync,
                        // execute and audio threads are not restarted here.
                        case EnumPowerStatus.RESUMESUSPEND:
                            // Set Control Flag
                            CSyncData.IsRunning = true;
                            // Init
                            ControlThread(EnumThreaType.TSTimer, true);
                            ControlThread(EnumThreaType.TSPing, true);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Starts as resumed, so the first suspend notification is what stops the threads.
        /// </summary>
        private static EnumPowerStatus CurrentSyncPowerStatus = EnumPowerStatus.RESUMESUSPEND;
        #endregion

        #region Public Function
        // Debug
        public static void Debug() { }

        // Init
        internal static Boolean Init() {
            // Watcher Service
            CWatcher.StartWatcher(new CWatcher.Delegate_EventWatcher(RegEvent_SyncWatcher_EventArrived));

            // Run TCP Listen Server
            CSyncServer.Start();

            // Set Control Flag
            ControlThread(EnumThreaType.TSTimer, true);
            ControlThread(EnumThreaType.TSPing, true);
            // Setting Native also writes entry 0 of List_SyncHostInfo and adds it to the invitable
            // list, so that entry must already exist.
            RunningMode = EnumRunningMode.Native;
            return true;
        }

        /// <summary>
        /// Tears down in order: clear IsRunning so the loops fall out, stop the watcher, reset sync
        /// data, stop the server, then interrupt and join every worker.
        /// </summary>
        internal static void Dispose() {
            // Set Control Flag
            CSyncData.IsRunning = false;
            CWatcher.StopWatcher("RegEvent_SyncWatcher_EventArrived");

            // Data Clean Up
            RunningMode = EnumRunningMode.Sleep;
            // Values reset for the next session; SyncCommand goes back to 0x0102 rather than to
            // zero.
            CSyncData.SyncCode = 0;
            CSyncData.SyncSettings = "";
            CSyncData.SyncCommand = 0x0102;

            // Stop TCP Listen Server
            CSyncServer.Stop();

            // Service Clean Up
            ControlThread(EnumThreaType.TSTimer, false);
            ControlThread(EnumThreaType.TSCheckSync, false);
            ControlThread(EnumThreaType.TSExcuteSync, false);
            ControlThread(EnumThreaType.TSAudioVolume, false);
            ControlThread(EnumThreaType.TSPing, false);
        }

        // Setting RunningMode
        public static EnumRunningMode RunningMode {
            get {
                return CSyncData.CurrentRunningMode;
            }
            set {
                // Mirrors the mode into CSyncData: the enum value, its integer form sent in every
                // protocol message, and the status of entry 0, which this class treats as the
                // local machine.
                CSyncData.CurrentRunningMode = value;
                // Parsing the enum's own name back yields its underlying integer, the same result
                // as a cast; for example, a member declared as 3 gives 3.
                CSyncData.RunningModeValue = Convert.ToInt32(Enum.Parse(typeof(EnumRunningMode), CSyncData.CurrentRunningMode.ToString()));
                CSyncData.List_SyncHostInfo[0].RunningStatus = value;
                switch (value) {
                    case EnumRunningMode.Native:
                    case EnumRunningMode.Invitation:
                    case EnumRunningMode.WaitInvitation:
                        // Native, Invitation and WaitInvitation make the local entry invitable,
                        // and the Contains check keeps it from being added twice.
                        if (!CSyncData.List_SyncCanInvite_Buffer.Contains(CSyncData.List_SyncHostInfo[0])) CSyncData.List_SyncCanInvite_Buffer.Add(CSyncData.List_SyncHostInfo[0]);
                        break;
                    case EnumRunningMode.Master:
                    case EnumRunningMode.Slave:
                    case EnumRunningMode.WaitSlave:
                        // Master, Slave and WaitSlave withdraw the local entry; other modes such
                        // as WaitMaster and Sleep leave the list as it is.
                        CSyncData.List_SyncCanInvite_Buffer.Remove(CSyncData.List_SyncHostInfo[0]);
                        break;
                }
            }
        }
        #endregion

        #region Internal Function
        // Thread Controlling
        internal static void ControlThread(EnumThreaType In_EnumThreadMode, Boolean Status) {
            // Each case stops the existing thread before it optionally starts a fresh one, so
            // calling with true restarts a worker and calling with false just stops it. Stopping
            // interrupts the thread, which breaks it out of Thread.Sleep, then polls every 100 ms
            // until the thread has exited.
            switch (In_EnumThreadMode) {
                case EnumThreaType.TSTimer:
                    if (Thread_Timer != null) {
                        Thread_Timer.Interrupt();
                        while (Thread_Timer.IsAlive) Thread.Sleep(100);
                        Thread_Timer = null;
                    }
                    if (Status) {
                        ThreadStart_Timer = new ThreadStart(T_Timer);
                        Thread_Timer = new Thread(ThreadStart_Timer);
                        Thread_Timer.Start();
                    } else {
                        ThreadStart_Timer = null;
                        Thread_Timer = null;
                    }
                    break;
                case EnumThreaType.TSCheckSync:
                    if (Thread_CheckSync != null) {
                        Thread_CheckSync.Interrupt();
                        while (Thread_CheckSync.IsAlive) Thread.Sleep(100);
                        Thread_CheckSync = null;
                    }
                    if (Status) {
                        ThreadStart_CheckSync = new ThreadStart(T_CheckSync);
                        Thread_CheckSync = new Thread(ThreadStart_CheckSync);
                        Thread_CheckSync.Start();
                    } else {
                        ThreadStart_CheckSync = null;
                        Thread_CheckSync = null;
                    }
                    break;
                case EnumThreaType.TSExcuteSync:
                    if (Thread_ExecuteSync != null) {
                        Thread_ExecuteSync.Interrupt();
                        while (Thread_ExecuteSync.IsAlive) Thread.Sleep(100);
                        Thread_ExecuteSync = null;
                    }
                    if (Status) {
                        ThreadStart_ExecuteSync = new ThreadStart(T_ExecuteSync);
                        Thread_ExecuteSync = new Thread(ThreadStart_ExecuteSync);
                        Thread_ExecuteSync.Start();
                    } else {
                        ThreadStart_ExecuteSync = null;
                        Thread_ExecuteSync = null;
                    }
                    break;
                case EnumThreaType.TSAudioVolume:
                    // The audio worker is handled differently: a live thread is interrupted but
                    // not waited for before the new one starts.
                    if (Status) {
                        if (Thread_AudioVolume != null && Thread_AudioVolume.IsAlive) {
                            Thread_AudioVolume.Interrupt();
                            Thread_AudioVolume = null;
                        }
                        ThreadStart_AudioVolume = new ThreadStart(T_AudioVolume);
                        Thread_AudioVolume = new Thread(ThreadStart_AudioVolume);
                        Thread_AudioVolume.Start();
                    } else {
                        // An interrupt ends T_AudioVolume outright, because its catch sits outside
                        // the loop.
                        if (Thread_AudioVolume != null) Thread_AudioVolume.Interrupt();
                        ThreadStart_AudioVolume = null;
                        Thread_AudioVolume = null;
                    }
                    break;
                case EnumThreaType.TSPing:
                    if (Thread_Ping != null) {
                        Thread_Ping.Interrupt();
                        while (Thread_Ping.IsAlive) Thread.Sleep(100);
                        Thread_Ping = null;
                    }
                    if (Status) {
                        ThreadStart_Ping = new ThreadStart(T_Ping);
                        Thread_Ping = new Thread(ThreadStart_Ping);
                        Thread_Ping.Start();
                    } else {
                        ThreadStart_Ping = null;
                        Thread_Ping = null;
                    }
                    break;
            }
        }

        // Thread
        private static void T_Timer() {
            // Runs about once every 2 seconds while IsRunning holds. Each tick it broadcasts group
            // presence when hosting or waiting, ages every known host and invite, drops stale ones
            // and refreshes the UI lists.
            Stopwatch Stopwatch_SyncService = new Stopwatch();

            while (CSyncData.IsRunning) {
                try {
                    Stopwatch_SyncService.Restart();

                    // Broadcast Request
                    if ((RunningMode == EnumRunningMode.Master
                     || RunningMode == EnumRunningMode.WaitMaster)
                     || RunningMode == EnumRunningMode.WaitSlave
                        ) CSyncSend.BroadcastGroupRoom();

                    // Plus 1
                    for (Int32 index = 1; index < CSyncData.List_SyncHostInfo.Count; index++) CSyncData.List_SyncHostInfo[index].CheckStatus++;
                    // Every tick adds one to each remote host's count and each pending invite's
                    // count; index 0, the local entry, is skipped. An entry whose count passes
                    // MaxBreakCounts is treated as gone, so with MaxBreakCounts N that takes N+1
                    // ticks, about 2(N+1) seconds.
                    for (Int32 index = 0; index < CSyncData.List_SyncGroupInvite_Buffer.Count; index++) CSyncData.List_SyncGroupInvite_Buffer[index].CheckStatus++;

                    // Clear Curren Group Information
                    if (CSyncData.CurrentConnectHostInfo != null
                        && CSyncData.List_SyncHostInfo.FindIndex(
                            delegate (SyncHostInfo x) {
                                return x.ID.Equals(CSyncData.CurrentConnectHostInfo.ID)
                                          && x.CheckStatus > CSyncData.MaxBreakCounts;
                            }
                            ) > -1) {
                        // The connected host aged out, so it is forgotten and the mode falls back:
                        // WaitSlave goes to WaitMaster, and any other mode goes to Native.
                        CSyncData.CurrentConnectHostInfo = null;
                        if (RunningMode == EnumRunningMode.WaitSlave) RunningMode = EnumRunningMode.WaitMaster;
                        else RunningMode = EnumRunningMode.Native;
                    }

                    // Send Remove Information
                    foreach (SyncHostInfo Item in CSyncData.List_SyncHostInfo.FindAll(x => x.CheckStatus > CSyncData.MaxBreakCounts)) {
                        // Each aged-out host is sent 0403 with this machine's ID, mode, version,
                        // room and name, twice and 50 ms apart. Its member entry is then dropped
                        // from the user buffer.
                        CSyncSend.SendData(Item.HostIP, String.Format(CBaseData.CultureInfoUS, "0403%{0}%{1}%{2}%{3}%{4}", CSyncData.ID, CSyncData.RunningModeValue, CSyncData.VersionCode, CSyncData.GroupRoomName, CSyncData.MachineName));
                        Thread.Sleep(50);
                        CSyncSend.SendData(Item.HostIP, String.Format(CBaseData.CultureInfoUS, "0403%{0}%{1}%{2}%{3}%{4}", CSyncData.ID, CSyncData.RunningModeValue, CSyncData.VersionCode, CSyncData.GroupRoomName, CSyncData.MachineName));

                        // Previous Member
                        if (Item.CheckStatus > CSyncData.MaxBreakCounts) CSyncData.List_SyncUser_Buffer.RemoveAll(x => x.ID.Equals(Item.ID));
                    }

                    // Remove Old Information
                    if (CSyncData.List_SyncHostInfo.RemoveAll(x => x.CheckStatus > CSyncData.MaxBreakCounts) > 0
                        || CSyncData.List_SyncGroupInvite_Buffer.RemoveAll(x => x.CheckStatus > CSyncData.MaxBreakCounts) > 0
                        ) CSyncData.SyncHostInfo_Changed = true;

                    // Update Group Member List
                    if (CSyncUI._ControlGroup != null) CSyncUI._ControlGroup.UpdateUserList();

                    // Update List
                    if (CSyncData.SyncHostInfo_Changed) {
                        // Rebuilt only when something changed. Joinable rooms are other hosts in
                        // Master, WaitMaster or WaitSlave mode; invitable hosts are other hosts in
                        // Native or WaitMaster mode.
                        CSyncData.List_SyncGroupRoom_Buffer = CSyncData.List_SyncHostInfo.FindAll((x) => !x.ID.Equals(CSyncData.ID) && ((x.RunningStatus == EnumRunningMode.Master || x.RunningStatus == EnumRunningMode.WaitMaster) || x.RunningStatus == EnumRunningMode.WaitSlave));
                        CSyncUI._SyncMain.UpdateHostList();
                        CSyncData.List_SyncCanInvite_Buffer = CSyncData.List_SyncHostInfo.FindAll((x) => !x.ID.Equals(CSyncData.ID) && (x.RunningStatus == EnumRunningMode.Native || x.RunningStatus == EnumRunningMode.WaitMaster));
                        if (CSyncUI._InviteRoom != null) CSyncUI._InviteRoom.UpdateInviteList();
                        CSyncUI._SyncMain.SetInviteAlert(CSyncData.List_SyncGroupInvite_Buffer.Count > 0);
                        if (CSyncUI._GroupInviteRoom != null) CSyncUI._GroupInviteRoom.UpdateGroupInviteList();
                        CSyncData.SyncHostInfo_Changed = false;
                    }

                    Stopwatch_SyncService.Stop();
                    // Sleeps for the rest of the 2000 ms period. For example, 350 ms of work gives
                    // a 1650 ms sleep, while 2000 ms or more is logged as an error with no sleep.
                    if (Stopwatch_SyncService.ElapsedMilliseconds < 2000) Thread.Sleep(Convert.ToInt32(2000 - Stopwatch_SyncService.ElapsedMilliseconds));
                    else CLog.PrintLog(LogType.ERROR, ClassName, "Timer", "Stopwatch Timeout : " + Stopwatch_SyncService.ElapsedMilliseconds.ToString());
                } catch (Exception Excep) {
                    // Interrupts and other failures land here. They are logged only while running,
                    // and the loop carries on if IsRunning is still true.
                    if (CSyncData.IsRunning) CLog.PrintLog(LogType.WARNING, ClassName, "Timer", "Exception : " + Excep.ToString());
                }
            }
        }

        /// <summary>
        /// One sync run: confirm bound items, wait for confirmations, then send 0803 color commands
        /// according to the chosen style. The thread ends after one pass of the selected branch, or
        /// when IsRunning is cleared.
        /// </summary>
        private static void T_CheckSync() {
            try {
                RunStyleIndex = CSyncData.SelectStyleIndex;
                // Starts the audio sampler only if some bound item uses style 8, and stops it
                // otherwise.
                ControlThread(EnumThreaType.TSAudioVolume, CSyncData.List_BindingData_UserItem.FindIndex(x => x.ItemStyleIndex == 8) > -1);
                foreach (var Item in CSyncData.List_BindingData_UserItem) {
                    if (String.IsNullOrWhiteSpace(Item.ItemID) == false && Item.ItemSyncStatus == 1) {
                        // The local machine's own item moves to 2 at once; remote items at status
                        // 1 are sent a 0801 message instead.
                        if (String.Equals(Item.ItemID, CSyncData.ID)) {
                            Item.ItemSyncStatus = 2;
                        } else {
                            CSyncSend.SendData(Item.ItemHostIP, String.Format(CBaseData.CultureInfoUS, "0801%{0}%{1}%{2}%{3}%{4}", CSyncData.ID, CSyncData.RunningModeValue, CSyncData.VersionCode, CSyncData.GroupRoomName, CSyncData.MachineName));
                        }
                    }
                }
                Stopwatch_CheckSync.Restart();
                while (CSyncData.IsRunning) {
                    // After 1 second, items still at 1 fall back to 0, so an unanswered host
                    // cannot hold up the run. The stopwatch is then stopped so this reset happens
                    // only once.
                    if (Stopwatch_CheckSync.IsRunning && Stopwatch_CheckSync.ElapsedMilliseconds > 1000) {
                        Stopwatch_CheckSync.Stop();

                        for (Int32 i = 0; i < CSyncData.List_BindingData_UserItem.Count; i++) {
                            if (CSyncData.List_BindingData_UserItem[i].ItemSyncStatus == 1) CSyncData.List_BindingData_UserItem[i].ItemSyncStatus = 0;
                        }
                    }

                    // Proceeds once no item with an ID is still at 1. Only items at 2 are sent
                    // commands below, and each one moves to 3.
                    if (CSyncData.List_BindingData_UserItem.FindIndex(x => String.IsNullOrWhiteSpace(x.ItemID) == false && x.ItemSyncStatus == 1) == -1) {
                        CSyncUI.SetMouseCursor(false);
                        String TempSyncColorCode = "";
                        if (RunStyleIndex == 6) {
                            // Style 6 sequences items by position, starting from the first style 6
                            // item at 2 whose show index is at or past CurrentSNumber.
                            Int32 StartIndex = CSyncData.List_BindingData_UserItem.FindIndex(x => x.ItemSyncStatus == 2 && x.ItemStyleIndex == 6 && x.ItemShowIndex >= CSyncData.CurrentSNumber);
                            if (StartIndex > -1) {
                                Int32 StartPosIndex = CSyncData.List_BindingData_UserItem[StartIndex].ItemPosIndex;
                                List<BindingData_UserItem> List_BindingData = CSyncData.List_BindingData_UserItem.FindAll(x => x.ItemSyncStatus == 2 && x.ItemStyleIndex == 6 && x.ItemPosIndex >= StartPosIndex);
                                List_BindingData.Sort(delegate (BindingData_UserItem x, BindingData_UserItem y) { return x.ItemPosIndex.CompareTo(y.ItemPosIndex); });
                                // Items before the start position are appended after the rest,
                                // which rotates the order; for example, positions 0,1,2,3 with
                                // start 2 give 2,3,0,1.
                                List<BindingData_UserItem> TempList = CSyncData.List_BindingData_UserItem.FindAll(x => x.ItemSyncStatus == 2 && x.ItemStyleIndex == 6 && x.ItemPosIndex >= 0 && x.ItemPosIndex < StartPosIndex);
                                TempList.Sort(delegate (BindingData_UserItem x, BindingData_UserItem y) { return x.ItemPosIndex.CompareTo(y.ItemPosIndex); });
                                if (TempList != null) {
                                    for (Int32 index = 0; index < TempList.Count; index++) List_BindingData.Add(TempList[index]);
                                }
                                TempList.Clear(); TempList = null;
                                if (List_BindingData != null) {
                                    Int32 Delay = 1000;
                                    while (CSyncData.IsRunning) {
                                        for (Int32 i = 0; i < List_BindingData.Count; i++) {
                                            List_BindingData[i].ItemSyncStatus = 3;
                                            SyncHostInfo_Temp = CSyncData.List_SyncHostInfo.Find(x => x.ID.Equals(List_BindingData[i].ItemID));
                                            if (SyncHostInfo_Temp != null) {
                                                // Item i waits 500 + 1000·i ms minus its ping time,
                                                // floored at 0. For example, i = 2 with a 30 ms ping
                                                // gives 2470 ms, so each host starts one second
                                                // after the previous one.
                                                SyncDelayTime = 500 + (Delay * i - Convert.ToInt32(SyncHostInfo_Temp.RoundtripTime));
                                                if (SyncDelayTime < 0) SyncDelayTime = 0;

                                                // The payload is the style, a 0, three color
                                                // components from ItemColor[1..3] and the delay. It
                                                // travels as the sixth field of 0803.
                                                TempSyncColorCode = String.Format(CBaseData.CultureInfoUS, "6,0,{0},{1},{2},{3}"
                                                                                                      , List_BindingData[i].ItemColor[1], List_BindingData[i].ItemColor[2]
                                                                                                      , List_BindingData[i].ItemColor[3], SyncDelayTime.ToString());
                                                // The group UI marquee is updated on a pool task, so
                                                // the send loop does not wait for it.
                                                Task.Factory.StartNew(() => {
                                                    if (CSyncUI._ControlGroup != null) CSyncUI._ControlGroup.Update_MarqueeEffect(SyncDelayTime, SyncHostInfo_Temp.ID);
                                                });
                                                CSyncSend.SendData(SyncHostInfo_Temp.HostIP, String.Format(CBaseData.CultureInfoUS, "0803%{0}%{1}%{2}%{3}%{4}%{5}", CSyncData.ID, CSyncData.RunningModeValue, CSyncData.VersionCode, CSyncData.GroupRoomName, CSyncData.MachineName, TempSyncColorCode));
                                            }
                                        }
                                        if (RunStyleIndex != 6) break;
                                        // One round lasts 1000 ms per item plus 1000 ms; for
                                        // example, 4 items sleep 5000 ms before repeating. The
                                        // loop repeats while style 6 stays selected.
                                        Thread.Sleep(Delay * (List_BindingData.Count + 1));
                                        if (List_BindingData.Count == 0) break;
                                    }
                                }
                            }
                        } else if (RunStyleIndex == 8) {
                            // Style 8 resends every 100 ms to each style 8 item at 2 or 3,
                            // carrying the current sampled volume (0 to 100) that T_AudioVolume
                            // sets.
                            while (CSyncData.IsRunning) {
                                for (Int32 i = 0; i < CSyncData.List_BindingData_UserItem.Count; i++) {
                                    if (CSyncData.List_BindingData_UserItem[i].ItemStyleIndex == 8
                                        && (CSyncData.List_BindingData_UserItem[i].ItemSyncStatus == 2 || CSyncData.List_BindingData_UserItem[i].ItemSyncStatus == 3)) {
                                        CSyncData.List_BindingData_UserItem[i].ItemSyncStatus = 3;

                                        TempSyncColorCode = String.Format(CBaseData.CultureInfoUS, "8,{0},{1},{2},{3},1"
                                                                                              , CSyncData.iMusicVolume
                                                                                              , CSyncData.List_BindingData_UserItem[i].ItemColor[1], CSyncData.List_BindingData_UserItem[i].ItemColor[2], CSyncData.List_BindingData_UserItem[i].ItemColor[3]);
                                        CSyncSend.SendData(CSyncData.List_BindingData_UserItem[i].ItemHostIP, String.Format(CBaseData.CultureInfoUS, "0803%{0}%{1}%{2}%{3}%{4}%{5}", CSyncData.ID, CSyncData.RunningModeValue, CSyncData.VersionCode, CSyncData.GroupRoomName, CSyncData.MachineName, TempSyncColorCode));
                                    }
                                }
                                if (RunStyleIndex != 8) break;
                                Thread.Sleep(100);
                            }
                        } else {
                            // Other styles are sent once to each item at 2, with a delay of 500 ms
                            // minus its ping time; for example, a 40 ms ping gives 460 ms.
                            for (Int32 i = 0; i < CSyncData.List_BindingData_UserItem.Count; i++) {
                                if (CSyncData.List_BindingData_UserItem[i].ItemSyncStatus == 2) {
                                    CSyncData.List_BindingData_UserItem[i].ItemSyncStatus = 3;
                                    SyncHostInfo_Temp = CSyncData.List_SyncHostInfo.Find(x => x.ID.Equals(CSyncData.List_BindingData_UserItem[i].ItemID));
                                    if (SyncHostInfo_Temp != null) {
                                        SyncDelayTime = 500 - Convert.ToInt32(SyncHostInfo_Temp.RoundtripTime);

                                        TempSyncColorCode = String.Format(CBaseData.CultureInfoUS, "{0},0,{1},{2},{3},{4}"
                                                                                              , CSyncData.List_BindingData_UserItem[i].ItemStyleIndex, CSyncData.List_BindingData_UserItem[i].ItemColor[1]
                                                                                              , CSyncData.List_BindingData_UserItem[i].ItemColor[2], CSyncData.List_BindingData_UserItem[i].ItemColor[3], SyncDelayTime.ToString());
                                        CSyncSend.SendData(SyncHostInfo_Temp.HostIP, String.Format(CBaseData.CultureInfoUS, "0803%{0}%{1}%{2}%{3}%{4}%{5}", CSyncData.ID, CSyncData.RunningModeValue, CSyncData.VersionCode, CSyncData.GroupRoomName, CSyncData.MachineName, TempSyncColorCode));
                                    }
                                }
                            }
                        }
                        // After any branch the thread exits, so a new run needs ControlThread to
                        // start it again.
                        break;
                    }
                    // Checks confirmations every 100 ms until all are settled or the 1 second
                    // timeout clears them.
                    Thread.Sleep(100);
                }
            } catch (Exception Excep) {
                if (CSyncData.IsRunning) CLog.PrintLog(LogType.WARNING, ClassName, "T_CheckSync", "Exception : " + Excep.ToString());
            }
        }

        /// <summary>
        /// Counts SyncTriggerTime down in 50 ms sleeps, then sets SyncCommand to 0x0201 and zeroes
        /// the counter. For example, 120 ms takes three steps (120, 70, 20), about 150 ms. It does
        /// not check IsRunning; an interrupt from ControlThread ends it through the catch.
        /// </summary>
        private static void T_ExecuteSync() {
            try {
                while (SyncTriggerTime > 0) {
                    SyncTriggerTime -= 50;
                    Thread.Sleep(50);
                }
                CSyncData.SyncCommand = 0x0201;
                SyncTriggerTime = 0;
            } catch (Exception Excep) {
                if (CSyncData.IsRunning) CLog.PrintLog(LogType.WARNING, ClassName, "T_ExecuteSync", "Exception : " + Excep.ToString());
            }
        }

        /// <summary>
        /// Samples the default playback device every 100 ms into iMusicVolume and the left and
        /// right peaks, each scaled from 0..1 to 0..100; for example, a peak of 0.42 becomes 42.
        /// </summary>
        private static void T_AudioVolume() {
            try {
                Int32 StopCounts = 0;
                MMDevice AudioDev = null;
                MMDeviceEnumerator Enumerator = null;
                while (CSyncData.IsRunning) {
                    if (AudioDev == null) {
                        Enumerator = new MMDeviceEnumerator();
                        // With no active playback endpoint, it tries again on the next 100 ms
                        // pass.
                        if (Enumerator.EnumerateAudioEndPoints(DataFlow.Render, DeviceState.Active).Count > 0) AudioDev = Enumerator.GetDefaultAudioEndpoint(DataFlow.Render, Role.Multimedia);
                    } else {
                        // While the device is muted, the volume values keep their last reading.
                        if (AudioDev.AudioEndpointVolume.Mute == false) {
                            CSyncData.iMusicVolume = Convert.ToInt32(AudioDev.AudioMeterInformation.MasterPeakValue * 100);
                            CSyncData.iMusicVolumeL = Convert.ToInt32(AudioDev.AudioMeterInformation.PeakValues[0] * 100);
                            CSyncData.iMusicVolumeR = Convert.ToInt32(AudioDev.AudioMeterInformation.PeakValues[1] * 100);
                            if (CSyncData.iMusicVolume == 0) {
                                StopCounts++;
                            } else StopCounts = 0;
                            // More than 30 silent readings in a row, about 3.1 seconds, drops the
                            // device so the default endpoint is looked up again.
                            if (StopCounts > 30) {
                                StopCounts = 0;
                                AudioDev = null;
                            }
                        }
                    }
                    Thread.Sleep(100);
                }
            } catch (Exception Excep) {
                if (CSyncData.IsRunning) CLog.PrintLog(LogType.WARNING, ClassName, "AudioVolume", "Exception : " + Excep.ToString());
            }
        }

        /// <summary>
        /// Every 2 seconds, pings each non-Master host in parallel with a 200 ms timeout and stores
        /// the round-trip time, or 999 on failure. T_CheckSync subtracts this value from its
        /// delays.
        /// </summary>
        private static void T_Ping() {
            while (CSyncData.IsRunning) {
                try {
                    Parallel.ForEach(CSyncData.List_SyncHostInfo.FindAll(x => x.RunningStatus != EnumRunningMode.Master),
                        (Item) => {
                            try {
                                using (Ping pingSender = new Ping()) {
                                    // A bad HostIP makes Parse throw; that host's failure is
                                    // logged and the other hosts are still pinged.
                                    PingReply Reply = pingSender.Send(IPAddress.Parse(Item.HostIP), 200);
                                    if (Reply.Status == IPStatus.Success) Item.RoundtripTime = Reply.RoundtripTime;
                                    else Item.RoundtripTime = 999;
                                }
                            } catch (Exception Excep) {
                                CLog.PrintLog(LogType.WARNING, ClassName, "PingServer", "Exception : " + Excep.ToString(), 0);
                            }
                        });
                    Thread.Sleep(2000);
                } catch (Exception Excep) {
                    if (CSyncData.IsRunning) CLog.PrintLog(LogType.WARNING, ClassName, "PingServer", "Exception : " + Excep.ToString());
                }
            }
        }
        #endregion

        #region Event
        // Registry Event
        internal static void RegEvent_SyncWatcher_EventArrived(object sender, EventArrivedEventArgs e) {
            // Called for each watcher event; it reads SyncCommand and SyncMode from CSyncData
            // after NotifyChange.
            CSyncData.NotifyChange();
            //---------------------------------------------
            // Debug Function
            //---------------------------------------------
            if (CSyncData.SyncCommand == 0x00 && CSyncData.SyncMode == 18) {
                // Get Test Udp
                if (CSyncData.CurrentConnectHostInfo != null) {
                    // Command 0 with mode 18 sends a 0802 test message to the connected host, if
                    // there is one.
                    CSyncSend.SendData(CSyncData.CurrentConnectHostInfo.HostIP, String.Format(CBaseData.CultureInfoUS, "0802%{0}%{1}%{2}%{3}%{4}", CSyncData.ID, CSyncData.RunningModeValue, CSyncData.VersionCode, CSyncData.GroupRoomName, CSyncData.MachineName));
                }
            } else if (CSyncData.SyncCommand == 0x9001) {
                DebugMode = true;
                CSyncData.SyncCommand = 0;
                // 0x9001 enables debug mode and sets SyncMode to 0x12, which is 18, so the next
                // event with command 0 sends the test message.
                CSyncData.SyncMode = 0x12;
            } else if (CSyncData.SyncCommand == 0x9002) {
                DebugMode = false;
                CSyncData.SyncCommand = 0;
            }
            // In debug mode, 0x0101 is consumed and switches to mode 0x12. 0x0201, which
            // T_ExecuteSync raises, is cleared back to 0 when the next event arrives.
            if (DebugMode) {
                switch (CSyncData.SyncCommand) {
                    case 0x0101:
                        CSyncData.SyncCommand = 0;
                        CSyncData.SyncMode = 0x12;
                        break;
                    case 0x0201:
                        CSyncData.SyncCommand = 0;
                        break;
                }
            }
        }

        #endregion
    }
    #endregion
}
