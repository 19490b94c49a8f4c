/*
 * Builds and holds the Fcc feature's settings as four integer parameters (test id, ZigBee channel,
 * transmit power, light level), stored in the base class's Parameters dictionary under the
 * FeatureSet.Fcc keys. The public constructor fills that dictionary and then sets each parameter's
 * range and starting value. The private constructor, used by Clone, fills it and then takes values
 * from another model. Both constructors wire validation and correction to FccViewModelValidator.
 * The typed properties read the dictionary back, so it must be filled before any of them is used.
 */
using System;
using System.Collections.Generic;
using FeatureGenerics.ViewModel;
using Utility;
using FeatureGenerics.Validator;

namespace FeatureFcc
{
    public class FccViewModelData : FeatureViewModel
    {
        /// <summary>
        /// Order matters: InitializeDefaults indexes Parameters by key, so
        /// InitializeParameterDictionary must run first or the lookups throw KeyNotFoundException.
        /// </summary>
        public FccViewModelData(string featureId, string readableName, int featureVersion = 1, int? featureIdExtension = null)
          : base(featureId, readableName, featureVersion: featureVersion, featureIdExtension: featureIdExtension)
        {
            ValidateModelDelegate = new ViewModelValidator.ValidateModel(FccViewModelValidator.MarkParameterStatuses);
            CorrectModelDelegate = new ViewModelValidator.CorrectModel(FccViewModelValidator.ApplyDefaultsAndValidate);
            InitializeParameterDictionary();
            InitializeDefaults();
        }

        /// <summary>
        /// InitializeDefaults is not run here; parameter values come from base.Copy of the source.
        /// Calling base.Copy rather than the override also skips the change notification.
        /// </summary>
        private FccViewModelData(FccViewModelData model)
            : base(model.FeatureId, model.ReadableName, model.FeatureVersion, model.FeatureIdExtension)
        {
            ValidateModelDelegate = new ViewModelValidator.ValidateModel(FccViewModelValidator.MarkParameterStatuses);
            CorrectModelDelegate = new ViewModelValidator.CorrectModel(FccViewModelValidator.ApplyDefaultsAndValidate);
            InitializeParameterDictionary();
            base.Copy(model);
        }

        /// <summary>
        /// The channel default that InitializeDefaults sets; must lie within the 6 to 7 range.
        /// </summary>
        public int ZigBeeChannelDefaultValue
        {
            get
            {
                return 6;
            }
        }

        /// <summary>
        /// The transmit power default that InitializeDefaults sets; must lie within the 1 to 15
        /// range.
        /// </summary>
        public int TxPowerDefaultValue
        {
            get
            {
                return 14;
            }
        }

        /// <summary>
        /// Casts the stored entry, so a parameter stored under this key with another type would
        /// throw InvalidCastException.
        /// </summary>
        public Parameter<int> TestId
        {
            get
            {
                return (Parameter<int>)Parameters[FeatureSet.Fcc.TestId];
            }
        }

        public Parameter<int> ZigBeeChannel
        {
            get
            {
                return (Parameter<int>)Parameters[FeatureSet.Fcc.ZigBeeChannel];
            }
        }

        public Parameter<int> TxPower
        {
            get
            {
                return (Parameter<int>)Parameters[FeatureSet.Fcc.TxPower];
            }
        }

        public Parameter<int> LightLevel
        {
            get
            {
                return (Parameter<int>)Parameters[FeatureSet.Fcc.LightLevel];
            }
        }

        /// <summary>
        /// Puts transmit power back to 14, the same start value InitializeDefaults gives it.
        /// </summary>
        public void SetTxPowerToDefaultValue()
        {
            TxPower.Value = TxPowerDefaultValue;
        }

        /// <summary>
        /// Puts the channel back to 6, the lower end of its 6 to 7 range.
        /// </summary>
        public void SetZigBeeChannelToDefault()
        {
            ZigBeeChannel.Value = ZigBeeChannelDefaultValue;
        }

        /// <summary>
        /// Returns a new instance through the private copy constructor, so the copy has its own
        /// Parameters dictionary.
        /// </summary>
        public override object Clone()
        {
            return new FccViewModelData(this);
        }

        /// <summary>
        /// Compares the current object with another.
        /// </summary>
        public override bool EqualsViewModelFromDevice(FeatureViewModel other, bool compareEnable, bool compareConfiguration)
        {
            if (!(other is FccViewModelData model))
            {
                return true;
            }

            // Only the base comparison runs, and the two flags choose whether the enabled state
            // and the configuration take part.
            return EqualsWithParams(model, compareEnable, compareConfiguration);
        }

        /// <summary>
        /// Copies the passed in values.
        /// </summary>
        public override void Copy(FeatureViewModel model)
        {
            // A null model also fails the is test and raises this exception.
            if (!(model is FccViewModelData))
            {
                throw new ArgumentException("Model must be FccViewModelData");
            }

            base.Copy(model);

            // Raised after the values are copied, so listeners see the new values.
            InvokeViewModelChanged(true);
        }

        /// <summary>
        /// Sealed, so the call from both constructors always runs this version; each call replaces
        /// Parameters with a new dictionary.
        /// </summary>
        public sealed override void InitializeParameterDictionary()
        {
            Parameters = new Dictionary<string, Parameter>()
            {
                { FeatureSet.Fcc.TestId, new Parameter<int>(FeatureSet.Fcc.TestId, Strings.TestIdLabel) },
                { FeatureSet.Fcc.ZigBeeChannel, new Parameter<int>(FeatureSet.Fcc.ZigBeeChannel, Strings.ZigBeeChannelLabel) },
                { FeatureSet.Fcc.TxPower, new Parameter<int>(FeatureSet.Fcc.TxPower, Strings.TxPowerLabel) },
                { FeatureSet.Fcc.LightLevel, new Parameter<int>(FeatureSet.Fcc.LightLevel, Strings.LightLevelLabel) }
            };
        }

        /// <summary>
        /// Ranges and starting values: TestId 0 to 5, starts at 0; ZigBeeChannel 6 to 7, starts at
        /// 6; TxPower 1 to 15, starts at 14; LightLevel 1 to 8, starts at 8.
        /// </summary>
        private void InitializeDefaults()
        {
            // A newly built model starts with the feature turned on.
            FeatureEnabled = true;
            ((Parameter<int>)Parameters[FeatureSet.Fcc.TestId]).Max = 5;
            ((Parameter<int>)Parameters[FeatureSet.Fcc.TestId]).Min = 0;
            ((Parameter<int>)Parameters[FeatureSet.Fcc.TestId]).Value = 0;
            ((Parameter<int>)Parameters[FeatureSet.Fcc.ZigBeeChannel]).Max = 7;
            ((Parameter<int>)Parameters[FeatureSet.Fcc.ZigBeeChannel]).Min = 6;
            ((Parameter<int>)Parameters[FeatureSet.Fcc.ZigBeeChannel]).Value = ZigBeeChannelDefaultValue;
            ((Parameter<int>)Parameters[FeatureSet.Fcc.TxPower]).Max = 15;
            ((Parameter<int>)Parameters[FeatureSet.Fcc.TxPower]).Min = 1;
            ((Parameter<int>)Parameters[FeatureSet.Fcc.TxPower]).Value = TxPowerDefaultValue;
            ((Parameter<int>)Parameters[FeatureSet.Fcc.LightLevel]).Max = 8;
            ((Parameter<int>)Parameters[FeatureSet.Fcc.LightLevel]).Min = 1;
            ((Parameter<int>)Parameters[FeatureSet.Fcc.LightLevel]).Value = 8;
        }
    }
}
