using System;
using System.Data;
using System.Linq;
using CommLayer;
using CommLayerInterface;
using FeatureGenerics;
using FeatureGenerics.Scripts;
using NetworkLayout;
using Utility;
using Utility.Types;

/// <summary>
/// Main Script class for the FCC feature and class
/// </summary>
internal abstract class FccFeatureScript : FeatureScript
{
    #region Enum Fields

    /// <summary>
    /// Used for Fcc Test Id.
    /// Enumeration describes different types of Test Ids.
    /// The valid range is 1 and 4 inclusively.
    /// </summary>
    private enum TestType : byte
    {
        ModulatedTest = 1,

        UnmodulatedTest = 2,

        ReceiveOnlyTest = 3,

        LightOutputTest = 4,
    }

    /// <summary>
    /// Used for min and max value of ZigBee 
    /// </summary>
    private enum ZigbeeChannelRange : byte
    {
        LowestZigbeeChannel = 11,

        HighestZigbeeChannel = 26,
    }

    /// <summary>
    /// Used for min and max value of the light level
    /// </summary>
    private enum LightLevelRange : byte
    {
        LowestLightLevel = 00,

        HighestLightLevel = 254,
    }
    #endregion


    /// <summary>
    /// Constructor for FccScript
    /// </summary>
    /// <param name="commManager">Communication manager to use for sending and receiving commands.</param>
    protected FccFeatureScript(ICommunicationManager commManager)
        : base(commManager)
    {
        // creates the different fields for the Feature object with their appropriate aspects.  Takes two parameters Name of field and type of field
        CreateDataTableField(FeatureSet.Fcc.Enabled, typeof(Boolean));
        // Each table holds one column named after the table itself. TestId, channel, power, light
        // level and CRC are stored as Int32 columns, while the Add...Row helpers pass bytes that
        // the DataTable converts to the column type.
        CreateDataTableField(FeatureSet.Fcc.TestId, typeof(Int32));
        CreateDataTableField(FeatureSet.Fcc.ZigBeeChannel, typeof(Int32));
        CreateDataTableField(FeatureSet.Fcc.TxPower, typeof(Int32));
        CreateDataTableField(FeatureSet.Fcc.LightLevel, typeof(Int32));
        CreateDataTableField(FeatureSet.Fcc.Crc, typeof(Int32));
    }

    #region Get Methods
    /// <summary>
    /// Getter method for the Crc
    /// </summary>
    /// <param name="node">NetworkNode to get the Crc from.</param>
    internal void RequestCrc(NetworkNode node)
    {
        // The table is emptied before the read is queued, so the UI sees no stale CRC while the
        // reply is pending. The reply handler is expected to add the fresh row.
        FeatureData[FeatureSet.Fcc.Crc].Clear();

        // Reads are queued with ReadWriteStatus.Create and writes with Replace. The queued lambda
        // captures node, so the device call happens when the queue runs it, not here.
        QueueAction(() => ReadCrc(node), FeatureSet.Fcc.Crc, ReadWriteStatus.Create, node);
    }

    /// <summary>
    /// Getter method for LightLevel
    /// </summary>
    /// <param name="node">NetworkNode to get the light level from.</param>
    internal void RequestLightLevel(NetworkNode node)
    {
        FeatureData[FeatureSet.Fcc.LightLevel].Clear();

        QueueAction(() => ReadLightLevel(node), FeatureSet.Fcc.LightLevel, ReadWriteStatus.Create, node);
    }

    /// <summary>
    /// Getter method for the TestId
    /// </summary>
    /// <param name="node">NetworkNode to get the TestId from</param>
    internal void RequestFccTestId(NetworkNode node)
    {
        FeatureData[FeatureSet.Fcc.TestId].Clear();

        QueueAction(() => ReadFccTestId(node), FeatureSet.Fcc.TestId, ReadWriteStatus.Create, node);
    }

    /// <summary>
    /// Getter method for the ZigBeeChannel
    /// </summary>
    /// <param name="node">NetworkNode to get the ZigBeeChannel from</param>
    internal void RequestZigbeeChannel(NetworkNode node)
    {
        FeatureData[FeatureSet.Fcc.ZigBeeChannel].Clear();

        QueueAction(() => ReadZigbeeChannel(node), FeatureSet.Fcc.ZigBeeChannel, ReadWriteStatus.Create, node);
    }

