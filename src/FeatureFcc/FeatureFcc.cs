/*
 * Connects the Fcc feature to the generic plugin interface. It hands out a configuration script, a
 * view model and a data handler for FeatureSet.Fcc.
 */
using CommLayer;
using DeviceLayerInterface;
using FeatureGenerics.DataHandler;
using FeatureGenerics.Interfaces;
using FeatureGenerics.Scripts;
using FeatureGenerics.ViewModel;
using NetworkLayout;
using Utility;
namespace FeatureFcc
{
    public class FeatureFcc : IFeaturePlugin
    {
        public string FeatureId => FeatureSet.Fcc.FeatureId;

        public FeatureScript GetScript(string scriptId, ICommunicationManager commManager, object specialParametersObject = null)
        {
            // ConfigureScript is the only script id that gets a DeviceConfigSync. Any other id,
            // including null, returns null.
            switch (scriptId)
            {
                case FeatureSet.Fcc.ConfigureScript:
                    return new DeviceConfigSync(commManager);

                default:
                    return null;
            }
        }

        public FeatureViewModel GetViewModel(int featureVersion, string featureId = null, string readableName = null, object specialParametersObject = null)
        {
            // The featureId, readableName and specialParametersObject arguments are ignored. The
            // id and name always come from FeatureSet.Fcc.
            return new FccViewModel(FeatureSet.Fcc.FeatureId, FeatureSet.Fcc.ShortName, featureVersion);
        }

        public void InitializeViewModel(IDeviceProperties properties, FeatureViewModel viewModel, NetworkNode readNode = null)
        {
            // Do not implement
        }

        public FeatureDataHandlerBase GetDataHandler(FeatureViewModel viewModel, IFeatures featureSet = null, PrivilegesData privilegesData = null)
        {
            // The featureSet argument is not passed on. Only the view model and the privileges go
            // to the handler.
            return new FccFeatureDataHandler(viewModel, privilegesData);
        }
    }
}
