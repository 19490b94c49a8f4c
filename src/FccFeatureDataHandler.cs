/*
 * Moves FCC feature values between the view model, file data made of named DataTables, and device
 * script requests. GetFeatureData packs each model value into its own one-column, one-row table.
 * SetFeatureData first checks that all five item names are present, then reads those tables back
 * into a clone of the model. The Read and Write methods queue script requests through
 * ExecuteReadWriteFunction. Device replies return through HandleFeatureDataReceived, which fills
 * TempModel rather than Model. Privilege flags decide whether writing one part of the feature
 * first reads the other part back from the device.
 */
using System;
using System.Data;
using System.Linq;
using DeviceLayerInterface;
using FeatureFcc;
using FeatureGenerics;
using FeatureGenerics.DataHandler;
using FeatureGenerics.ViewModel;
using Utility;

internal class FccFeatureDataHandler : FeatureDataHandlerBase, IFileDataHandler
{
    /// <summary>
    /// WriteConfiguration and WriteEnabled use these privileges to choose between writing a part,
    /// reading it from the device instead, or throwing.
    /// </summary>
    readonly PrivilegesData _privilegesData;

    public FccFeatureDataHandler(FeatureViewModel viewModel, PrivilegesData privilegesData) :
        base(viewModel, FeatureSet.Fcc.FeatureId)
    {
        _privilegesData = privilegesData;
    }

    /// <summary>
    /// These hide the base properties with casts, so the base must hold FccViewModelData or each
    /// access throws InvalidCastException.
    /// </summary>
    new FccViewModelData Model => (FccViewModelData)base.Model;
    new FccViewModelData TempModel => (FccViewModelData)base.TempModel;

    /// <summary>
    /// Gets the data from the GUI which is about to be saved.
    /// </summary>
    /// <remarks>
    /// Also the data is checked if it is of correct values. If it is not, then the saving should be aborted.
    /// </remarks>
    /// <param name="allowSaving">True if the feature values should be added to the data.</param>
    public FeatureData GetFeatureData(bool allowSaving)
    {
        // The header (id, extension, version) is always filled, so both early returns still give
        // the caller an identified but item-less FeatureData.
        var featureData = new FeatureData(base.FeatureId, base.Model.FeatureIdExtension, base.Model.FeatureVersion);

        // An invalid model reports an error and returns the header with no items, which keeps bad
        // values out of the saved data.
        if(base.Model.IsValid == false)
        {
            InvokeErrorMessage(FeatureGenericStrings.DataHandler_Error_WhileReadingFeatureValues, null);
            return featureData;
        }

        // Saving not allowed is not an error: the same empty result is returned silently.
        if (allowSaving == false)
            return featureData;

        // Enabled
        {
            // Each item is a table named after the item, with one column of the same name and one
            // row, because SetFeatureData reads exactly Rows[0][itemName] back.
            var tableEnabled = new DataTable(FeatureSet.Fcc.Enabled);
            tableEnabled.Columns.Add(FeatureSet.Fcc.Enabled, typeof(bool));
            tableEnabled.Rows.Add(Model.FeatureEnabled);
            var featureItemData = new FeatureItemData() { ItemName = FeatureSet.Fcc.Enabled, FeatureData = tableEnabled };
            featureData.ItemData.Add(featureItemData.ItemName, featureItemData);
        }

        // Test Id
        {
            var tableTestId = new DataTable(FeatureSet.Fcc.TestId);
            tableTestId.Columns.Add(FeatureSet.Fcc.TestId, typeof(int));
            tableTestId.Rows.Add(Model.TestId.Value);
            var featureItemData = new FeatureItemData() { ItemName = FeatureSet.Fcc.TestId, FeatureData = tableTestId };
            featureData.ItemData.Add(featureItemData.ItemName, featureItemData);
        }

        // ZigBee Channel
        {
            var tableZigBeeChannel = new DataTable(FeatureSet.Fcc.ZigBeeChannel);
            tableZigBeeChannel.Columns.Add(FeatureSet.Fcc.ZigBeeChannel, typeof(int));
            tableZigBeeChannel.Rows.Add(Model.ZigBeeChannel.Value);
            var featureItemData = new FeatureItemData() { ItemName = FeatureSet.Fcc.ZigBeeChannel, FeatureData = tableZigBeeChannel };
            featureData.ItemData.Add(featureItemData.ItemName, featureItemData);
        }

        // Tx Power
        {
            var tableTxPower = new DataTable(FeatureSet.Fcc.TxPower);
            tableTxPower.Columns.Add(FeatureSet.Fcc.TxPower, typeof(int));
            tableTxPower.Rows.Add(Model.TxPower.Value);
            var featureItemData = new FeatureItemData() { ItemName = FeatureSet.Fcc.TxPower, FeatureData = tableTxPower };
            featureData.ItemData.Add(featureItemData.ItemName, featureItemData);
        }

        // Light Level
        {
            var tableLightLevel = new DataTable(FeatureSet.Fcc.LightLevel);
            tableLightLevel.Columns.Add(FeatureSet.Fcc.LightLevel, typeof(int));
            tableLightLevel.Rows.Add(Model.LightLevel.Value);
            var featureItemData = new FeatureItemData() { ItemName = FeatureSet.Fcc.LightLevel, FeatureData = tableLightLevel};
            featureData.ItemData.Add(featureItemData.ItemName, featureItemData);
        }


        return featureData;
    }

