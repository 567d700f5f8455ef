// Stand-in for the vendor's board access library: MB (embedded-controller space, SMBus DRAM and
// the CPU's boost data), MB_Control (the board's sensors and extended LED headers) and PATRIOT
// (one memory maker's DRAM LEDs). There is no board here: the EC space is memory that keeps what
// was set, no DRAM module or CPU data is found, and nothing is lit.
using System.Collections.Generic;

public static class MB
{
    static readonly Dictionary<int, int> ec = new Dictionary<int, int>();

    public static int SetECSpace(int bank, int address, int value)
    {
        lock (ec) ec[bank << 16 | address] = value;
        return 1;
    }

    public static int GetECSpace(int bank, int address, out int value)
    {
        lock (ec) ec.TryGetValue(bank << 16 | address, out value);
        return 1;
    }

    public static int SetECRAM_Mode(int mode)
    {
        return 1;
    }

    /// <summary>No module answers at any SMBus address.</summary>
    public static int GetDRAMInfo(int address, out string vendor, out string name)
    {
        vendor = "";
        name = "";
        return 0;
    }

    public static int SetCorsairDRAMLED(int enable) => 0;

    public static int ControlCorsairDRAMLED(int mode, int speed, int colors, int r, int g, int b, int direction, int brightness) => 0;

    public static int ControlCorsairProDRAMLED(int mode, int colors, int speed, int r, int g, int b, int brightness, int direction) => 0;

    public static int GetCPU_MaxRatio(ref int ratio) => 0;

    public static int GetCPU_GameBoostSec(ref int seconds) => 0;
}

/// <summary>
/// Stand-in for the vendor's board control object (the board's sensors and its extended LED
/// headers): no board answers here, so the temperature stays 0 and nothing is lit.
/// </summary>
public class MB_Control
{
    public class Board_Info
    {
        public int Temperature;
    }

    public Board_Info MotherBoard_Info = new Board_Info();

    public int GetTemperature() => MotherBoard_Info.Temperature;

    public bool SetExtendSequence(int Sequence) => false;

    public bool LEDMonoControlV2(int Address, int Value, int Mode) => false;

    public bool SetMysticLEDColorV2(int Address_R, int Address_G, int Address_B, int R, int G, int B) => false;
}

/// <summary>
/// Stand-in for the DRAM LED access of one memory maker: no module is found, so nothing is lit.
/// </summary>
public static class PATRIOT
{
    public static bool SetStyle(int Style, byte R, byte G, byte B, bool Save) => false;
}
