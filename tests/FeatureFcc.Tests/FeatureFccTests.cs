using System;
using System.Collections.Generic;
using System.Linq;
using DeviceStandIn;
using FeatureFcc;
using FeatureGenerics.DataHandler;
using FeatureGenerics.Interfaces;
using FeatureGenerics.ViewModel;
using NetworkLayout;
using Utility;
using Xunit;

/// <summary>The plug-in's jobs, joined as the tool joins them, against the device stand-in.</summary>
public class FeatureFccTests
{
    /// <summary>The configuration items, in the order the handler writes them.</summary>
    private static readonly string[] Configuration = { FeatureSet.Fcc.TestId, FeatureSet.Fcc.ZigBeeChannel, FeatureSet.Fcc.TxPower, FeatureSet.Fcc.LightLevel };

    private readonly IFeaturePlugin _feature = new FeatureFcc.FeatureFcc();
    private readonly MemoryBankDevice _device = new MemoryBankDevice();
    private readonly List<string> _errors = new List<string>();
    private FeatureViewModel _model;
    private FeatureDataHandlerBase _handler;

    private byte[] BankA => _device.Banks[Address.FccMemoryBank.FccMemoryBankA];

    private IFileDataHandler File => (IFileDataHandler)_handler;

    private static Parameter<int> Value(FeatureViewModel model, string name) => (Parameter<int>)model.Parameters[name];

    private void Open(bool enabledRead = true, bool enabledWrite = true, bool configurationRead = true, bool configurationWrite = true)
    {
        var script = _feature.GetScript(FeatureSet.Fcc.ConfigureScript, _device);
        // Holding the banks again on a later Open leaves bank A all zero, which the refusal checks
        // at the end of the write-rights test rely on.
        _device.HoldBanks(script.UsedMemoryBanks());
        _model = _feature.GetViewModel(1);
        _handler = _feature.GetDataHandler(_model, null, new PrivilegesData
        {
            AllowEnabledRead = enabledRead,
            AllowEnabledWrite = enabledWrite,
            AllowConfigurationRead = configurationRead,
            AllowConfigurationWrite = configurationWrite,
        });
        _handler.Script = script;
        _handler.ReadNode = _handler.WriteNode = new NetworkNode();
        _handler.ErrorMessage += (message, exception) => _errors.Add(message);
    }

    /// <summary>Puts enabled, test id, channel, power and light level in bank A.</summary>
    private void PutInBankA(byte enabled, byte testId, byte channel, byte txPower, byte lightLevel)
    {
        BankA[Address.Fcc.FccTest] = enabled;
        BankA[Address.Fcc.CrcEnabled] = testId;
        BankA[Address.Fcc.ZigbeeChannel] = channel;
        BankA[Address.Fcc.TxPower] = txPower;
        BankA[Address.Fcc.LightningLevel] = lightLevel;
    }

    /// <summary>
    /// Six bytes in address order, the checksum last.
    /// </summary>
    private byte[] BankAFields() => new[] { Address.Fcc.FccTest, Address.Fcc.CrcEnabled, Address.Fcc.ZigbeeChannel, Address.Fcc.TxPower, Address.Fcc.LightningLevel, Address.Fcc.CrcChecksum }
        .Select(address => BankA[address]).ToArray();

    private void ReadDevice()
    {
        _handler.TempModel.Copy(_model);
        _handler.ReadEnabled();
        _handler.ReadConfiguration();
    }

    [Fact]
    public void OpeningTheFeatureGivesItsScriptAndADefaultModelWithLabels()
    {
        // An unknown script name gives null, and a null device is accepted here.
        Assert.NotNull(_feature.GetScript(FeatureSet.Fcc.ConfigureScript, null));
        Assert.Null(_feature.GetScript("OtherScript", null));

        var model = _feature.GetViewModel(1);
        Assert.True(model.FeatureEnabled);
        // Defaults: test id 0, channel 6, power 14, light level 8.
        Assert.Equal(new[] { 0, 6, 14, 8 }, Configuration
            .Select(name => Value(model, name).Value));
        Assert.All(model.Parameters.Values, parameter => Assert.False(string.IsNullOrEmpty(parameter.ReadableName)));
    }

