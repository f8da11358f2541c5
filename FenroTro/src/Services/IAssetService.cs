namespace FenroTro.Services
{
    /// <summary>
    /// Platform asset access; declares no members yet.
    /// </summary>
    public interface IAssetService
    {
    }
}
