// Stand-in for the graphics-card vendors' illumination wrappers (NVIDIA's and AMD's). There is no
// graphics card here: none is found, and every call reports failure.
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

    public static bool NDA_SetIlluminationParm(int adapter, int zone, int brightness) => false;

    public static bool NDA_SetIlluminationParmColor_RGB(int adapter, int zone, int effect, int r, int g, int b, int brightness, int speed, int direction, int r2, int g2, int b2) => false;
}

public struct ADL_GraphicsInfo
{
    public int GPU_Temperature_Current;
}

public static class Class_ADL
{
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

    public static bool ADL_SetIlluminationParm(int adapter, int zone, int effect, int r, int g, int b, int brightness, int speed, int direction) => false;

    public static bool ADL_SetIlluminationParm_RGB(int adapter, int zone, int effect, int r, int g, int b, int brightness, int speed, int direction, int r2, int g2, int b2) => false;
}
