// Stand-in for the plug-in contract of the vendor's host SDK (CS_CommonAPI): the interface that a
// plug-in implements and the host's data and callback types that it is handed.
using System;

namespace CS_CommonAPI
{
    /// <summary>The host's callback: a target component's name and a command, answered with bytes.</summary>
    public delegate byte[] CommandHandler(string ComponentName, byte[] Data);

    public enum USBEventType { Plug_In, Plug_Out }

    public enum PowerEventType { Plug_In, Plug_Out }

    public struct Struct_VGA_Information
    {
        public string HardwareID;
    }

    /// <summary>What the host knows of the machine; all registry paths are built under Path_Reg_Root.</summary>
    public struct Struct_PlatformInfo
    {
        public int UI_Platform;
        public int Platform_Type;
        public int OS_LCID;
        public bool IsPrestige;
        public string Platform_Manufacturer;
        public string MKT;
        public string Model;
        public string PCB_Ver;
        public string Path_Reg_Root;
        public string Path_DC_Data;
        public Struct_VGA_Information[] VGA_Information;
    }

    public interface IPlugin_SDK
    {
        void ComponentID(int ID);
        String ComponentName();
        String[] DisplayName();
        int MainEntry();
        void Release();
        void Transfer_StructData(Struct_PlatformInfo PlatformInfo);
        byte[] Transfer_Command(byte[] SourceData);
        void Transfer_ToAPI(CommandHandler FeedBackHandler);
        void USB_Event_Arrived(USBEventType EventType, String DeviceID);
        void Power_Event_Arrived(PowerEventType EventType);
        void ProcessChange_Event_Arrived(String Type, String Process_Name, int Process_ID);
        void SetupNBService(bool IsInstall);
    }
}
