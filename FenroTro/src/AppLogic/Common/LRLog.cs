/*
 * Logging entry point: a singleton type with a static, format-style Format method.
 */
using Xamarin.Forms;

namespace FenroTro.AppLogic.Common
{
    public class LRLog : Singleton<LRLog>
    {
        public static void Format(string format, params object[] args)
        {
        }
    }
}
