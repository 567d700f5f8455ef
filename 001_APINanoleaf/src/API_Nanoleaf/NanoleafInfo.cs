/*
 * Describes one controller: its id, model, host name, instance, firmware support flag and version,
 * IPv4 and IPv6 addresses, port, user token and light count, plus an external address, port and
 * API version. Ports are kept as strings. The drawing fields x_offset, y_offset and degrees start
 * at zero, and save starts at false.
 */
using System;

namespace API_Nanoleaf
{
    public class NanoleafInfo  //设施的信息，由于含有设施的IP信息，独立出这个类
    {
        public Boolean available { get; set; }
        public Boolean connection { get; set; }
        public string id { get; set; }
        public string model { get; set; }
        public string host_name { get; set; }
        public string instance { get; set; }
        public bool fw_support { get; set; }   // fw_support 控制是否需要认证 true 表示是需要认证才可以读取配置信息，应在得到配置信息后再进行此项判断
        public string fw_version { get; set; }
        public string ipaddress_v4 { get; set; }
        public string ipaddress_v6 { get; set; }
        public string port { get; set; }
        public string user_token { get; set; }
        public int num_lights { get; set; }
        public string ext_ipaddress_v4 { get; set; }
        public string ext_port { get; set; }
        public string ext_api_version { get; set; }
        public Int32 x_offset { get; set; } = 0;  //画图用途,画图时直接连接jsonDevice_List，方便修改画图位置
        public Int32 y_offset { get; set; } = 0;
        public double degrees { get; set; } = 0;
        public bool save { get; set; } = false;
    }
}
