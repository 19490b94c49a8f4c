// Stand-in for the configuration tool's view model base: only the members the plug-in and the example
// host call, plus what copying, comparing and validating need.
namespace FeatureGenerics.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using FeatureGenerics.Validator;

    public enum ParameterStatus
    {
        Normal,
        Alert,
    }

    /// <summary>One named value of a feature.</summary>
    public abstract class Parameter
    {
        protected Parameter(string name, string readableName)
        {
            Name = name;
            ReadableName = readableName;
        }

        public event EventHandler ValueChanged;

        public string Name { get; }

        public string ReadableName { get; }

        public ParameterStatus Status { get; set; }

        public string StatusMessage { get; set; }

        protected void InvokeValueChanged()
        {
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Takes the value, range and status of another parameter of the same type.</summary>
        internal abstract void CopyFrom(Parameter source);

        internal abstract bool ValueEquals(Parameter other);

        /// <summary>Clears the status, then marks a value outside the range.</summary>
        internal abstract void ValidateRange();
    }

    public class Parameter<T> : Parameter where T : IComparable<T>
    {
        private T _value;

        public Parameter(string name, string readableName) : base(name, readableName)
        {
        }

        public T Value
        {
            get
            {
                return _value;
            }
            set
            {
                if (EqualityComparer<T>.Default.Equals(_value, value))
                {
                    return;
                }
                _value = value;
                InvokeValueChanged();
            }
        }

        public T Min { get; set; }

        public T Max { get; set; }

        internal override void CopyFrom(Parameter source)
        {
            var parameter = (Parameter<T>)source;
            Min = parameter.Min;
            Max = parameter.Max;
            Value = parameter.Value;
            Status = parameter.Status;
            StatusMessage = parameter.StatusMessage;
        }

        internal override bool ValueEquals(Parameter other)
        {
            return EqualityComparer<T>.Default.Equals(Value, ((Parameter<T>)other).Value);
        }

        internal override void ValidateRange()
        {
            Status = ParameterStatus.Normal;
            StatusMessage = null;
            if (Value.CompareTo(Min) < 0 || Value.CompareTo(Max) > 0)
            {
                Status = ParameterStatus.Alert;
                StatusMessage = string.Format(FeatureGenericStrings.ViewModel_ValueOutOfRange, ReadableName, Min, Max);
            }
        }
    }

    /// <summary>The values of one feature as the tool shows and edits them.</summary>
    public abstract class FeatureViewModel
    {
        protected FeatureViewModel(string featureId, string readableName, int featureVersion = 1, int? featureIdExtension = null)
        {
            FeatureId = featureId;
            ReadableName = readableName;
            FeatureVersion = featureVersion;
            FeatureIdExtension = featureIdExtension;
            HasEnabled = true;
        }

        /// <summary>Raised when the model changed; the flag tells whether the whole model was replaced.</summary>
        public event EventHandler<bool> ViewModelChanged;

        public string FeatureId { get; }

        public string ReadableName { get; }

        public int FeatureVersion { get; }

        public int? FeatureIdExtension { get; }

        public bool FeatureEnabled { get; set; }

        public bool HasEnabled { get; protected set; }

        public Dictionary<string, Parameter> Parameters { get; protected set; }

        public ViewModelValidator.ValidateModel ValidateModelDelegate { get; protected set; }

        public ViewModelValidator.CorrectModel CorrectModelDelegate { get; protected set; }

        /// <summary>True when no parameter is in alert.</summary>
        public bool IsValid => Parameters.Values.All(parameter => parameter.Status != ParameterStatus.Alert);

        public abstract object Clone();

        public abstract bool EqualsViewModelFromDevice(FeatureViewModel other, bool compareEnable, bool compareConfiguration);

        public abstract void InitializeParameterDictionary();

        /// <summary>Takes the enabled flag and, per parameter key, the value, range and status.</summary>
        public virtual void Copy(FeatureViewModel model)
        {
            FeatureEnabled = model.FeatureEnabled;
            foreach (var parameter in Parameters)
            {
                parameter.Value.CopyFrom(model.Parameters[parameter.Key]);
            }
        }

        /// <summary>Marks every value outside its range, then runs the model's own rules.</summary>
        public void Validate()
        {
            foreach (var parameter in Parameters.Values)
            {
                parameter.ValidateRange();
            }
            ValidateModelDelegate?.Invoke(this);
        }

        protected bool EqualsWithParams(FeatureViewModel other, bool compareEnable, bool compareConfiguration)
        {
            if (compareEnable && FeatureEnabled != other.FeatureEnabled)
            {
                return false;
            }
            return !compareConfiguration || Parameters.All(parameter => parameter.Value.ValueEquals(other.Parameters[parameter.Key]));
        }

        protected void InvokeViewModelChanged(bool wholeModel)
        {
            ViewModelChanged?.Invoke(this, wholeModel);
        }

        protected void SubscribeEvents()
        {
            foreach (var parameter in Parameters.Values)
            {
                parameter.ValueChanged += OnParameterValueChanged;
            }
        }

        protected void UnsubscribeEvents()
        {
            foreach (var parameter in Parameters.Values)
            {
                parameter.ValueChanged -= OnParameterValueChanged;
            }
        }

        private void OnParameterValueChanged(object sender, EventArgs e)
        {
            Validate();
            InvokeViewModelChanged(false);
        }
    }
}
