[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
[System.Diagnostics.DebuggerNonUserCodeAttribute()]
[System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
internal class FeatureFccStrings
{

    private static global::System.Resources.ResourceManager resourceMan;

    private static global::System.Globalization.CultureInfo resourceCulture;

    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal FeatureFccStrings()
    {
    }

    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Resources.ResourceManager LocalResourceManager
    {
        get
        {
            if (object.ReferenceEquals(resourceMan, null))
            {
                global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("FeatureFccStrings", typeof(FeatureFccStrings).Assembly);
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

    internal static string Script_FccTestIdName
    {
        get
        {
            return LocalResourceManager.GetString("Script_FccTestIdName", resourceCulture);
        }
    }

    internal static string Script_ZigBeeChannelName
    {
        get
        {
            return LocalResourceManager.GetString("Script_ZigBeeChannelName", resourceCulture);
        }
    }

    internal static string Script_TxPowerName
    {
        get
        {
            return LocalResourceManager.GetString("Script_TxPowerName", resourceCulture);
        }
    }

    internal static string Script_LightLevelName
    {
        get
        {
            return LocalResourceManager.GetString("Script_LightLevelName", resourceCulture);
        }
    }
}
