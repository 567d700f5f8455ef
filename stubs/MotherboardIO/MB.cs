// Stand-in for the vendor's board access library (embedded-controller space, SMBus DRAM and the
// CPU's boost data). There is no board here: the EC space is memory that keeps what was set, and
// no DRAM module or CPU data is found.
using System.Collections.Generic;

public static class MB
{
    static readonly Dictionary<int, int> ec = new Dictionary<int, int>();

    /// <summary>The EC RAM mode last set.</summary>
    public static int ECRAM_Mode;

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
        ECRAM_Mode = mode;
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
