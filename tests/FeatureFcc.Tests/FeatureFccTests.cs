using System.Linq;
using FeatureGenerics.ViewModel;
using Utility;
using Xunit;

public class FeatureFccTests
{
    [Fact]
    public void OpeningTheFeatureGivesItsScriptAndADefaultModelWithLabels()
    {
        var feature = new FeatureFcc.FeatureFcc();

        Assert.NotNull(feature.GetScript(FeatureSet.Fcc.ConfigureScript, null));
        Assert.Null(feature.GetScript("OtherScript", null));

        var model = feature.GetViewModel(1);
        Assert.True(model.FeatureEnabled);
        Assert.Equal(new[] { 0, 6, 14, 8 }, new[] { FeatureSet.Fcc.TestId, FeatureSet.Fcc.ZigBeeChannel, FeatureSet.Fcc.TxPower, FeatureSet.Fcc.LightLevel }
            .Select(name => ((Parameter<int>)model.Parameters[name]).Value));
        Assert.All(model.Parameters.Values, parameter => Assert.False(string.IsNullOrEmpty(parameter.ReadableName)));
    }
}
