/*
 * Checks an FccViewModelData for transmit power and ZigBee channel values that differ from their
 * defaults under test IDs 4 and 5. One method only flags them with alert messages, and the other
 * resets them before running the model's own validation. Both methods reject any other view model
 * type with an ArgumentException.
 */
using System;
using FeatureGenerics;
using FeatureGenerics.ViewModel;

namespace FeatureFcc
{
	internal static class FccViewModelValidator
	{
		private const int TESTID_RECEIVE_ONLY_TEST = 3;
		private const int TESTID_LIGHT_OUTPUT_TEST = 4;

		/// <summary>
		/// Only raises alerts and messages and never changes values or clears earlier statuses.
		/// Nothing is checked when the feature is disabled.
		/// </summary>
		internal static void MarkParameterStatuses(FeatureViewModel viewModel)
		{
			FccViewModelData fccViewModelData = viewModel as FccViewModelData;
			if (fccViewModelData == null)
			{
				throw new ArgumentException(string.Format(FeatureGenericStrings.Validator_IncorrectModelProvided, typeof(FccViewModelData).FullName));
			}
			if (fccViewModelData.FeatureEnabled)
			{
				int testId = fccViewModelData.TestId.Value;
				if ((testId == TESTID_LIGHT_OUTPUT_TEST || testId == 5) && fccViewModelData.TxPower.Value != fccViewModelData.TxPowerDefaultValue)
				{
					fccViewModelData.TxPower.Status = ParameterStatus.Alert;
					fccViewModelData.TxPower.StatusMessage = string.Format(Strings.TxPowerDefaultRequiredMessage, fccViewModelData.TxPowerDefaultValue, FccViewModelDefaults.FccTestIds[fccViewModelData.TestId.Value]);
				}
				if (fccViewModelData.TestId.Value == 5)
				{
					if (fccViewModelData.ZigBeeChannel.Value != fccViewModelData.ZigBeeChannelDefaultValue)
					{
						fccViewModelData.ZigBeeChannel.Status = ParameterStatus.Alert;
						// The message looks up the default channel in FccZigbeeChannels, so
						// ZigBeeChannelDefaultValue must be a key there.
						fccViewModelData.ZigBeeChannel.StatusMessage = string.Format(Strings.ZigBeeChannelDefaultRequiredMessage, FccViewModelDefaults.FccZigbeeChannels[fccViewModelData.ZigBeeChannelDefaultValue], FccViewModelDefaults.FccTestIds[fccViewModelData.TestId.Value]);
					}
				}
			}
		}

		/// <summary>
		/// Unlike MarkParameterStatuses, this ignores FeatureEnabled and corrects values instead of
		/// flagging them.
		/// </summary>
		internal static void ApplyDefaultsAndValidate(FeatureViewModel viewModel)
		{
			FccViewModelData fccViewModelData = viewModel as FccViewModelData;
			if (fccViewModelData == null)
			{
				throw new ArgumentException(string.Format(FeatureGenericStrings.Validator_IncorrectModelProvided, typeof(FccViewModelData).FullName));
			}
			int testId = fccViewModelData.TestId.Value;
			if ((testId == TESTID_LIGHT_OUTPUT_TEST || testId == 5) && fccViewModelData.TxPower.Value != fccViewModelData.TxPowerDefaultValue)
			{
				fccViewModelData.SetTxPowerToDefaultValue();
			}
			if (fccViewModelData.TestId.Value == 5 && fccViewModelData.ZigBeeChannel.Value != fccViewModelData.ZigBeeChannelDefaultValue)
			{
				fccViewModelData.SetZigBeeChannelToDefault();
			}
			// Runs after the resets, so validation sees the corrected values.
			fccViewModelData.Validate();
		}
	}
}
