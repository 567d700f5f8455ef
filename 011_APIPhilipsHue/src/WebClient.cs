namespace API_PhilipsHue
{
    /// <summary>
    /// The HTTP and JSON helpers of the lamp libraries, the same as the Nanoleaf library's.
    /// </summary>
    public class WebClient : API_Nanoleaf.WebClient
    {
    }
}
