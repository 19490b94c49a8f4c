// Example host: does the configuration tool's part to start the FCC plug-in against the device stand-in,
// then runs the commands of its command line in order.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DeviceStandIn;
using FeatureFcc;
using FeatureGenerics.DataHandler;
using FeatureGenerics.Interfaces;
using FeatureGenerics.ViewModel;
using NetworkLayout;
using Utility;

internal static class Program
{
    private static FeatureViewModel model;
    private static FeatureDataHandlerBase handler;
    private static PrivilegesData privileges;
    private static MemoryBankDevice device;

    private static void Main(string[] args)
    {
        var devicePath = "device.txt";
        var denied = new HashSet<string>();
        var commands = new List<string>();
        // --device, --deny, save and load take the next argument as their value; save and load
        // keep it joined by a space, so Run can split the path off at the first space.
        for (var index = 0; index < args.Length; index++)
        {
            if (args[index] == "--device")
                devicePath = args[++index];
            else if (args[index] == "--deny")
                denied.Add(args[++index]);
            else if (args[index] == "save" || args[index] == "load")
                commands.Add(args[index] + " " + args[++index]);
            else
                commands.Add(args[index]);
        }
        // A right is granted unless its exact name followed --deny; other names after --deny
        // change nothing.
        privileges = new PrivilegesData
        {
            AllowEnabledRead = !denied.Contains("EnabledRead"),
            AllowEnabledWrite = !denied.Contains("EnabledWrite"),
            AllowConfigurationRead = !denied.Contains("ConfigurationRead"),
            AllowConfigurationWrite = !denied.Contains("ConfigurationWrite"),
        };

        IFeaturePlugin plugin = new FeatureFcc.FeatureFcc();
        device = new MemoryBankDevice();
        var script = plugin.GetScript(FeatureSet.Fcc.ConfigureScript, device);
        // The script's banks are held before the file is loaded; the tests index bank A straight
        // after holding it, with no file at all.
        device.HoldBanks(script.UsedMemoryBanks());
        device.Load(devicePath);
        model = plugin.GetViewModel(1);
        handler = plugin.GetDataHandler(model, null, privileges);
        handler.Script = script;
        // One node serves both reading and writing.
        handler.ReadNode = handler.WriteNode = new NetworkNode();
        // Values the handler refuses are reported here while the command goes on, so a write can
        // partly succeed.
        handler.ErrorMessage += (message, exception) => Console.WriteLine("error: " + message);

        foreach (var command in commands)
        {
            // A failing command is printed and the next one still runs.
            try
            {
                Run(command);
            }
            catch (Exception exception)
            {
                Console.WriteLine($"{command}: {exception.GetType().Name}: {exception.Message}");
            }
        }
        // The device is saved even after failed commands, so writes that went through before a
        // failure are kept.
        device.Save(devicePath);
    }

    private static void Run(string command)
    {
        // The cast runs for every command, so a handler without IFileDataHandler makes every
        // command fail, not only save and load.
        var file = (IFileDataHandler)handler;
        // With no space, IndexOf gives -1 and path is the whole command; only save and load use
        // it, e.g. "save out.xml" gives "out.xml".
        var path = command.Substring(command.IndexOf(' ') + 1);
        if (command == "show")
            Show();
        else if (command.Contains('='))
            Set(command.Split('=')[0], command.Split('=')[1]);
        else if (command == "correct")
            model.CorrectModelDelegate(model);
        else if (command == "read")
        {
            ReadDevice();
            model.Copy(handler.TempModel);
            // Copy sets the enabled flag without validating, so the read values are checked here
            // against the read flag.
            model.Validate();
        }
        else if (command == "write")
        {
            if (privileges.AllowEnabledWrite)
                handler.WriteEnabled();
            // Without the enabled write right the handler reads the device's enabled byte for the
            // checksum; without that read right too it throws ArgumentException, which Main
            // prints.
            if (privileges.AllowConfigurationWrite)
                handler.WriteConfiguration();
        }
        else if (command == "verify")
        {
            ReadDevice();
            var equal = model.EqualsViewModelFromDevice(handler.TempModel, true, true);
            Console.WriteLine(equal ? "verify: the device holds the model" : "verify: the device differs from the model");
        }
        else if (command.StartsWith("save "))
        {
            // An invalid model gives no items, so this check avoids writing an empty file.
            if (!file.IsDataValidForSaving())
            {
                Console.WriteLine("save: the model is not valid; nothing saved");
                return;
            }
            var data = file.GetFeatureData(true);
            var dataSet = new DataSet(data.FeatureId);
            foreach (var item in data.ItemData.Values)
                dataSet.Tables.Add(item.FeatureData);
            // The inline schema lets ReadXml restore the column types, a bool for Enabled and ints
            // for the values; without it the columns come back as strings.
            dataSet.WriteXml(path, XmlWriteMode.WriteSchema);
            Console.WriteLine($"save: {data.ItemData.Count} items to {path}");
        }
        else if (command.StartsWith("load "))
        {
            var dataSet = new DataSet();
            dataSet.ReadXml(path);
            var data = new FeatureData(handler.FeatureId, model.FeatureIdExtension, model.FeatureVersion);
            foreach (DataTable table in dataSet.Tables)
                data.ItemData.Add(table.TableName, new FeatureItemData { ItemName = table.TableName, FeatureData = table });
            // Incomplete data gives null, with the error reported through ErrorMessage, and the
            // model stays as it was.
            var loaded = file.SetFeatureData(data, true, true);
            if (loaded != null)
                model.Copy(loaded);
        }
        else if (command == "device")
        {
            foreach (var bank in device.Banks)
                Console.WriteLine($"bank {bank.Key}: " + string.Join(" ", bank.Value.Select(value => value.ToString("X2"))));
        }
        else
            throw new ArgumentException("unknown command");
    }

    /// <summary>Refreshes the temporary model from the model, then reads the device into it as the rights allow.</summary>
    private static void ReadDevice()
    {
        // Refreshing first means a part the rights don't let us read keeps the model's values, so
        // it copies back unchanged and verify counts it as equal.
        handler.TempModel.Copy(model);
        if (privileges.AllowEnabledRead)
            handler.ReadEnabled();
        if (privileges.AllowConfigurationRead)
            handler.ReadConfiguration();
    }

    private static void Set(string name, string value)
    {
        // A parameter's change validates the model by itself; the enabled switch does not.
        if (name == "Enabled")
        {
            // A bad value makes Parse throw and an unknown name throws KeyNotFoundException; Main
            // prints either.
            model.FeatureEnabled = bool.Parse(value);
            model.Validate();
        }
        else
            ((Parameter<int>)model.Parameters[name]).Value = int.Parse(value);
    }

    private static void Show()
    {
        var choices = new Dictionary<string, Dictionary<int, string>>
        {
            { FeatureSet.Fcc.TestId, FccViewModelDefaults.FccTestIds },
            { FeatureSet.Fcc.ZigBeeChannel, FccViewModelDefaults.FccZigbeeChannels },
        };
        Console.WriteLine($"Enabled: {model.FeatureEnabled}");
        foreach (Parameter<int> parameter in model.Parameters.Values)
        {
            // A value missing from its table shows only the number.
            var name = choices.TryGetValue(parameter.Name, out var names) && names.TryGetValue(parameter.Value, out var text) ? $" ({text})" : "";
            Console.WriteLine($"{parameter.ReadableName} ({parameter.Name}): {parameter.Value}{name} [{parameter.Min}..{parameter.Max}] {parameter.Status} {parameter.StatusMessage}");
        }
        Console.WriteLine($"Valid: {model.IsValid}");
    }
}
