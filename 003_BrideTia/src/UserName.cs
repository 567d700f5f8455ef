/*
 * Binds the user_token field of the server's user create and user lookup replies.
 */
namespace BrideTia
{
    public class UserName
    {
        public string user_token { get; set; }
    }
}
