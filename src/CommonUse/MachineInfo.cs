/*
 * Builds two identifier strings from hardware and system values, each by trying sources in a fixed
 * order and keeping the first non-empty result. Every reader returns an empty string instead of
 * throwing, which is what lets the fallback chains go on, and every value passes through Clean, so
 * whitespace and control characters never reach the result. Either part of the second string can
 * be empty, and if no source is readable a whole string can be empty.
 */
using System;
using System.IO;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Text;

namespace pledit.CommonUse
{
    /// <summary>
    /// 本机的机器特征值，注册检查用它与 order.shl 中记录的值比较。
    /// Windows 上经 WMI 读取硬盘序列号、CPU 标识与主板序列号；WMI 不可用（如 Linux 上的 Mono）时，
    /// 改读本机其他固定的值：/dev/disk/by-id 中的硬盘标识、/proc/cpuinfo、DMI、machine-id、网卡物理地址。
    /// 任何一项读不到都不抛异常，只换下一项。
    /// </summary>
    public class MachineInfo
    {
        /// <summary>
        /// 第一部分：硬盘序列号。
        /// </summary>
        public string GetPart1Str()
        {
            // The Linux disk id, machine id and network address are each tried only when every
            // earlier source gave an empty string.
            string s = GetWmiValue("Win32_DiskDrive", "SerialNumber");
            if (s == "")
            {
                s = GetLinuxDiskId();
            }
            if (s == "")
            {
                s = GetMachineId();
            }
            if (s == "")
            {
                s = GetMacAddress();
            }
            return s;
        }

        /// <summary>
        /// 第二部分：CPU 标识加主板序列号。
        /// </summary>
        public string GetPart2Str()
        {
            // The CPU part has only two sources; if both fail it adds nothing and the result is
            // just the board part.
            string sCpu = GetWmiValue("Win32_Processor", "ProcessorId");
            if (sCpu == "")
            {
                sCpu = GetLinuxCpuId();
            }
            string sBoard = GetWmiValue("Win32_BaseBoard", "SerialNumber");
            if (sBoard == "")
            {
                sBoard = ReadFirstLine("/sys/class/dmi/id/board_serial");
            }
            if (sBoard == "")
            {
                sBoard = ReadFirstLine("/sys/class/dmi/id/product_uuid");
            }
            if (sBoard == "")
            {
                sBoard = GetMachineId();
            }
            if (sBoard == "")
            {
                sBoard = GetMacAddress();
            }
            // Joined without a separator, e.g. CPU "ABC" and board "X1" give "ABCX1", so the
            // boundary between the parts cannot be recovered from the result.
            return sCpu + sBoard;
        }

        /// <summary>
        /// 字符的编码（取首字符），同 VB 的 Asc。
        /// </summary>
        public static int Asc(string sChar)
        {
            // Null and empty input are rejected because there is no first character to read.
            if (string.IsNullOrEmpty(sChar))
            {
                throw new ArgumentException("Asc needs at least one character.", "sChar");
            }
            // Gives the UTF-16 code unit, e.g. "A" gives 65; a character outside the Basic
            // Multilingual Plane yields only its high surrogate.
            return (int)sChar[0];
        }

        /// <summary>
        /// 编码对应的字符，同 VB 的 Chr。
        /// </summary>
        public static string Chr(int nCode)
        {
            // The cast keeps only the low 16 bits, so 65 gives "A" and 65601 (0x10041) also gives
            // "A".
            return ((char)nCode).ToString();
        }

        /// <summary>
        /// 第一个非空的 WMI 属性值；非 Windows 或 WMI 出错时为 ""。
        /// </summary>
        private static string GetWmiValue(string sClass, string sProperty)
        {
            // Checked before any WMI call, so on other platforms the method that uses
            // System.Management is never called.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                return "";
            }
            try
            {
                return QueryWmi(sClass, sProperty);
            }
            catch (Exception)
            {
                // System.Management 不可用或查询失败，由调用者改用其他值。
                return "";
            }
        }