    [Fact]
    public void EditingMarksReservedAndOutOfRangeValuesAndCorrectionRestoresDefaults()
    {
        var model = _feature.GetViewModel(1);
        Value(model, FeatureSet.Fcc.TestId).Value = 5;
        Value(model, FeatureSet.Fcc.TxPower).Value = 9;
        Value(model, FeatureSet.Fcc.ZigBeeChannel).Value = 7;

        var txPower = model.Parameters[FeatureSet.Fcc.TxPower];
        Assert.Equal(ParameterStatus.Alert, txPower.Status);
        Assert.Contains("14", txPower.StatusMessage);
        Assert.Contains(FccViewModelDefaults.FccTestIds[5], txPower.StatusMessage);
        Assert.Equal(ParameterStatus.Alert, model.Parameters[FeatureSet.Fcc.ZigBeeChannel].Status);
        Assert.False(model.IsValid);

        // Correction brings power and channel back to their defaults 14 and 6, which makes the
        // model valid again.
        model.CorrectModelDelegate(model);
        Assert.Equal(14, Value(model, FeatureSet.Fcc.TxPower).Value);
        Assert.Equal(6, Value(model, FeatureSet.Fcc.ZigBeeChannel).Value);
        Assert.True(model.IsValid);

        // 9 lies outside the light level's range.
        Value(model, FeatureSet.Fcc.LightLevel).Value = 9;
        Assert.Equal(ParameterStatus.Alert, model.Parameters[FeatureSet.Fcc.LightLevel].Status);
        Assert.False(model.IsValid);
    }

    [Fact]
    public void ReservedRulesHoldForTheLightOutputTestOnlyOnPowerAndNotWhenDisabled()
    {
        var model = _feature.GetViewModel(1);
        Value(model, FeatureSet.Fcc.TestId).Value = 4;
        Value(model, FeatureSet.Fcc.ZigBeeChannel).Value = 7;
        Assert.True(model.IsValid);
        Value(model, FeatureSet.Fcc.TxPower).Value = 9;
        Assert.Equal(ParameterStatus.Alert, model.Parameters[FeatureSet.Fcc.TxPower].Status);

        model.FeatureEnabled = false;
        // Disabling alone does not validate, so the rules are rerun here; a disabled model passes
        // them.
        model.Validate();
        Assert.True(model.IsValid);
    }

    [Fact]
    public void ReadingFillsTheTemporaryModelFromBankA()
    {
        Open();
        // 0x02 in the enabled byte reads as disabled; only after 0x01 is put there does it read as
        // enabled.
        PutInBankA(0x02, 3, 12, 9, 5);

        ReadDevice();

        var read = _handler.TempModel;
        Assert.False(read.FeatureEnabled);
        Assert.Equal(new[] { 3, 12, 9, 5 }, Configuration
            .Select(name => Value(read, name).Value));
        BankA[Address.Fcc.FccTest] = 0x01;
        _handler.ReadEnabled();
        Assert.True(read.FeatureEnabled);
        Assert.Empty(_errors);
    }

    [Fact]
    public void WritingPutsTheModelAndTheChecksumInBankAAndReportsARefusedValue()
    {
        Open();
        Value(_model, FeatureSet.Fcc.TestId).Value = 3;
        Value(_model, FeatureSet.Fcc.TxPower).Value = 9;
        Value(_model, FeatureSet.Fcc.LightLevel).Value = 5;

        _handler.WriteEnabled();
        _handler.WriteConfiguration();

        // The script takes channels 11 to 26 only, so the model's channel 6 is refused.
        Assert.Equal(new byte[] { 1, 3, 0, 9, 5, 1 + 3 + 9 + 5 }, BankAFields());
        // The refusal gives one error, beginning with the item's name.
        Assert.StartsWith(FeatureSet.Fcc.ZigBeeChannel, Assert.Single(_errors));
    }

    [Fact]
    public void VerifyingComparesTheModelWithWhatWasRead()
    {
        Open();
        // Bank A holds the defaults, so a read of it equals a fresh model.
        PutInBankA(0x01, 0, 6, 14, 8);

        ReadDevice();
        Assert.True(_model.EqualsViewModelFromDevice(_handler.TempModel, true, true));

        Value(_model, FeatureSet.Fcc.LightLevel).Value = 5;
        Assert.False(_model.EqualsViewModelFromDevice(_handler.TempModel, true, true));
    }

    [Fact]
    public void SavingGivesTheFiveItemsOfAValidModelOnly()
    {
        Open();
        Value(_model, FeatureSet.Fcc.TestId).Value = 3;

        var data = File.GetFeatureData(true);
        // Enabled is saved as a bool, the other items as ints.
        Assert.Equal(new object[] { true, 3, 6, 14, 8 }, new[] { FeatureSet.Fcc.Enabled, FeatureSet.Fcc.TestId, FeatureSet.Fcc.ZigBeeChannel, FeatureSet.Fcc.TxPower, FeatureSet.Fcc.LightLevel }
            .Select(name => data.ItemData[name].FeatureData.Rows[0][name]));

        Value(_model, FeatureSet.Fcc.TxPower).Value = 20;
        Assert.False(File.IsDataValidForSaving());
        Assert.Empty(File.GetFeatureData(true).ItemData);
        // The check and the get together report only one error.
        Assert.Single(_errors);
    }

