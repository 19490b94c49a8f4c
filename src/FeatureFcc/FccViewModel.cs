namespace FeatureFcc
{
    using FeatureGenerics.ViewModel;

    /// <summary>
    /// Main ViewModel class for the FCC feature
    /// </summary>
    public sealed class FccViewModel : FccViewModelData
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="featureId">ID of the FCC Feature</param>
        /// <param name="readableName">Readable name of the Feature</param>  
        /// <param name="featureVersion">The version of the current feature</param>
        /// <param name="featureIdExtension">Version of the feature</param>
        public FccViewModel(string featureId, string readableName, int featureVersion = 1, int? featureIdExtension = null)
            : base(featureId, readableName, featureVersion, featureIdExtension)
        {
            // Subscribing in the constructor pairs with the unsubscribe and resubscribe in Copy,
            // so there is only ever one active subscription.
            SubscribeEvents();
        }

        /// <summary>
        /// Copies the view model passed in to update the visual elements
        /// </summary>
        /// <param name="model">The FeatureViewModel to update the visual elements with</param>
        public override void Copy(FeatureViewModel model)
        {
            // Events are detached while the base copy replaces the state, so copying doesn't raise
            // a change handler for every field it overwrites.
            UnsubscribeEvents();
            base.Copy(model);
            // They are attached again before the single change notification, so later updates
            // still reach the view.
            SubscribeEvents();
            // One notification is raised after the whole copy finishes, so the view refreshes once
            // with consistent data.
            InvokeViewModelChanged(true);
        }
    }
}
