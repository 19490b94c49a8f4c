/*
 * Reads and writes five single-byte FCC settings and a checksum byte in memory bank A of a network
 * node, and adds a display row for each read reply. Every setting reply and every setting write
 * records its byte in a per-instance cache keyed by address. WriteCrc builds the checksum from
 * that cache, so settings not yet read or written count as 0x00. Each write goes through one
 * helper that unlocks the bank, writes one byte and locks it again.
 */
using CommLayerInterface;
using NetworkLayout;
using System.Collections.Generic;
using System.Linq;
using Utility;

/// <summary>
/// Feature for all possible FCC commands.
/// </summary>
internal class DeviceConfigSync : FccFeatureScript
{
    /// <summary>
    /// Last known byte of each checksummed setting, keyed by its address in bank A; only this
    /// instance's reads and writes update it.
    /// </summary>
    private readonly Dictionary<byte, byte> _writeValuesForCrcCalculation;

    public DeviceConfigSync(CommLayer.ICommunicationManager commManager) : base(commManager)
    {
        // Every entry starts at 0x00 so all five addresses are in the cache even before any read.
        _writeValuesForCrcCalculation = new Dictionary<byte, byte>()
        {
            { Address.Fcc.FccTest, 0x00 },
            { Address.Fcc.CrcEnabled, 0x00 },
            { Address.Fcc.ZigbeeChannel, 0x00 },
            { Address.Fcc.TxPower, 0x00 },
            { Address.Fcc.LightningLevel, 0x00 },
        };
    }

    /// <summary>
    /// Only bank A is reported, which matches the bank used by every read and write below.
    /// </summary>
    public override List<ushort> UsedMemoryBanks()
    {
        return new List<ushort>() { Address.FccMemoryBank.FccMemoryBankA };
    }

    protected override void ReadFccEnabled(NetworkNode node)
    {
        ReadMemoryBank(Address.FccMemoryBank.FccMemoryBankA, Address.Fcc.FccTest, 1, OnEnabledReply, node);
    }

    protected override void OnEnabledReply(CommunicationMessage message)
    {
        // Only the exact byte 0x01 counts as enabled; a reply of 0x02 shows as disabled but is
        // still cached as 0x02, so the checksum uses the raw byte.
        var fccModeEnabled = message.Data[0] == 0x01;
        _writeValuesForCrcCalculation[Address.Fcc.FccTest] = message.Data[0];
        AddEnabledRow(fccModeEnabled);
    }

    protected override void WriteFccEnabled(bool enabledFcc, NetworkNode node)
    {
        byte valueToWrite = (byte)(enabledFcc ? 0x01 : 0x00);
        _writeValuesForCrcCalculation[Address.Fcc.FccTest] = valueToWrite;
        WriteValueToFccMemoryBank(node, Address.Fcc.FccTest, valueToWrite);
    }

    protected override void ReadFccTestId(NetworkNode node)
    {
        // The test id is read from, cached under and written to the CrcEnabled address, so it is
        // one of the checksummed bytes.
        ReadMemoryBank(Address.FccMemoryBank.FccMemoryBankA, Address.Fcc.CrcEnabled, 1, OnTestIdReply, node);
    }

    protected override void OnTestIdReply(CommunicationMessage message)
    {
        _writeValuesForCrcCalculation[Address.Fcc.CrcEnabled] = message.Data[0];
        AddTestIdRow(message.Data[0]);
    }

    protected override void WriteFccTestId(byte fccTestId, NetworkNode node)
    {
        _writeValuesForCrcCalculation[Address.Fcc.CrcEnabled] = fccTestId;
        WriteValueToFccMemoryBank(node, Address.Fcc.CrcEnabled, fccTestId);
    }

    protected override void ReadZigbeeChannel(NetworkNode node)
    {
        ReadMemoryBank(Address.FccMemoryBank.FccMemoryBankA, Address.Fcc.ZigbeeChannel, 1, OnZigbeeChannelReply, node);
    }

    protected override void OnZigbeeChannelReply(CommunicationMessage message)
    {
        _writeValuesForCrcCalculation[Address.Fcc.ZigbeeChannel] = message.Data[0];
        AddZigbeeChannelRow(message.Data[0]);
    }

    protected override void WriteZigbeeChannel(byte zigbeeChannel, NetworkNode node)
    {
        _writeValuesForCrcCalculation[Address.Fcc.ZigbeeChannel] = zigbeeChannel;
        WriteValueToFccMemoryBank(node, Address.Fcc.ZigbeeChannel, zigbeeChannel);
    }

    protected override void ReadTxPower(NetworkNode node)
    {
        ReadMemoryBank(Address.FccMemoryBank.FccMemoryBankA, Address.Fcc.TxPower, 1, OnTxPowerReply, node);
    }

    protected override void OnTxPowerReply(CommunicationMessage message)
    {
        _writeValuesForCrcCalculation[Address.Fcc.TxPower] = message.Data[0];
        AddTxPowerRow(message.Data[0]);
    }

    protected override void WriteTxPower(byte txPower, NetworkNode node)
    {
        _writeValuesForCrcCalculation[Address.Fcc.TxPower] = txPower;
        WriteValueToFccMemoryBank(node, Address.Fcc.TxPower, txPower);
    }

    protected override void ReadLightLevel(NetworkNode node)
    {
        ReadMemoryBank(Address.FccMemoryBank.FccMemoryBankA, Address.Fcc.LightningLevel, 1, OnLightLevelReply, node);
    }

    protected override void OnLightLevelReply(CommunicationMessage message)
    {
        _writeValuesForCrcCalculation[Address.Fcc.LightningLevel] = message.Data[0];
        AddLightLevelRow(message.Data[0]);
    }

    protected override void WriteLightLevel(byte lightLevel, NetworkNode node)
    {
        _writeValuesForCrcCalculation[Address.Fcc.LightningLevel] = lightLevel;
        WriteValueToFccMemoryBank(node, Address.Fcc.LightningLevel, lightLevel);
    }

    protected override void ReadCrc(NetworkNode node)
    {
        // The checksum byte is read like the settings, one byte at its own address.
        ReadMemoryBank(Address.FccMemoryBank.FccMemoryBankA, Address.Fcc.CrcChecksum, 1, OnCrcReply, node);
    }

    protected override void OnCrcReply(CommunicationMessage message)
    {
        // The reply is not cached, so the stored checksum never feeds into its own calculation.
        AddCrcRow(message.Data[0]);
    }

    protected override void WriteCrc(NetworkNode node)
    {
        // The checksum is taken over the values in the order the dictionary enumerates them. Read
        // or write all five settings first, otherwise any untouched ones count as 0x00.
        byte checksum = Calculation.CalculateCheckSum(_writeValuesForCrcCalculation.Values.ToArray());
        WriteValueToFccMemoryBank(node, Address.Fcc.CrcChecksum, checksum);
    }

    private void WriteValueToFccMemoryBank(NetworkNode node, byte addressToWriteTo, byte valueToWrite)
    {
        // The unlock, write and lock calls are issued in this order for every single-byte write,
        // so each write leaves the bank locked.
        UnlockMemoryBank(Address.FccMemoryBank.FccMemoryBankA, node);
        WriteMemoryBank(Address.FccMemoryBank.FccMemoryBankA, addressToWriteTo, new byte[] { valueToWrite }, node);
        LockMemoryBank(Address.FccMemoryBank.FccMemoryBankA, node);
    }
}