    /// <summary>
    /// Sets the data from the system the the GUI.
    /// </summary>
    /// <param name="data">All the file data.</param>
    /// <param name="allowLoadingEnabled">True if the feature switch should be loaded as well.</param>
    /// <param name="allowLoadingConfiguration">If true, the feature configuration should be loaded as well.</param>
    public FeatureViewModel SetFeatureData(FeatureData data, bool allowLoadingEnabled, bool allowLoadingConfiguration)
    {
        // Null input throws, whereas incomplete data below only reports an error and returns null.
        if (data == null) throw new ArgumentNullException(FeatureGenericStrings.DataHandler_Error_NoData, string.Format(FeatureGenericStrings.DataHandler_Error_WithExplanation, typeof(FeatureData)));

        // Checks that the incoming data entries match
        {
            // All five names must be present even if only Enabled is to be loaded; extra keys in
            // the data are ignored.
            var validationItem = new[] { FeatureSet.Fcc.Enabled,
                                         FeatureSet.Fcc.TestId,
                                         FeatureSet.Fcc.ZigBeeChannel,
                                         FeatureSet.Fcc.TxPower,
                                         FeatureSet.Fcc.LightLevel };
            var itemNames = data.ItemData.Keys;
            // For example, data holding Enabled, TestId, ZigBeeChannel and TxPower but no
            // LightLevel fails here, and the method returns null after the error message.
            bool isValid = ((validationItem.Length > 0) &&
                            (itemNames.Any() == true) &&
                            (validationItem.All(x => itemNames.Contains(x)) == true));
            if (isValid == false)
            {
                base.InvokeErrorMessage(string.Format(FeatureGenericStrings.DataHandler_Error_WhileLoadingFeatureValues, this.FeatureId), null);
                return null;
            }
        }

        // Loading into a clone leaves the current Model untouched, and any value that is not
        // loaded keeps its current value; with allowLoadingEnabled false, for example,
        // FeatureEnabled stays as it is in Model.
        var viewModelData = (FccViewModelData)Model.Clone();

        // Gets the enabled data
        {
            if (allowLoadingEnabled == true)
            {
                var featureItemData = data.ItemData[FeatureSet.Fcc.Enabled];
                // This is an unboxing cast, so the cell must hold exactly a bool; likewise the int
                // casts below throw if a cell holds another numeric type such as long.
                viewModelData.FeatureEnabled = (bool)featureItemData.FeatureData.Rows[0][FeatureSet.Fcc.Enabled];
            }
        }

        // Gets the configuration data
        if (allowLoadingConfiguration == true)
        {
            FeatureItemData featureItemData = null;

            featureItemData = data.ItemData[FeatureSet.Fcc.TestId];
            viewModelData.TestId.Value = (int)featureItemData.FeatureData.Rows[0][FeatureSet.Fcc.TestId];

            featureItemData = data.ItemData[FeatureSet.Fcc.ZigBeeChannel];
            viewModelData.ZigBeeChannel.Value = (int)featureItemData.FeatureData.Rows[0][FeatureSet.Fcc.ZigBeeChannel];

            featureItemData = data.ItemData[FeatureSet.Fcc.TxPower];
            viewModelData.TxPower.Value = (int)featureItemData.FeatureData.Rows[0][FeatureSet.Fcc.TxPower];

            featureItemData = data.ItemData[FeatureSet.Fcc.LightLevel];
            viewModelData.LightLevel.Value = (int)featureItemData.FeatureData.Rows[0][FeatureSet.Fcc.LightLevel];
        }

        // Validation runs after all loads, so the returned model's validity reflects the values
        // just read from the data.
        viewModelData.Validate();
       
        return viewModelData;
    }

    /// <summary>
    /// Determines if the data is valid for saving.
    /// </summary>
    public bool IsDataValidForSaving()
    {
        // This is the same flag that makes GetFeatureData return no items.
        return base.Model.IsValid;
    }

