// Stand-in for the configuration tool's communication, network and device layers: only the members
// the plug-in and the framework stand-in call.
namespace CommLayer
{
    using CommLayerInterface;
    using NetworkLayout;

    /// <summary>Sends memory bank commands to a device node.</summary>
    public interface ICommunicationManager
    {
        CommunicationMessage ReadMemoryBank(NetworkNode node, ushort bank, byte address, int length);

        void WriteMemoryBank(NetworkNode node, ushort bank, byte address, byte[] data);

        void UnlockMemoryBank(NetworkNode node, ushort bank);

        void LockMemoryBank(NetworkNode node, ushort bank);
    }
}

namespace CommLayerInterface
{
    /// <summary>A device's reply.</summary>
    public class CommunicationMessage
    {
        public CommunicationMessage(byte[] data)
        {
            Data = data;
        }

        /// <summary>The reply bytes.</summary>
        public byte[] Data { get; }
    }
}

namespace NetworkLayout
{
    /// <summary>A device in the network.</summary>
    public class NetworkNode
    {
    }
}

namespace DeviceLayerInterface
{
    /// <summary>The properties the tool knows of a device.</summary>
    public interface IDeviceProperties
    {
    }
}
