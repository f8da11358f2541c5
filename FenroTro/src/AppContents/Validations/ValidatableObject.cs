/*
 * A non-bindable counterpart of ValidatableBindableObject, with the same rule list, error
 * collection and Validate flow. Value and Is_valid are plain virtual auto-properties that raise no
 * change notifications, which a subclass can override.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

namespace FenroTro.AppContents.Validations
{
    //IValidationRule<T> : type에 정의되어 있는 validation rule의 반환형을 한정함.
    public class ValidatableObject<T> : IValidity
    {
        private readonly List<IValidationRule<T>> _validations;
        public List<IValidationRule<T>> Validations => _validations;

        private readonly ObservableCollection<string> _errors;
        public ObservableCollection<string> Errors => _errors;

        public virtual T Value { get; set; }

        public virtual bool Is_valid { get; set; }

        public ValidatableObject()
        {
            Is_valid = true;
            _errors = new ObservableCollection<string>();
            _validations = new List<IValidationRule<T>>();

            Value = default(T);
        }

        /// <summary>
        /// Null or a value of another type leaves Value at default(T).
        /// </summary>
        public ValidatableObject(object value)
        {
            Is_valid = true;
            _errors = new ObservableCollection<string>();
            _validations = new List<IValidationRule<T>>();

            if (value is T)
            {
                Value = (T)value;
            }
        }

        /// <summary>
        /// Runs each rule once, in list order, on the current Value. Errors keeps one message per
        /// failing rule, duplicates included, and Is_valid is true only when no rule failed.
        /// </summary>
        public bool Validate()
        {
            Errors.Clear();

            IEnumerable<string> errors = _validations.Where(v => v.Check(Value) == false).Select(v => v.Validation_message);
            foreach (string error in errors)
                Errors.Add(error);

            Is_valid = !Errors.Any();

            return Is_valid;
        }
    }
}
