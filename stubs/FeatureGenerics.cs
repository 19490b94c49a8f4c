// Stand-in for the configuration tool's feature framework: its strings, its plug-in interfaces and
// its validator delegates, with only the members the plug-in and the example host call.
namespace FeatureGenerics
{
    public static class FeatureGenericStrings
    {
        public const string Validator_IncorrectModelProvided = "The view model must be a {0}.";
        public const string Script_FeatureValueNotWithinRange = "{0}; allowed: {1}.";
        public const string ViewModel_ValueOutOfRange = "{0} must lie between {1} and {2}.";
        public const string DataHandler_Error_NoData = "data";
        public const string DataHandler_Error_WithExplanation = "No {0} was given.";
        public const string DataHandler_Error_WhileReadingFeatureValues = "The feature values are not valid and can't be saved.";
        public const string DataHandler_Error_WhileLoadingFeatureValues = "The data of feature {0} is incomplete and can't be loaded.";
        public const string DataHandler_Error_ReadWrite = "{0}: {1}";
    }
}

namespace FeatureGenerics.Interfaces
{
    using CommLayer;
    using FeatureGenerics.DataHandler;
    using FeatureGenerics.Scripts;
    using FeatureGenerics.ViewModel;
    using Utility;

    /// <summary>The set of features of a device.</summary>
    public interface IFeatures
    {
    }

    /// <summary>What the tool asks of a feature plug-in.</summary>
    public interface IFeaturePlugin
    {
        FeatureScript GetScript(string scriptId, ICommunicationManager commManager, object specialParametersObject = null);

        FeatureViewModel GetViewModel(int featureVersion, string featureId = null, string readableName = null, object specialParametersObject = null);

        FeatureDataHandlerBase GetDataHandler(FeatureViewModel viewModel, IFeatures featureSet = null, PrivilegesData privilegesData = null);
    }
}

namespace FeatureGenerics.Validator
{
    using FeatureGenerics.ViewModel;

    public static class ViewModelValidator
    {
        /// <summary>Marks the statuses of a model's parameters.</summary>
        public delegate void ValidateModel(FeatureViewModel viewModel);

        /// <summary>Puts a model's values right.</summary>
        public delegate void CorrectModel(FeatureViewModel viewModel);
    }
}
