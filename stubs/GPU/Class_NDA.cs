// Stand-in for the graphics-card vendors' illumination wrappers (NVIDIA's and AMD's). There is no
// graphics card here: none is found, and every call reports failure; the illumination calls are
// kept, as their name and arguments, so that a caller can read back what it sent.
using System.Collections.Generic;

public struct NDA_GraphicsInfo
{
    public string Card_FullName;
    public string Card_PNP;
    public string Card_pDeviceId;
    public string Card_pSubSystemId;
    public string DisplayName;
    public int GPU_Temperature_Current;
}

public static class Class_NDA
{
    /// <summary>Every illumination call, oldest first: "name adapter,mode,...".</summary>
    public static readonly List<string> Illumination = new List<string>();

    internal static bool Record(List<string> calls, string name, params int[] args)
    {
        lock (calls)
            calls.Add(name + " " + string.Join(",", args));
        return false;
    }

    public static bool NDA_Initialize() => false;

    public static bool NDA_GetGPUCounts(out long count)
    {
        count = 0;
        return false;
    }

    public static bool NDA_GetGraphicsInfo(int adapter, out NDA_GraphicsInfo info)
    {
        info = new NDA_GraphicsInfo();
        return false;
    }

    public static bool NDA_GetFanRPM(int adapter, int fan, out int rpm)
    {
        rpm = 0;
        return false;
    }

    public static bool NDA_SetIlluminationParm(int adapter, int zone, int brightness) =>
        Record(Illumination, "NDA_SetIlluminationParm", adapter, zone, brightness);

    public static bool NDA_SetIlluminationParmColor_RGB(int adapter, int mode, int zone, int r, int g, int b, int brightness, int speed, int direction, int r2, int g2, int b2) =>
        Record(Illumination, "NDA_SetIlluminationParmColor_RGB", adapter, mode, zone, r, g, b, brightness, speed, direction, r2, g2, b2);
}

public struct ADL_GraphicsInfo
{
    public int GPU_Temperature_Current;
}

public static class Class_ADL
{
    /// <summary>Every illumination call, oldest first: "name adapter,mode,...".</summary>
    public static readonly List<string> Illumination = new List<string>();

    public static bool ADL_Initialize() => false;

    public static bool ADL_GetGPUCounts(out int count)
    {
        count = 0;
        return false;
    }

    public static bool ADL_GetGraphicsInfo(int adapter, out ADL_GraphicsInfo info)
    {
        info = new ADL_GraphicsInfo();
        return false;
    }

    public static bool ADL_GetFanSpeed(int adapter, out int speed)
    {
        speed = 0;
        return false;
    }

    public static bool ADL_SetIlluminationParm(int adapter, int mode, int zone, int r, int g, int b, int brightness, int speed, int direction) =>
        Class_NDA.Record(Illumination, "ADL_SetIlluminationParm", adapter, mode, zone, r, g, b, brightness, speed, direction);

    public static bool ADL_SetIlluminationParm_RGB(int adapter, int mode, int zone, int r, int g, int b, int brightness, int speed, int direction, int r2, int g2, int b2) =>
        Class_NDA.Record(Illumination, "ADL_SetIlluminationParm_RGB", adapter, mode, zone, r, g, b, brightness, speed, direction, r2, g2, b2);
}
