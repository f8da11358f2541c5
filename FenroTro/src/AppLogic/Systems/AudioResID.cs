/*
 * Identifies audio resources; SOUND_ALARM_1, with value 0, is the only member.
 */
namespace FenroTro.AppLogic.Systems
{
    public enum AudioResID
    {
        SOUND_ALARM_1 = 0
    }
}