    [Fact]
    public void LoadingGivesANewModelWithTheFileValuesAndRefusesIncompleteData()
    {
        Open();
        _model.FeatureEnabled = false;
        Value(_model, FeatureSet.Fcc.TestId).Value = 3;
        var data = File.GetFeatureData(true);
        _model.FeatureEnabled = true;
        Value(_model, FeatureSet.Fcc.TestId).Value = 0;

        // Loading gives a new model and leaves _model untouched.
        var loaded = File.SetFeatureData(data, true, true);
        Assert.False(loaded.FeatureEnabled);
        Assert.Equal(3, Value(loaded, FeatureSet.Fcc.TestId).Value);
        Assert.True(_model.FeatureEnabled);
        Assert.Equal(0, Value(_model, FeatureSet.Fcc.TestId).Value);

        data.ItemData.Remove(FeatureSet.Fcc.LightLevel);
        // One missing item makes the whole load give null.
        Assert.Null(File.SetFeatureData(data, true, true));
        Assert.Single(_errors);
    }

    [Fact]
    public void WritingWithoutTheRightToWriteOnePartReadsItFirstOrRefusesWithoutReadRight()
    {
        // Without the enabled write right the device's enabled byte is read for the checksum and kept.
        Open(enabledWrite: false);
        _model.FeatureEnabled = false;
        BankA[Address.Fcc.FccTest] = 0x01;
        _handler.WriteConfiguration();
        // The enabled byte stays 1 though the model is disabled; the sum is 1 + 0 + 0 + 14 + 8 =
        // 23 with the refused channel left at 0.
        Assert.Equal(new byte[] { 1, 0, 0, 14, 8, 1 + 14 + 8 }, BankAFields());

        // Each write clears its own table: the enabled row read first stays, no read value is left stale.
        Value(_model, FeatureSet.Fcc.TestId).Value = 3;
        Value(_model, FeatureSet.Fcc.ZigBeeChannel).Value = 12;
        _handler.ReadConfiguration();
        _handler.WriteConfiguration();
        Assert.Single(_handler.Script.GetData(FeatureSet.Fcc.Enabled).Rows);
        Assert.All(Configuration, name => Assert.Empty(_handler.Script.GetData(name).Rows));

        // Without the configuration write right the configuration is read for the checksum and kept.
        Open(configurationWrite: false);
        PutInBankA(0x00, 3, 12, 9, 5);
        _handler.WriteEnabled();
        // Enabled comes from the model's default true; the sum is 1 + 3 + 12 + 9 + 5 = 30.
        Assert.Equal(new byte[] { 1, 3, 12, 9, 5, 1 + 3 + 12 + 9 + 5 }, BankAFields());

        // Without either right of a part nothing is sent.
        Open(enabledWrite: false, enabledRead: false);
        // The refusal comes before anything is sent, so bank A stays all zero.
        Assert.Throws<ArgumentException>(() => _handler.WriteConfiguration());
        Assert.All(BankA, value => Assert.Equal(0, value));
        Open(configurationWrite: false, configurationRead: false);
        Assert.Throws<ArgumentException>(() => _handler.WriteEnabled());
        Assert.All(BankA, value => Assert.Equal(0, value));
    }

    [Fact]
    public void TheScriptRefusesValuesOutsideAByteTheTestIdSetOrTheLightLevelRange()
    {
        Open();
        Value(_model, FeatureSet.Fcc.TestId).Value = 5;
        Value(_model, FeatureSet.Fcc.TxPower).Value = 300;
        Value(_model, FeatureSet.Fcc.LightLevel).Value = 255;

        _handler.WriteConfiguration();

        // Errors arrive in write order: test id 5 is outside the set, channel 6 outside 11 to 26,
        // power 300 over a byte, light level 255 outside its range.
        Assert.Equal(Configuration,
            _errors.Select(error => error.Split(':')[0]));
        Assert.Contains("300 of transmit power", _errors[2]);
        // All four values are refused, so bank A keeps its zeros, the checksum included.
        Assert.Equal(new byte[] { 0, 0, 0, 0, 0, 0 }, BankAFields());
    }
}
