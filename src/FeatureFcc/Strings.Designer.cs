namespace FeatureFcc
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Strings
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager LocalResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("FeatureFcc.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo ResourceCulture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string TxPowerLabel
        {
            get
            {
                return LocalResourceManager.GetString("TxPowerReadableName", resourceCulture);
            }
        }

        internal static string ReservedTextB
        {
            get
            {
                return LocalResourceManager.GetString("ReservedTextB", resourceCulture);
            }
        }

        internal static string LightLevelLabel
        {
            get
            {
                return LocalResourceManager.GetString("LightLevelReadableName", resourceCulture);
            }
        }

        internal static string TestIdLabel
        {
            get
            {
                return LocalResourceManager.GetString("TestIdReadableName", resourceCulture);
            }
        }

        internal static string TestNameZero
        {
            get
            {
                return LocalResourceManager.GetString("ModulatedCwTestReadableName", resourceCulture);
            }
        }

        internal static string TestNameThree
        {
            get
            {
                return LocalResourceManager.GetString("ModulatedPieceWiseLinear11111111TestReadableName", resourceCulture);
            }
        }

        internal static string TestNameFour
        {
            get
            {
                return LocalResourceManager.GetString("ModulatedPieceWiseLinear00001111TestReadableName", resourceCulture);
            }
        }

        internal static string TestNameFive
        {
            get
            {
                return LocalResourceManager.GetString("OqpskFullDataRateTestReadable", resourceCulture);
            }
        }

        internal static string TxPowerDefaultRequiredMessage
        {
            get
            {
                return LocalResourceManager.GetString("TxPowerDefaultRequiredMessage", resourceCulture);
            }
        }

        internal static string ZigBeeChannelLabel
        {
            get
            {
                return LocalResourceManager.GetString("ZigBeeChannelReadableName", resourceCulture);
            }
        }

        internal static string ZigBeeChannelFormat
        {
            get
            {
                return LocalResourceManager.GetString("ZigBeeChannelNumberReadableName", resourceCulture);
            }
        }

        internal static string ZigBeeChannelDefaultRequiredMessage
        {
            get
            {
                return LocalResourceManager.GetString("ZigBeeChannelDefaultRequiredMessage", resourceCulture);
            }
        }
    }
}
