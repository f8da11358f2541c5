/*
 * Names of embedded resource files relative to the FenroTro.AppRes. root, plus a helper that
 * builds the embedded path of a data file. The helper returns either an encrypted .cml name or a
 * plain .xml name placed under a src segment.
 */
using System;

namespace FenroTro.AppLogic.Common
{
    public class ResFilePath
    {
        public const string EMBEDDED_FILE_PATH_RES_ROOT = "FenroTro.AppRes.";
        public const string EMBEDDED_FILE_PATH_CONFIG_XML = "config.xml";
        public const string EMBEDDED_FILE_PATH_CONFIG_DEV_XML = "config_development.xml";

        public const string EMBEDDED_FILE_PATH_SERVER_API = "data.server_api";
        public const string EMBEDDED_FILE_PATH_SERVER_API_META = "data.server_api_meta";
        public const string EMBEDDED_FILE_PATH_USER_DATA_SCHEMA = "data.user_data_schema";
        public const string EMBEDDED_FILE_PATH_DATA_TABLE_ROOT = "cdb.";
        public const string EMBEDDED_FILE_PATH_TABLE_LIST = "cdb.cdb_list";
        public const string EMBEDDED_FILE_PATH_FORBIDDEN_WORD_CSV = "forbidden_word.csv";
        public const string EMBEDDED_FILE_PATH_AUDIO_ROOT = "sound.";
        public const string EMBEDDED_FILE_PATH_AUDIO_ALARM_1 = "audio_alarm_1.mp3";

        public const string XML_FILE_EXT = ".xml";
        public const string CML_FILE_EXT = ".cml";
        public const string SRC_FOLDER = "src";


        /// <summary>
        /// file_name must contain a dot when is_encrypt is false. With no dot, IndexOf gives -1 and
        /// Substring(-1) throws.
        /// </summary>
        public static string GetEmbeddedEncryptFilePath(string file_name, bool is_encrypt)
        {
            string ret_path;

            if (is_encrypt)
            {
                ret_path = file_name + CML_FILE_EXT;
            }
            else
            {
                // Worked case: "data.server_api" has its dot at index 4, giving "data." + "src" +
                // ".server_api" + ".xml" = "data.src.server_api.xml". With is_encrypt true the
                // result is "data.server_api.cml".
                int dot_index = file_name.IndexOf('.');
                ret_path = file_name.Substring(0, dot_index + 1);
                ret_path = ret_path + SRC_FOLDER;
                ret_path = ret_path + file_name.Substring(dot_index);
                ret_path = ret_path + XML_FILE_EXT;
            }

            return ret_path;
        }
    }
}
