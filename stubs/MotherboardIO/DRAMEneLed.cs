// Stand-in for the DRAM LED controller access of the vendor's SMBus library. No module is found
// here, so every call reports failure.
namespace MysticLight_AllDevice.Device.DRAM.GSkill_TirdentZ
{
    public static class DRAMEneLed
    {
        public static int DRAM_Init() => 0;

        public static int DRAM_Release() => 0;

        public static int DRAM_SetColor(int mode, int r, int g, int b) => 0;

        public static int DRAM_SetColorOptSpeed(int mode, int r, int g, int b, int speed, int option) => 0;
    }
}
