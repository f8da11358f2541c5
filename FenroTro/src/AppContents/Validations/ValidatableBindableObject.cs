/*
 * A bindable value wrapper with a list of rules. Callers add rules to Validations, set Value, then
 * call Validate, which refills Errors with the message of each failing rule and sets Is_valid.
 * Value and Is_valid raise property changes for bindings. Setting Value does not validate by
 * itself, so Is_valid keeps its last computed result.
 */
using Xamarin.Essentials;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Linq;
using System.Collections.ObjectModel;

namespace FenroTro.AppContents.Validations
{
    public class ValidatableBindableObject<T> : BindableObject, IValidity
    {
        private readonly List<IValidationRule<T>> _validations;
        public List<IValidationRule<T>> Validations => _validations;

        private readonly ObservableCollection<string> _errors;



        public ObservableCollection<string> Errors => _errors;

        private T _value;
        public T Value
        {
            get => _value;
            set
            {
                _value = value;
                OnPropertyChanged(nameof(Value));
            }
        }

        private bool _is_valid;
        public bool Is_valid
        {
            get => _is_valid;
            set
            {
                _is_valid = value;
                OnPropertyChanged(nameof(Is_valid));
            }
        }

        public ValidatableBindableObject()
        {
            _is_valid = true;
            _errors = new ObservableCollection<string>();
            _validations = new List<IValidationRule<T>>();
        }

        /// <summary>
        /// The value is stored only when it is a T; null or an object of another type leaves Value
        /// at default(T) without any error.
        /// </summary>
        public ValidatableBindableObject(object value)
        {
            _is_valid = true;
            _errors = new ObservableCollection<string>();
            _validations = new List<IValidationRule<T>>();
            
            if (value is T)
            {
                Value = (T)value;
            }
        }

        public bool Validate()
        {
            // Errors is cleared and refilled in place, so bound views see a reset followed by one
            // add per failing rule. Each rule runs once, in list order.
            Errors.Clear();

            IEnumerable<string> errors = _validations.Where(v => v.Check(Value) == false).Select(v => v.Validation_message);
            foreach (string error in errors)
                Errors.Add(error);

            // With no rules there are no errors, so an empty Validations list always validates as
            // true.
            Is_valid = !Errors.Any();

            return Is_valid;
        }
    }
}