        // 单独成方法：System.Management 载入失败时，异常在调用处抛出，可被上面捕获。
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string QueryWmi(string sClass, string sProperty)
        {
            using (ManagementObjectSearcher searcher =
                new ManagementObjectSearcher("SELECT " + sProperty + " FROM " + sClass))
            {
                // Returns the first instance whose cleaned value is non-empty, so with several
                // disks the first reported disk that has a serial wins.
                foreach (ManagementBaseObject mo in searcher.Get())
                {
                    // Convert.ToString turns a null property into an empty string, so such
                    // instances are skipped.
                    string s = Clean(Convert.ToString(mo[sProperty]));
                    if (s != "")
                    {
                        return s;
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Linux：/dev/disk/by-id 中第一块整盘的标识（型号加序列号，按名称排序取第一个）。
        /// </summary>
        private static string GetLinuxDiskId()
        {
            try
            {
                const string sDir = "/dev/disk/by-id";
                if (!Directory.Exists(sDir))
                {
                    return "";
                }
                string[] prefixes = { "ata-", "nvme-", "scsi-", "usb-", "mmc-", "virtio-" };
                // Partition links and the nvme-eui./nvme-nvme. aliases are dropped, leaving names
                // built from model and serial; ordinal sorting makes the pick independent of
                // directory order, e.g. "ata-X_1" comes before "nvme-Y_2".
                string sName = Directory.GetFileSystemEntries(sDir)
                    .Select(p => Path.GetFileName(p))
                    .Where(n => !n.Contains("-part") && !n.StartsWith("nvme-eui.") && !n.StartsWith("nvme-nvme.")
                                && prefixes.Any(pre => n.StartsWith(pre)))
                    .OrderBy(n => n, StringComparer.Ordinal)
                    .FirstOrDefault();
                // FirstOrDefault gives null when no entry matches, and Clean turns that into an
                // empty string.
                return Clean(sName);
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Linux：/proc/cpuinfo 中首个处理器的标识项（厂商、族、型号、步进，ARM 上为序列号或实现者、部件号）。
        /// </summary>
        private static string GetLinuxCpuId()
        {
            // Keys are searched in this order and their values are appended without separators;
            // keys that a platform does not report add nothing.
            string[] keys = { "vendor_id", "cpu family", "model", "stepping", "CPU implementer", "CPU variant",
                              "CPU part", "CPU revision", "Serial" };
            try
            {
                if (!File.Exists("/proc/cpuinfo"))
                {
                    return "";
                }
                string[] lines = File.ReadAllLines("/proc/cpuinfo");
                StringBuilder sb = new StringBuilder();
                foreach (string key in keys)
                {
                    // Only the first matching line per key is used, which is the first processor's
                    // entry on a multi-core machine.
                    foreach (string line in lines)
                    {
                        int nColon = line.IndexOf(':');
                        // nColon > 0 skips lines with no colon or a leading colon; the trimmed key
                        // must match exactly, so "model" does not match the "model name" line.
                        if (nColon > 0 && line.Substring(0, nColon).Trim() == key)
                        {
                            sb.Append(line.Substring(nColon + 1));
                            break;
                        }
                    }
                }
                return Clean(sb.ToString());
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// systemd / D-Bus 的机器标识。
        /// </summary>
        private static string GetMachineId()
        {
            // The D-Bus copy is read only when the first file is missing, unreadable or empty.
            string s = ReadFirstLine("/etc/machine-id");
            if (s == "")
            {
                s = ReadFirstLine("/var/lib/dbus/machine-id");
            }
            return s;
        }

        /// <summary>
        /// 第一块非回环网卡的物理地址（按网卡标识排序）。
        /// </summary>
        private static string GetMacAddress()
        {
            try
            {
                // Sorting by Id makes the choice independent of enumeration order; addresses that
                // are empty or all zeros, such as "000000000000", are skipped.
                string sMac = NetworkInterface.GetAllNetworkInterfaces()
                    .Where(ni => ni.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    .OrderBy(ni => ni.Id, StringComparer.Ordinal)
                    .Select(ni => Convert.ToString(ni.GetPhysicalAddress()))
                    .FirstOrDefault(s => !string.IsNullOrEmpty(s) && s.Trim('0') != "");
                return Clean(sMac);
            }
            catch (Exception)
            {
                return "";
            }
        }

        private static string ReadFirstLine(string sPath)
        {
            try
            {
                if (!File.Exists(sPath))
                {
                    return "";
                }
                using (StreamReader reader = new StreamReader(sPath))
                {
                    // ReadLine returns null for an empty file, and Clean maps that to an empty
                    // string.
                    return Clean(reader.ReadLine());
                }
            }
            catch (Exception)
            {
                // 如 DMI 序列号只许 root 读。
                return "";
            }
        }

        /// <summary>
        /// 去掉空白与控制字符。
        /// </summary>
        private static string Clean(string s)
        {
            // Mapping null to "" lets every caller compare results with "" without a null check.
            if (s == null)
            {
                return "";
            }
            StringBuilder sb = new StringBuilder();
            foreach (char c in s)
            {
                // Drops all whitespace, inner spaces included, e.g. " WD  123" followed by a
                // newline becomes "WD123".
                if (!char.IsWhiteSpace(c) && !char.IsControl(c))
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }
    }
}
