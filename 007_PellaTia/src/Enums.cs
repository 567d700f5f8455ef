/*
 * Declares the shared enumerations for device actions, running modes, worker thread kinds, log
 * levels, power and shutdown events, power status and Wi-Fi stability.
 */
namespace PellaTia
{
    #region [ 장비 열거형 ]
    /// <summary>
    /// Backed by uint, with NULL = 0 as the no-action value and Base, Mount and UnMount taking 1 to
    /// 3.
    /// </summary>
    public enum EnumDeviceAction : uint
    {
        NULL = 0,
        Base = 1,
        Mount = 2,
        UnMount = 3
    }
    #endregion

    /// <summary>
    /// Numbering starts at 1, so 0 matches no member; the rest count up, e.g. Native = 2, Master =
    /// 4, Connected = 9.
    /// </summary>
    public enum EnumRunningMode
    {
        Sleep = 1,
        Native,
        WaitMaster,
        Master,
        Invitation,
        WaitInvitation,
        Slave,
        WaitSlave,
        Connected,
    }
    /// <summary>
    /// Counts from 1, so TSTimer = 1 through TSPing = 5.
    /// </summary>
    public enum EnumThreaType
    {
        TSTimer = 1,
        TSCheckSync,
        TSExcuteSync,
        TSAudioVolume,
        TSPing,
    }

    /// <summary>
    /// 로그 타입
    /// </summary>
    public enum LogType : ushort
    {
        /// <summary>
        /// Stored as ushort; the levels run from 1 to 6, with no member for zero.
        /// </summary>
        LOG = 0x1,
        PASS = 0x2,
        WARNING = 0x3,
        ERROR = 0x4,
        CRASH = 0x5,
        PRINT = 0x6,
    }

    /// <summary>
    ///  sleep resume 이벤트
    /// </summary>
    public enum PowerEvent : int
    {
        Unknow = 0,
        EnteringSuspend = 4,
        ResumeFromSuspend = 7,
        PowerStatusChange = 10, //0xA
        OEMEvent = 11, //0xB
        ResumeAutomatic = 18, //0x12

    }
   
    /// <summary>
    /// shut 이벤트
    /// </summary>
    public enum ShutdownEvent : int
    {
        /// <summary>
        /// Unknow uses a value outside 0 and 1, so it never coincides with LogOff or
        /// ShutdownOrReboot.
        /// </summary>
        Unknow = 39321,
        LogOff = 0,
        ShutdownOrReboot = 1,
    }
    public enum EnumPowerStatus
    {
        ENTERSUSPEND = 1,
        RESUMESUSPEND,
    }

    /// <summary>
    /// WIFI 신호 상태
    /// </summary>
    public enum EnumConnectionStability
    {
        Stable = 1, 
        UnStable = 2,
    }

   
}
