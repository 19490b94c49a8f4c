// Stand-in for the configuration tool's feature script base: a queue of device actions over the
// communication manager, with only the members the plug-in and the framework stand-in call.
namespace FeatureGenerics.Scripts
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using CommLayer;
    using CommLayerInterface;
    using NetworkLayout;
    using Utility.Types;

    public abstract class FeatureScript
    {
        private readonly ICommunicationManager _commManager;
        private readonly Queue<(Action Action, string Table, ReadWriteStatus Status)> _queue = new Queue<(Action, string, ReadWriteStatus)>();

        protected FeatureScript(ICommunicationManager commManager)
        {
            _commManager = commManager;
        }

        /// <summary>Raised with a table's name after a read filled it.</summary>
        public event Action<string> FeatureDataReceived;

        /// <summary>The feature's tables, by name.</summary>
        public Dictionary<string, DataTable> FeatureData { get; } = new Dictionary<string, DataTable>();

        public DataTable GetData(string name)
        {
            return FeatureData[name];
        }

        public abstract List<ushort> UsedMemoryBanks();

        /// <summary>Runs the queued actions in order.</summary>
        public void ExecuteQueue()
        {
            while (_queue.Count > 0)
            {
                var item = _queue.Dequeue();
                item.Action();
                if (item.Status == ReadWriteStatus.Create)
                {
                    FeatureDataReceived?.Invoke(item.Table);
                }
            }
        }

        protected void QueueAction(Action action, string table, ReadWriteStatus status, NetworkNode node)
        {
            _queue.Enqueue((action, table, status));
        }

        protected void ReadMemoryBank(ushort bank, byte address, int length, Action<CommunicationMessage> onReply, NetworkNode node)
        {
            onReply(_commManager.ReadMemoryBank(node, bank, address, length));
        }

        protected void WriteMemoryBank(ushort bank, byte address, byte[] data, NetworkNode node)
        {
            _commManager.WriteMemoryBank(node, bank, address, data);
        }

        protected void UnlockMemoryBank(ushort bank, NetworkNode node)
        {
            _commManager.UnlockMemoryBank(node, bank);
        }

        protected void LockMemoryBank(ushort bank, NetworkNode node)
        {
            _commManager.LockMemoryBank(node, bank);
        }
    }
}
