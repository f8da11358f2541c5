/*
 * Exposes the instance held by InfoSys through a static accessor; Init always returns true,
 * ShutDown does nothing, and Assert stays null.
 */
using FenroTro.AppLogic.Common;
using FenroTro.AppLogic.Systems;

namespace FenroTro.AppLogic.Data
{
    public class ProhibitedWordData
    {
        public static ProhibitedWordData Get { get { return InfoSys.Get.Prohibited_word_data; } }

        public object Assert { get; private set; } = null;

        public bool Init() { return true; }
        public void ShutDown(){}
    }
}
