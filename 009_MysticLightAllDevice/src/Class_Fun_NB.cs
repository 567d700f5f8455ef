/*
 * Decides whether the machine is a notebook platform by reading the raw SMBIOS table through WMI.
 * It walks the structures to the first type 3 (System Enclosure) and returns true only when its
 * byte at offset 5 equals 0x0A. Any WMI failure is swallowed and leaves the result false.
 */
using System.Management;

namespace MysticLight_AllDevice {
    class Class_Fun_NB {
        public static bool Check_NB_Platform() {
            bool NB_Platform = false;
            System.Byte[] smBiosData = null;
            try {
                using (ManagementObjectSearcher mos = new ManagementObjectSearcher(@"root\WMI", "SELECT SMBiosData FROM MSSmBios_RawSMBiosTables")) {

                    foreach (ManagementObject mo in mos.Get()) {
                        foreach (System.Management.PropertyData property in mo.Properties) {
                            switch (property.Name) {
                                case "SMBiosData":
                                    smBiosData = (byte[])property.Value;
                                    break;
                            }
                        }
                    }
                }
            } catch {
            }

            if (smBiosData != null) {
                // i is the last index, so reading num + 1 stays inside the array while num < i.
                int i = smBiosData.Length - 1; int j = 0; int num = 0; int length = 0;
                while (num < i) {
                    j = num;
                    byte tag = smBiosData[num];
                    // Each structure starts with a type byte and a formatted-length byte. Adding
                    // the length skips the formatted part to reach the strings that follow it.
                    length = smBiosData[num + 1];
                    num = num + length;
                    if (tag == 3) {
                        if (smBiosData[j + 5] == 0xA) {
                            NB_Platform = true;
                        }
                        // The walk stops at the first type 3 structure whether or not it matched.
                        break;
                    }
                    // The string set ends with two zero bytes, and stepping past them lands on the
                    // next header. For example, length 0x18 at offset 0 moves num to 24, and the
                    // scan then runs on to the double zero.
                    while (num < i) {
                        if (smBiosData[num] == 0x0 && smBiosData[num + 1] == 0x0) {
                            num += 2;
                            break;
                        } else {
                            num += 1;
                        }
                    }
                }
            }

            return NB_Platform;
        }
    }
}