    /// <summary>
    /// Getter method for the TxPower
    /// </summary>
    /// <param name="node">NetworkNode to get the TxPower from.</param>
    internal void RequestTxPower(NetworkNode node)
    {
        FeatureData[FeatureSet.Fcc.TxPower].Clear();

        QueueAction(() => ReadTxPower(node), FeatureSet.Fcc.TxPower, ReadWriteStatus.Create, node);
    }

    /// <summary>
    /// Getter method for the Enabled/Disabled Status
    /// </summary>
    /// <param name="node">node to get the Enabled status from</param>
    internal void RequestFccEnabled(NetworkNode node)
    {
        FeatureData[FeatureSet.Fcc.Enabled].Clear();

        QueueAction(() => ReadFccEnabled(node), FeatureSet.Fcc.Enabled, ReadWriteStatus.Create, node);
    }

    #endregion

    #region Set Methods

    /// <summary>
    /// Sets the Enabled/Disabled state
    /// </summary>
    /// <param name="enabledFcc">True==Enabled, False==Disabled</param>
    /// <param name="node">Node to enable/disable fcc on</param>
    internal void SendFccEnabled(Boolean enabledFcc, NetworkNode node)
    {
        // by clearing the correct table it will cause the invoke event to trigger on the viewmodel updating the ui.
        FeatureData[FeatureSet.Fcc.Enabled].Clear();

        // The Boolean goes to the device unchanged. Only the numeric setters validate their input.
        QueueAction(() => WriteFccEnabled(enabledFcc, node), FeatureSet.Fcc.Enabled, ReadWriteStatus.Replace, node);
    }

    /// <summary>
    /// This method is used to set the TestId used by the FCC
    /// </summary>
    /// <param name="fccTestId">Int32 for the FccTestId</param>
    /// <param name="node">NetworkNode to set the Test Id on</param>
    internal void SendTestId(Int32 fccTestId, NetworkNode node)
    {
        byte[] allowedFccTestIds = new byte[]
        {
            Convert.ToByte(TestType.ModulatedTest),
            Convert.ToByte(TestType.UnmodulatedTest),
            Convert.ToByte(TestType.ReceiveOnlyTest),
            Convert.ToByte(TestType.LightOutputTest)
        };

        // This conversion runs before the set check, so 300 fails with the too-large message and 5
        // fails with the not-in-range message.
        byte fccTestIdByte = ConvertToSafeByte(fccTestId, FeatureFccStrings.Script_FccTestIdName);

        // Test ids must be one of the listed values, so the check uses set membership and not a
        // low/high range. Adding a TestType member has no effect unless it is also added to
        // allowedFccTestIds.
        if (false == IsItemInSet(fccTestIdByte, allowedFccTestIds))
        {
            // BitConverter.ToString prints the allowed ids as hex pairs joined by dashes, for
            // example "01-02-03-04".
            throw new ArgumentException(string.Format(
               FeatureGenericStrings.Script_FeatureValueNotWithinRange,
               Invariant.MakeString(ExceptionMessage.FccTestIdValue, fccTestId, ExceptionMessage.ToleranceString),
               Invariant.MakeString(ExceptionMessage.AllowedFccTestIds, BitConverter.ToString(allowedFccTestIds))));
        }

        // by clearing the correct table it will cause the invoke event to trigger on the viewmodel updating the ui.
        FeatureData[FeatureSet.Fcc.TestId].Clear();

        QueueAction(() => WriteFccTestId(fccTestIdByte, node), FeatureSet.Fcc.TestId, ReadWriteStatus.Replace, node);
    }

    /// <summary>
    /// Sets the current ZigBee channel for the FCC feature
    /// </summary>
    /// <param name="zigbeeChannel">Int32 for the ZigBee Channel</param>
    /// <param name="node">The NetworkNode that the ZigBeeChannel will be sent too</param>
    internal void SendZigbeeChannel(Int32 zigbeeChannel, NetworkNode node)
    {
        // These two bytes are the inclusive low and high channel bounds, 11 and 26, and not a list
        // of allowed values. Index 0 is the low bound and index 1 is the high bound.
        byte[] zigbeeChannelRange = new byte[]
        {
            Convert.ToByte(ZigbeeChannelRange.LowestZigbeeChannel),
            Convert.ToByte(ZigbeeChannelRange.HighestZigbeeChannel)
        };

        byte zigbeeChannelByte = ConvertToSafeByte(zigbeeChannel, FeatureFccStrings.Script_ZigBeeChannelName);

        // With the bounds 11 and 26 both included, 10 and 27 throw while 11 and 26 pass.
        if (false == IsByteWithinRange(zigbeeChannelByte, zigbeeChannelRange[0], zigbeeChannelRange[1]))
        {
            throw new ArgumentException(string.Format(
               FeatureGenericStrings.Script_FeatureValueNotWithinRange,
               Invariant.MakeString(ExceptionMessage.ZigBeeChannelValue, zigbeeChannel, ExceptionMessage.ToleranceString),
               BitConverter.ToString(zigbeeChannelRange)));
        }

        // by clearing the correct table it will cause the invoke event to trigger on the viewmodel updating the ui.
        FeatureData[FeatureSet.Fcc.ZigBeeChannel].Clear();

        QueueAction(() => WriteZigbeeChannel(zigbeeChannelByte, node), FeatureSet.Fcc.ZigBeeChannel, ReadWriteStatus.Replace, node);
    }

