using FenroTro.Services;

namespace FenroTro.Droid.Services
{
    /// <summary>
    /// Declares no members of its own in this Android project.
    /// </summary>
    public class AssetService : IAssetService
    {
    }
}
