/*
 * Binds the version reply after GetSDKVersion renames its key to sdk_version.
 */
namespace BrideTia
{
    public class sdkversion
    {
        public string sdk_version { get; set; }
    }
}