    /// <summary>
    /// This method is used to set the TxPower
    /// </summary>
    /// <param name="txPower">Int32 for the txPower</param>
    /// <param name="node">NetworkNode to set the TxPower on</param>
    internal void SendTxPower(Int32 txPower, NetworkNode node)
    {
        // Transmit power only gets the byte conversion and has no feature-specific range, so any
        // value from 0 to 255 is queued.
        byte txPowerByte = ConvertToSafeByte(txPower, FeatureFccStrings.Script_TxPowerName);

        // by clearing the correct table it will cause the invoke event to trigger on the viewmodel updating the ui.
        FeatureData[FeatureSet.Fcc.TxPower].Clear();

        QueueAction(() => WriteTxPower(txPowerByte, node), FeatureSet.Fcc.TxPower, ReadWriteStatus.Replace, node);
    }

    /// <summary>
    /// Sets the light level for FCC feature
    /// </summary>
    /// <param name="lightLevel">Light level to send to the device</param>
    /// <param name="node">NetworkNode to send the light level to</param>
    internal void SendLightLevel(int lightLevel, NetworkNode node)
    {
        // These bytes are the inclusive light level bounds, 0 and 254, so 255 fits in a byte but
        // is still rejected by the check below.
        byte[] lightLevelRange = new byte[]
        {
            Convert.ToByte(LightLevelRange.LowestLightLevel),
            Convert.ToByte(LightLevelRange.HighestLightLevel)
        };

        byte lightLevelByte = ConvertToSafeByte(lightLevel, FeatureFccStrings.Script_LightLevelName);

        // Because the low bound is 0 and a byte can't be negative, only the high side of this
        // check can fail. Negative input has already thrown in ConvertToSafeByte.
        if (false == IsByteWithinRange(lightLevelByte, lightLevelRange[0], lightLevelRange[1]))
        {
            throw new ArgumentException(String.Format(
               FeatureGenericStrings.Script_FeatureValueNotWithinRange,
               Invariant.MakeString(ExceptionMessage.LightLevelValue, lightLevel, ExceptionMessage.ToleranceString),
               BitConverter.ToString(lightLevelRange)));
        }

        // by clearing the correct table it will cause the invoke event to trigger on the viewmodel updating the ui.
        FeatureData[FeatureSet.Fcc.LightLevel].Clear();

        QueueAction(() => WriteLightLevel(lightLevelByte, node), FeatureSet.Fcc.LightLevel, ReadWriteStatus.Replace, node);
    }

    /// <summary>
    /// Resets the Crc on the device
    /// </summary>
    /// <param name="node">NetworkNode to reset the Crc on</param>
    internal void ResetCrc(NetworkNode node)
    {
        FeatureData[FeatureSet.Fcc.Crc].Clear();

        QueueAction(() => WriteCrc(node), FeatureSet.Fcc.Crc, ReadWriteStatus.Replace, node);
    }

    #endregion

    #region Initial Getter Methods

    /// <summary>
    /// The initial getter method for the Crc.
    /// </summary>
    /// <param name="node">Device to read from</param>
    protected abstract void ReadCrc(NetworkNode node);

    /// <summary>
    /// The initial getter method for the LightLevel.
    /// </summary>
    /// <param name="node">Device to read from</param>
    protected abstract void ReadLightLevel(NetworkNode node);

    /// <summary>
    /// The initial getter method for the TestId.
    /// </summary>
    /// <param name="node">Device to read from</param>
    protected abstract void ReadFccTestId(NetworkNode node);

    /// <summary>
    /// The initial getter method for ZigBeeChannel.
    /// </summary>
    /// <param name="node">Device to read from</param>
    protected abstract void ReadZigbeeChannel(NetworkNode node);

