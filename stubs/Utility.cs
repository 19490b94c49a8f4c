// Stand-in for the configuration tool's utility library: only the members the plug-in calls.
namespace Utility
{
    using System;
    using System.Globalization;
    using System.Linq;

    public static class FeatureSet
    {
        public static class Fcc
        {
            public const string FeatureId = "Fcc";
            public const string ShortName = "FCC";
            public const string ConfigureScript = "FccConfigureScript";
            public const string Enabled = "Enabled";
            public const string TestId = "TestId";
            public const string ZigBeeChannel = "ZigBeeChannel";
            public const string TxPower = "TxPower";
            public const string LightLevel = "LightLevel";
            public const string Crc = "Crc";
        }
    }

    public static class Address
    {
        public static class Fcc
        {
            public const byte FccTest = 0x00;
            public const byte CrcEnabled = 0x01;
            public const byte ZigbeeChannel = 0x02;
            public const byte TxPower = 0x03;
            public const byte LightningLevel = 0x04;
            public const byte CrcChecksum = 0x05;
        }

        public static class FccMemoryBank
        {
            public const ushort FccMemoryBankA = 0x0A;
        }
    }

    public static class Calculation
    {
        /// <summary>The 8-bit sum of the bytes.</summary>
        public static byte CalculateCheckSum(byte[] data)
        {
            return (byte)data.Sum(value => value);
        }
    }

    public static class Invariant
    {
        /// <summary>Joins the values, each written in the invariant culture.</summary>
        public static string MakeString(params object[] values)
        {
            return string.Concat(values.Select(value => Convert.ToString(value, CultureInfo.InvariantCulture)));
        }
    }

    public static class ExceptionMessage
    {
        public const string FccTestIdValue = "FCC test id ";
        public const string ZigBeeChannelValue = "ZigBee channel ";
        public const string LightLevelValue = "Light level ";
        public const string ToleranceString = " is not allowed";
        public const string AllowedFccTestIds = "test ids ";
        public const string ParameterToSetToTooLarge = "The value {0} of {1} does not fit in a byte.";
        public const string ParameterToSetTooLargeException = "value";
    }

    /// <summary>The rights of the user at the tool.</summary>
    public class PrivilegesData
    {
        public bool AllowEnabledRead { get; set; }

        public bool AllowEnabledWrite { get; set; }

        public bool AllowConfigurationRead { get; set; }

        public bool AllowConfigurationWrite { get; set; }
    }
}

namespace Utility.Types
{
    public enum ReadWriteStatus
    {
        /// <summary>A read from the device.</summary>
        Create,

        /// <summary>A write to the device.</summary>
        Replace,
    }
}
