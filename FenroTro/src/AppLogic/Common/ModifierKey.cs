/*
 * Names the modifier strings "not_exist_data" and "set_most_similar_user" as constants.
 */
namespace FenroTro.AppLogic.Common
{
    public class ModifierKey
    {
        public const string NOT_EXIST_DATA = "not_exist_data";
        public const string SET_MOST_SIMILAR_USER = "set_most_similar_user";
        public ModifierKey() {}
    }
}