    /// <summary>
    /// The initial getter method for the TxPower.
    /// </summary>
    /// <param name="node">Device to read from</param>
    protected abstract void ReadTxPower(NetworkNode node);

    /// <summary>
    /// The initial getter method for the Enabled.
    /// </summary>
    /// <param name="node">Device to read from</param>
    protected abstract void ReadFccEnabled(NetworkNode node);

    #endregion

    #region Initial Setter Methods

    /// <summary>
    /// The initial setter method for Enabled.
    /// </summary>
    /// <param name="enabledFcc">The boolean to set fcc too</param>
    /// <param name="node">The data to write to the device</param>
    protected abstract void WriteFccEnabled(Boolean enabledFcc, NetworkNode node);

    /// <summary>
    /// The initial setter method for the TestId.
    /// </summary>
    /// <param name="fccTestId">The Id of the FccTest that will occur.</param>
    /// <param name="node">The data written to the device</param>
    protected abstract void WriteFccTestId(byte fccTestId, NetworkNode node);

    /// <summary>
    /// The initial setter method for ZigBeeChannel.
    /// </summary>
    /// <param name="zigbeeChannel">The data written to the device.</param>
    /// <param name="node">Device to write to</param>
    protected abstract void WriteZigbeeChannel(byte zigbeeChannel, NetworkNode node);

    /// <summary>
    /// The initial setter method for TxPower.
    /// </summary>
    /// <param name="txPower">The data written to the device.</param>
    /// <param name="node">Device to write to</param>
    protected abstract void WriteTxPower(byte txPower, NetworkNode node);

    /// <summary>
    /// The initial setter method for the LightLevel.
    /// </summary>
    /// <param name="lightLevel">The data written to the device.</param>
    /// <param name="node">Device to write to</param>
    protected abstract void WriteLightLevel(byte lightLevel, NetworkNode node);

    /// <summary>
    /// The initial method for resetting the Crc.
    /// </summary>
    /// <param name="node">Device to reset the Crc on</param>
    protected abstract void WriteCrc(NetworkNode node);
    #endregion
 
    #region Handlers

    /// <summary>
    /// Called when the Enabled reply is received.
    /// </summary>
    /// <param name="message">Contains reply data.</param>
    protected abstract void OnEnabledReply(CommunicationMessage message);

    /// <summary>
    /// Called when the TestId reply is received.
    /// </summary>
    /// <param name="message">Contains reply data.</param>
    protected abstract void OnTestIdReply(CommunicationMessage message);

    /// <summary>
    /// Called when the ZigBee Channel reply is received.
    /// </summary>
    /// <param name="message">Contains reply data.</param>
    protected abstract void OnZigbeeChannelReply(CommunicationMessage message);

    /// <summary>
    /// Called when the TxPower reply is received.
    /// </summary>
    /// <param name="message">Contains reply data.</param>
    protected abstract void OnTxPowerReply(CommunicationMessage message);

    /// <summary>
    /// Called when the LightLevel reply is received.
    /// </summary>
    /// <param name="message">Contains reply data.</param>
    protected abstract void OnLightLevelReply(CommunicationMessage message);

    /// <summary>
    /// Called when the Crc reply is received.
    /// </summary>
    /// <param name="message">Contains reply data.</param>
    protected abstract void OnCrcReply(CommunicationMessage message);
    #endregion

    #region DataTable Helper methods
    /// <summary>
    /// Setter method for the Enabled/Disabled Status
    /// </summary>
    /// <param name="enableFcc">True==Enabled, False==Disabled</param>
    protected void AddEnabledRow(Boolean enableFcc)
    {
        // Rows are only ever appended here, so a table holds one row only because the request and
        // set methods clear it before queueing.
        FeatureData[FeatureSet.Fcc.Enabled].Rows.Add(new Object[] { enableFcc });
    }

    /// <summary>
    /// Sets the current TestId
    /// </summary>
    /// <param name="fccTestId">FccTestId to set to the device</param>
    protected void AddTestIdRow(byte fccTestId)
    {
        FeatureData[FeatureSet.Fcc.TestId].Rows.Add(new Object[] { fccTestId });
    }

    /// <summary>
    /// Sets the current ZigBee Channel.
    /// </summary>
    /// <param name="zigbeeChannel">ZigBee Channel that the device is on</param>
    protected void AddZigbeeChannelRow(byte zigbeeChannel)
    {
        FeatureData[FeatureSet.Fcc.ZigBeeChannel].Rows.Add(new Object[] { zigbeeChannel });
    }

