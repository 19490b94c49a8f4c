// Stand-in for the lighting device: it holds the bytes of its memory banks, answers reads with them and
// takes a write only while the bank is unlocked. Its banks are kept in a plain text file, one line a
// bank: the bank number, a colon, then the bytes as two-digit hex separated by spaces.
namespace DeviceStandIn
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using CommLayer;
    using CommLayerInterface;
    using NetworkLayout;

    public class MemoryBankDevice : ICommunicationManager
    {
        public const int BankSize = 16;

        private readonly HashSet<ushort> _unlocked = new HashSet<ushort>();

        /// <summary>The bytes of each bank, by bank number.</summary>
        public Dictionary<ushort, byte[]> Banks { get; } = new Dictionary<ushort, byte[]>();

        /// <summary>Holds the banks, zeroed and locked.</summary>
        public void HoldBanks(IEnumerable<ushort> banks)
        {
            foreach (var bank in banks)
            {
                Banks[bank] = new byte[BankSize];
            }
        }

        /// <summary>Takes the banks it holds from the file; a missing file leaves them zeroed.</summary>
        public void Load(string path)
        {
            if (!File.Exists(path))
            {
                return;
            }
            foreach (var line in File.ReadAllLines(path).Where(line => line.Trim().Length > 0))
            {
                var parts = line.Split(':');
                var bytes = parts[1].Split(' ', StringSplitOptions.RemoveEmptyEntries)
                    .Select(text => byte.Parse(text, NumberStyles.HexNumber)).ToArray();
                bytes.CopyTo(Bank(ushort.Parse(parts[0], CultureInfo.InvariantCulture)), 0);
            }
        }

        public void Save(string path)
        {
            File.WriteAllLines(path, Banks.Select(bank => bank.Key.ToString(CultureInfo.InvariantCulture) + ": "
                + string.Join(" ", bank.Value.Select(value => value.ToString("X2", CultureInfo.InvariantCulture)))));
        }

        public CommunicationMessage ReadMemoryBank(NetworkNode node, ushort bank, byte address, int length)
        {
            return new CommunicationMessage(Bank(bank).Skip(address).Take(length).ToArray());
        }

        public void WriteMemoryBank(NetworkNode node, ushort bank, byte address, byte[] data)
        {
            var bytes = Bank(bank);
            if (!_unlocked.Contains(bank))
            {
                throw new InvalidOperationException($"Memory bank {bank} is locked.");
            }
            data.CopyTo(bytes, address);
        }

        public void UnlockMemoryBank(NetworkNode node, ushort bank)
        {
            Bank(bank);
            _unlocked.Add(bank);
        }

        public void LockMemoryBank(NetworkNode node, ushort bank)
        {
            _unlocked.Remove(bank);
        }

        private byte[] Bank(ushort bank)
        {
            if (!Banks.TryGetValue(bank, out var bytes))
            {
                throw new ArgumentException($"The device has no memory bank {bank}.");
            }
            return bytes;
        }
    }
}
