// Stand-in for the configuration tool's feature data handler base and feature data file types:
// only the members the plug-in and the example host call.
namespace FeatureGenerics.DataHandler
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using FeatureGenerics.Scripts;
    using FeatureGenerics.ViewModel;
    using NetworkLayout;

    /// <summary>Saves and loads a feature's values.</summary>
    public interface IFileDataHandler
    {
        FeatureData GetFeatureData(bool allowSaving);

        FeatureViewModel SetFeatureData(FeatureData data, bool allowLoadingEnabled, bool allowLoadingConfiguration);

        bool IsDataValidForSaving();
    }

    /// <summary>One feature's part of a data file.</summary>
    public class FeatureData
    {
        public FeatureData(string featureId, int? featureIdExtension, int featureVersion)
        {
            FeatureId = featureId;
            FeatureIdExtension = featureIdExtension;
            FeatureVersion = featureVersion;
        }

        public string FeatureId { get; }

        public int? FeatureIdExtension { get; }

        public int FeatureVersion { get; }

        public Dictionary<string, FeatureItemData> ItemData { get; } = new Dictionary<string, FeatureItemData>();
    }

    public class FeatureItemData
    {
        public string ItemName { get; set; }

        public DataTable FeatureData { get; set; }
    }

    /// <summary>Moves a feature's values between its view model and the device.</summary>
    public abstract class FeatureDataHandlerBase
    {
        private FeatureScript _script;

        protected FeatureDataHandlerBase(FeatureViewModel model, string featureId)
        {
            Model = model;
            FeatureId = featureId;
            TempModel = (FeatureViewModel)model.Clone();
        }

        /// <summary>Raised with a message and the exception behind it, if any.</summary>
        public event Action<string, Exception> ErrorMessage;

        public string FeatureId { get; }

        public FeatureViewModel Model { get; }

        /// <summary>The model that device reads fill.</summary>
        public FeatureViewModel TempModel { get; }

        public FeatureScript Script
        {
            get
            {
                return _script;
            }
            set
            {
                _script = value;
                _script.FeatureDataReceived += HandleFeatureDataReceived;
            }
        }

        public NetworkNode ReadNode { get; set; }

        public NetworkNode WriteNode { get; set; }

        public abstract void HandleFeatureDataReceived(string featureName);

        public abstract void ReadEnabled();

        public abstract void ReadConfiguration();

        public abstract void WriteEnabled();

        public abstract void WriteConfiguration();

        protected void InvokeErrorMessage(string message, Exception exception)
        {
            ErrorMessage?.Invoke(message, exception);
        }

        /// <summary>Runs the function, then what it queued on the script; an exception becomes an error of the table.</summary>
        protected void ExecuteReadWriteFunction(Action function, string table)
        {
            try
            {
                function();
                Script.ExecuteQueue();
            }
            catch (Exception exception)
            {
                InvokeErrorMessage(string.Format(FeatureGenericStrings.DataHandler_Error_ReadWrite, table, exception.Message), exception);
            }
        }
    }
}