    /// <summary>
    /// Sets the current TxPower.
    /// </summary>
    /// <param name="txPower">TxPower of the device</param>
    protected void AddTxPowerRow(byte txPower)
    {
        FeatureData[FeatureSet.Fcc.TxPower].Rows.Add(new Object[] { txPower });
    }

    /// <summary>
    /// Sets the current light level.
    /// </summary>
    /// <param name="lightLevel">Current light level</param>
    protected void AddLightLevelRow(byte lightLevel)
    {
        FeatureData[FeatureSet.Fcc.LightLevel].Rows.Add(new Object[] { lightLevel });
    }

    /// <summary>
    /// Sets the current crc value
    /// </summary>
    /// <param name="crcValue">current crc value</param>
    protected void AddCrcRow(byte crcValue)
    {
        // crcValue is a byte, so only CRCs from 0 to 255 can be recorded even though the column is
        // Int32.
        FeatureData[FeatureSet.Fcc.Crc].Rows.Add(new Object[] { crcValue });
    }

    #endregion

    #region TableHelper

    /// <summary>
    /// Create a new datatable with the given column
    /// </summary>
    /// <param name="datatableNameFromFeature">Name of the datatable which will also be the name of the only column</param>
    /// <param name="dataColumnType">Datatype to be saved in the datacolumn</param>
    private void CreateDataTableField(string datatableNameFromFeature, Type dataColumnType)
    {
        // FeatureData.Add is keyed by the table name, so creating the same field twice in the
        // constructor would fail on a duplicate key.
        FeatureData.Add(datatableNameFromFeature, CreateDataTable(datatableNameFromFeature, dataColumnType));
    }

    /// <summary>
    /// Create an individual DataTable for each supported feature table on the underlying device
    /// </summary>
    /// <returns>DataTable containing a single column structure</returns>
    private DataTable CreateDataTable(string datatableNameFromFeature, Type dataColumnType)
    {
        DataTable data = new DataTable(datatableNameFromFeature);
        // The column takes the same name as the table, so derived code can read a value with
        // table[0][tableName].
        data.Columns.Add(datatableNameFromFeature, dataColumnType);
        return data;
    }

    #endregion

    #region Shared scripting helpers

    /// <summary>
    /// Checks whether the given item is greater than or equal to low and less than or equal to high
    /// </summary>
    /// <param name="item">Item to compare upon</param>
    /// <param name="low">Lowest value the item can be</param>
    /// <param name="high">Highest value the item can be</param>
    /// <returns>True==Yes, False==No</returns>
    private Boolean IsByteWithinRange(Byte item, Byte low, Byte high)
    {
        // Both bounds are inclusive.
        return ((item >= low) && (item <= high));
    }

    /// <summary>
    /// Checks whether the given item is within the given set.
    /// </summary>
    /// <typeparam name="T">The type of the item to search for</typeparam>
    /// <param name="item">The item to search for</param>
    /// <param name="set">The set to search</param>
    /// <returns>True if the item is in the set, false otherwise</returns>
    private Boolean IsItemInSet<T>(T item, params T[] set)
    {
        // Uses the default equality comparer for T, which is value equality for byte.
        return set.Contains<T>(item);
    }

    /// <summary>
    ///  Checks whether the given Int32 can be safely converted to a byte.
    ///  An exception will be thrown of it cannot.
    /// </summary>
    /// <param name="convertFrom">Int32 to convert too</param>
    /// <param name="nameOfParameter">Name of the parameter</param>
    /// <returns>Byte conversion of the given Int32</returns>
    private Byte ConvertToSafeByte(int convertFrom, string nameOfParameter)
    {
        try
        {
            // Convert.ToByte throws OverflowException for anything outside 0..255, so a negative
            // or too-large value never wraps. For example, 256 is refused here instead of becoming
            // 0.
            return Convert.ToByte(convertFrom);
        }
        catch (OverflowException ex)
        {
            // The overflow is rethrown as ArgumentException with the original kept as inner
            // exception, so callers see one exception type for every rejected input, whether it is
            // out of byte range or out of the feature's own range.
            throw new ArgumentException(String.Format(ExceptionMessage.ParameterToSetToTooLarge, convertFrom, nameOfParameter), ExceptionMessage.ParameterToSetTooLargeException, ex);
        }
    }
    #endregion
}
