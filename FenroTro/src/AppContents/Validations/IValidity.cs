/*
 * A settable flag that reports whether something currently passes validation.
 */
namespace FenroTro.AppContents.Validations
{
    public interface IValidity
    {
        bool Is_valid                   { get; set; }
    }
}