    /// <summary>
    /// Called when data is received from the device.
    /// </summary>
    public override void HandleFeatureDataReceived(string featureName)
    {
        // Only the first row of the returned table is read.
        var table = base.Script.GetData(featureName);

        // Names other than these five, including Crc, fall through and change nothing.
        if (featureName == FeatureSet.Fcc.Enabled)
            TempModel.FeatureEnabled = table.Rows[0].Field<bool>(FeatureSet.Fcc.Enabled);
        else if (featureName == FeatureSet.Fcc.TestId)
            TempModel.TestId.Value = table.Rows[0].Field<int>(FeatureSet.Fcc.TestId);
        else if (featureName == FeatureSet.Fcc.ZigBeeChannel)
            TempModel.ZigBeeChannel.Value = table.Rows[0].Field<int>(FeatureSet.Fcc.ZigBeeChannel);
        else if (featureName == FeatureSet.Fcc.TxPower)
            TempModel.TxPower.Value = table.Rows[0].Field<int>(FeatureSet.Fcc.TxPower);
        else if (featureName == FeatureSet.Fcc.LightLevel)
            TempModel.LightLevel.Value = table.Rows[0].Field<int>(FeatureSet.Fcc.LightLevel);
    }

    /// <summary>
    /// Makes the request to read all the values for the specific feature.
    /// </summary>
    public override void ReadConfiguration()
    {
        var script = (FccFeatureScript)base.Script;

        // Enabled is not requested here; ReadEnabled does that separately.
        ExecuteReadWriteFunction(() => script.RequestFccTestId(ReadNode), FeatureSet.Fcc.TestId);
        ExecuteReadWriteFunction(() => script.RequestZigbeeChannel(ReadNode), FeatureSet.Fcc.ZigBeeChannel);
        ExecuteReadWriteFunction(() => script.RequestTxPower(ReadNode), FeatureSet.Fcc.TxPower);
        ExecuteReadWriteFunction(() => script.RequestLightLevel(ReadNode), FeatureSet.Fcc.LightLevel);
    }

    /// <summary>
    /// Makes the request to write all the values for this feature.
    /// </summary>
    /// <exception cref="System.ArgumentException"></exception>
    public override void WriteConfiguration()
    {
        var script = (FccFeatureScript)base.Script;

        // If Enabled may not be written, it is read back from the device instead; if it may not be
        // read either, an ArgumentException is thrown before any request is queued.
        if (_privilegesData.AllowEnabledWrite == false)
        {
            if (_privilegesData.AllowEnabledRead == false)
                throw new ArgumentException();

            ExecuteReadWriteFunction(() => script.RequestFccEnabled(ReadNode), FeatureSet.Fcc.Enabled);
        }

        // The values sent come from Model, not TempModel, so device replies held in TempModel do
        // not affect what is written.
        ExecuteReadWriteFunction(() => script.SendTestId(Model.TestId.Value, WriteNode), FeatureSet.Fcc.TestId);
        ExecuteReadWriteFunction(() => script.SendZigbeeChannel(Model.ZigBeeChannel.Value, WriteNode), FeatureSet.Fcc.ZigBeeChannel);
        ExecuteReadWriteFunction(() => script.SendTxPower(Model.TxPower.Value, WriteNode), FeatureSet.Fcc.TxPower);
        ExecuteReadWriteFunction(() => script.SendLightLevel(Model.LightLevel.Value, WriteNode), FeatureSet.Fcc.LightLevel);
        // The CRC reset is queued last, after all four configuration sends.
        ExecuteReadWriteFunction(() => script.ResetCrc(WriteNode), FeatureSet.Fcc.Crc);
    }

    public override void ReadEnabled()
    {
        FccFeatureScript script;

        // A model without an enabled switch makes this a no-op.
        if (base.Model.HasEnabled == true)
        {
            script = (FccFeatureScript)base.Script;
            ExecuteReadWriteFunction(() => script.RequestFccEnabled(ReadNode), FeatureSet.Fcc.Enabled);
        }
    }

    public override void WriteEnabled()
    {
        FccFeatureScript script;

        if(base.Model.HasEnabled == true)
        {
            script = (FccFeatureScript)base.Script;

            // This mirrors WriteConfiguration: without configuration write rights the four
            // configuration values are read instead, and without read rights the method throws
            // before sending anything.
            if (_privilegesData.AllowConfigurationWrite == false)
            {
                if (_privilegesData.AllowConfigurationRead == false)
                    throw new ArgumentException();

                ExecuteReadWriteFunction(() => script.RequestFccTestId(ReadNode), FeatureSet.Fcc.TestId);
                ExecuteReadWriteFunction(() => script.RequestZigbeeChannel(ReadNode), FeatureSet.Fcc.ZigBeeChannel);
                ExecuteReadWriteFunction(() => script.RequestTxPower(ReadNode), FeatureSet.Fcc.TxPower);
                ExecuteReadWriteFunction(() => script.RequestLightLevel(ReadNode), FeatureSet.Fcc.LightLevel);
            }

            // Enabled is sent after the optional configuration reads have been queued.
            ExecuteReadWriteFunction(() => script.SendFccEnabled(Model.FeatureEnabled, WriteNode), FeatureSet.Fcc.Enabled);

            // The CRC is reset here only when configuration writing is not allowed; when it is
            // allowed, this method queues no ResetCrc.
            if (_privilegesData.AllowConfigurationWrite == false)
                ExecuteReadWriteFunction(() => script.ResetCrc(WriteNode), FeatureSet.Fcc.Crc);
        }
    }
}
