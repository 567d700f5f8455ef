// Stand-in for the vendor's HID wrapper (a native DLL that opens USB HID devices by vendor and
// product id and exchanges feature, output and input reports). There are no devices here: the
// devices that count as attached come from a setting, the HID_DEVICES environment variable
// ("VID:PID,VID:PID", hexadecimal; a pair given twice is two devices) or the Attach call. A feature
// report that is set is what a later get of the same report id returns, unless the device has answers
// queued (a test's, or the GK70/GK80 keyboard's replies to its profile and firmware version queries);
// every feature and output report is kept so that a caller can read back the bytes; an input read
// returns the last output report.
// Calls on an absent or closed device fail (IntPtr.Zero, 0).
using System;
using System.Collections.Generic;
using System.Linq;

namespace MsiHid
{
    public static class HID_Basic
    {
        /// <summary>One attached device and what it was sent.</summary>
        public class Device
        {
            public ushort VID, PID;
            internal readonly Dictionary<byte, byte[]> Features = new Dictionary<byte, byte[]>();
            /// <summary>Every feature report set, oldest first.</summary>
            public readonly List<byte[]> FeatureLog = new List<byte[]>();
            public readonly List<byte[]> Outputs = new List<byte[]>();
            /// <summary>Replies that the device gives to the next feature gets, before it echoes.</summary>
            internal readonly Queue<byte[]> Answers = new Queue<byte[]>();
            internal bool Open;
        }

        static readonly List<Device> devices = (Environment.GetEnvironmentVariable("HID_DEVICES") ?? "")
            .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
            .Select(d => d.Split(':')).Select(d => new Device { VID = Convert.ToUInt16(d[0], 16), PID = Convert.ToUInt16(d[1], 16) }).ToList();
        static readonly Dictionary<IntPtr, Device> handles = new Dictionary<IntPtr, Device>();
        static int nextHandle = 0x100;

        /// <summary>Attaches a device; it answers until it is detached.</summary>
        public static Device Attach(ushort vid, ushort pid)
        {
            lock (devices)
            {
                var device = new Device { VID = vid, PID = pid };
                devices.Add(device);
                return device;
            }
        }

        public static void DetachAll()
        {
            lock (devices)
            {
                devices.Clear();
                handles.Clear();
            }
        }

        public static Device[] AllAttached
        {
            get { lock (devices) return devices.ToArray(); }
        }

        /// <summary>The attached devices of that vendor and product, in attaching order.</summary>
        private static Device[] Attached(int vid, int pid)
        {
            lock (devices) return devices.Where(d => d.VID == vid && d.PID == pid).ToArray();
        }

        static Device Find(IntPtr handle)
        {
            lock (devices) return handles.TryGetValue(handle, out Device d) && d.Open && devices.Contains(d) ? d : null;
        }

        public static int IsDeviceConnect(int vid, int pid, int mi, int col) => Attached(vid, pid).Length > 0 ? 1 : 0;

        public static int IsDeviceConnect_Number(int vid, int pid, int mi, int col) => Attached(vid, pid).Length;

        /// <summary>Opens the index-th (from 1) attached device of that vendor and product.</summary>
        public static IntPtr openMyDevice(int vid, int pid, int mi, int col, int index)
        {
            Device[] found = Attached(vid, pid);
            if (index < 1 || index > found.Length)
                return IntPtr.Zero;
            lock (devices)
            {
                IntPtr handle = new IntPtr(nextHandle++);
                found[index - 1].Open = true;
                handles[handle] = found[index - 1];
                return handle;
            }
        }

        public static IntPtr openMyDevice_Read(int vid, int pid, int mi, int col, int index) => openMyDevice(vid, pid, mi, col, index);

        public static IntPtr openMyDevice_Overlapped(int vid, int pid, int mi, int col, int index) => openMyDevice(vid, pid, mi, col, index);

        public static int CloseDevice(IntPtr handle)
        {
            Device device = Find(handle);
            if (device == null)
                return 0;
            lock (devices) handles.Remove(handle);
            return 1;
        }

