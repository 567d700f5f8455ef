/*
 * Holds a single auth_token string as its only property.
 */
namespace API_Nanoleaf
{
    public class NanoleafUser  //用户（如果自己完整不调用则需要认证）
    {
        public string auth_token { get; set; }
    }
}
