/*
 * A rule that checks a value of T and holds a message string.
 */
namespace FenroTro.AppContents.Validations
{
    public interface IValidationRule<T>
    {
        string Validation_message { get; set; }
        bool Check(T value);
    }
}