        public static int SetFeature(IntPtr handle, byte[] data, ulong length)
        {
            Device device = Find(handle);
            if (device == null || data == null || data.Length == 0)
                return 0;
            lock (device)
            {
                device.Features[data[0]] = data.Take((int)Math.Min(length, (ulong)data.Length)).ToArray();
                device.FeatureLog.Add(device.Features[data[0]]);
                AnswerKeyboardQuery(device, device.Features[data[0]]);
            }
            return 1;
        }

        /// <summary>The firmware that the stand-in keyboard reports: board S2405, version 30.</summary>
        private const string KeyboardVersion = "S2405V30S2405V30S";

        /// <summary>
        /// The keyboard (vendor 0D62) answers its profile query (EA 03 78 0A) with status 0 and
        /// profile 0, and its version query (EA 02 B0) with the version text from byte 4 of a reply
        /// marked ED and its length, in 9-byte reports.
        /// </summary>
        static void AnswerKeyboardQuery(Device device, byte[] report)
        {
            if (device.VID != 0x0D62 || report.Length < 5 || report[1] != 0xEA)
                return;
            if (report[2] == 0x03 && report[3] == 0x78 && report[4] == 0x0A)
                device.Answers.Enqueue(new byte[9]);
            if (report[2] == 0x02 && report[3] == 0xB0)
            {
                byte[] version = new byte[27];
                version[0] = 0xED;
                version[1] = (byte)(KeyboardVersion.Length + 4);
                System.Text.Encoding.ASCII.GetBytes(KeyboardVersion).CopyTo(version, 4);
                for (int i = 0; i < version.Length; i += 9)
                    device.Answers.Enqueue(version.Skip(i).Take(9).ToArray());
            }
        }

        /// <summary>Fills the buffer with the device's next answer, else the last feature report set under its report id (byte 0).</summary>
        public static int GetFeature(IntPtr handle, byte[] data, ulong length)
        {
            Device device = Find(handle);
            if (device == null || data == null || data.Length == 0)
                return 0;
            lock (device)
            {
                byte[] report = device.Answers.Count > 0 ? device.Answers.Dequeue() : device.Features.TryGetValue(data[0], out byte[] set) ? set : null;
                if (report == null)
                    return 0;
                Array.Copy(report, data, Math.Min(report.Length, (int)Math.Min(length, (ulong)data.Length)));
            }
            return 1;
        }

        public static int WriteDeviceOutput(IntPtr handle, byte[] data, ulong length)
        {
            Device device = Find(handle);
            if (device == null || data == null)
                return 0;
            lock (device) device.Outputs.Add(data.Take((int)Math.Min(length, (ulong)data.Length)).ToArray());
            return 1;
        }

        public static int WriteDeviceOutput_Overlapped(IntPtr handle, byte[] data, ulong length) => WriteDeviceOutput(handle, data, length);

        public static int SetOutputReport(IntPtr handle, byte[] data, ushort length) => WriteDeviceOutput(handle, data, length);

        /// <summary>Fills the buffer with the last output report, as a device that echoes its commands.</summary>
        public static int ReadDeviceInput(IntPtr handle, byte[] data, ulong length)
        {
            Device device = Find(handle);
            if (device == null || data == null)
                return 0;
            lock (device)
            {
                byte[] last = device.Outputs.LastOrDefault();
                if (last == null)
                    return 0;
                Array.Copy(last, data, Math.Min(last.Length, (int)Math.Min(length, (ulong)data.Length)));
            }
            return 1;
        }

        public static int ReadDeviceInput_Overlapped(IntPtr handle, byte[] data, ulong length) => ReadDeviceInput(handle, data, length);

        public static int GetAttributes(IntPtr handle, ref ushort vid, ref ushort pid, ref ushort version)
        {
            Device device = Find(handle);
            if (device == null)
                return 0;
            vid = device.VID;
            pid = device.PID;
            version = 1;
            return 1;
        }

        /// <summary>A serial number made of the vendor and product ids, as UTF-16 text.</summary>
        public static int GetSerialNumberString(IntPtr handle, byte[] buffer, ulong length)
        {
            Device device = Find(handle);
            if (device == null)
                return 0;
            byte[] serial = System.Text.Encoding.Unicode.GetBytes(device.VID.ToString("X4") + device.PID.ToString("X4"));
            Array.Copy(serial, buffer, Math.Min(serial.Length, (int)Math.Min(length, (ulong)buffer.Length)));
            return 1;
        }
    }
}
