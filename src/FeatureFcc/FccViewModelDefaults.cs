/*
 * Supplies lookup tables that map Fcc test ids and ZigBee channel numbers to display strings.
 */
using System.Collections.Generic;

namespace FeatureFcc
{
    public static class FccViewModelDefaults
    {
        public static Dictionary<int, string> FccTestIds
        {
            get
            {
                // Each read builds a new dictionary, so changes made by a caller do not carry over
                // to later reads. The keys are 0, 3, 4 and 5.
                return new Dictionary<int, string>
                {
                    {0, Strings.TestNameZero},
                    {3, Strings.TestNameThree},
                    {4, Strings.TestNameFour},
                    {5, Strings.TestNameFive}
                };
            }
        }
        public static Dictionary<int, string> FccZigbeeChannels
        {
            get
            {
                var zigbeeChannels = new Dictionary<int, string>();
                // Gives two entries, 6 and 7, the same span as the ZigBeeChannel Min and Max. Each
                // number is formatted into the ZigBeeChannelFormat resource string.
                for (var counter = 6; counter <= 7; counter++)
                {
                    zigbeeChannels.Add(counter, string.Format(Strings.ZigBeeChannelFormat, counter));
                }
                return zigbeeChannels;
            }
        }
    }
}
