/*
 * Registers an empty Android implementation of the asset service for dependency lookup.
 */
using FenroTro.Services;
using Xamarin.Forms;

[assembly: Dependency(typeof(FenroTro.Droid.Services.AssetService))]

namespace FenroTro.Droid.Services
{
    public class AssetService : IAssetService
    {
    }
}
