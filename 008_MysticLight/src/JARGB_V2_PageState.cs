namespace Mystic_Light
{
    public enum JARGB_V2_PageState
    {
        NonScan = 0x00,      // 0x00 尚未掃描狀態
        Gen1 = 0x01,             // 0x01 分區模式
        Gen2Basic = 0x02,         // 0x02 手動調整模式
        /// <summary>
        /// Gen2Advance (3) and Last (4) have no counterpart in JARGB_V2_CurrentMode, which stops at
        /// 2.
        /// </summary>
        Gen2Advance = 0x03,               // 0x03 進階模式
        Last = 0x04,                     // 0x04 獨特模式設定區
    }
}
