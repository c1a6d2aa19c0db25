// Stands in for the host's small libraries: PowerLanguage (resolutions), ProductPathInfo (message
// boxes), BugSlayerClientNET (trading-activity log, command ids), talog_trading_packer (log records),
// SimplesNET (registry helpers) and ClrContext.
using System;
using System.Threading;
using System.Windows.Forms;
using HostStubs;

namespace PowerLanguage
{
    public enum EResolution
    {
        Tick = 1,
        Minute = 2,
        Hour = 3,
        Day = 4,
        Week = 5,
        Month = 6,
        Year = 7,
        Contract = 8,
        Second = 9,
        Quarter = 10,
        Point = 11,
        Change = 12,
        PointOriginal = 13
    }

    [Serializable]
    public struct Resolution : IEquatable<Resolution>
    {
        public uint Size { get; set; }
        public EResolution Type { get; set; }

        public bool Equals(Resolution other) => Size == other.Size && Type == other.Type;
        public override bool Equals(object obj) => obj is Resolution other && Equals(other);
        public override int GetHashCode() => (int)Size * 31 + (int)Type;
        public static bool operator ==(Resolution a, Resolution b) => a.Equals(b);
        public static bool operator !=(Resolution a, Resolution b) => !a.Equals(b);
        public override string ToString() => $"{Size} {Type}";
    }
}

namespace ProductPathInfo
{
    public static class ProductPathInfo
    {
        // An OK box answers OK; any other box answers HostDialogs.MessageBoxReply.
        public static DialogResult MessageBox(string text, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            HostLog.Write("MessageBox: " + text.TrimEnd());
            return buttons == MessageBoxButtons.OK ? DialogResult.OK : HostDialogs.MessageBoxReply;
        }
    }
}

namespace BugSlayerClientNET
{
    public static class BSClientNET
    {
        public static void WriteTALog(string category, object record) => HostLog.Write($"TALog {category}: {record}");

        public static void WriteTALogCommandGenerateCommand(int parentCmdId, int childCmdId) =>
            HostLog.Write($"TALog command {parentCmdId} -> {childCmdId}");
    }

    public static class IDSGeneratorNet
    {
        private static int s_last;

        public static int nextCmdID() => Interlocked.Increment(ref s_last);
    }
}

namespace talog_trading_packer
{
    public class StopATRTPortfolio
    {
        public StopATRTPortfolio(int cmdID)
        {
            CmdID = cmdID;
        }

        public int CmdID { get; }

        public override string ToString() => $"StopATRTPortfolio({CmdID})";
    }
}

namespace SimplesNET
{
    // Strings under HKEY_CURRENT_USER\Software\<key>.
    public static class RegHelpers
    {
        // True when a value is stored; otherwise value becomes the default, or stays as it is.
        public static bool ReadRegistryString(string key, string valueName, ref string value, object defaultOrNull)
        {
            using (var k = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\" + key))
            {
                if (k?.GetValue(valueName) is string stored)
                {
                    value = stored;
                    return true;
                }
            }
            if (defaultOrNull != null)
            {
                value = defaultOrNull.ToString();
            }
            return false;
        }

        public static void SaveRegistryString(string key, string valueName, string value)
        {
            using (var k = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\" + key))
            {
                k.SetValue(valueName, value);
            }
        }
    }
}

namespace ClrContext
{
    // The namespace is imported by a source file's using directive; nothing in it is used, so it holds
    // this one type.
    public static class ClrContextNamespace
    {
    }
}
