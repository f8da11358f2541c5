/*
 * Creates and deletes the subsystems for AppLogicSystems and holds the app-side factory.
 * RegistAppFactory runs the given factory's Init and keeps the factory only on success, and
 * ShutDown shuts it down through DeleteAppFactory. Each Create* method constructs one system and
 * runs its Init, returning the instance, or null when Init returns false, which
 * AppLogicSystems.Init treats as a reason to tear everything down. Each Delete* method calls that
 * system's ShutDown and ignores null.
 */
using FenroTro.AppLogic.Common;

/**
 * Description : ファクトリーシステム
 */
namespace FenroTro.AppLogic.Systems
{
    /// <summary>
    /// ファクトリーシステムクラス
    /// </summary>
    public class FactorySys
    {
        /// <summary>
        /// FactorySysを取得する
        /// </summary>
        public static FactorySys Get { get { return AppLogicSystems.Instance.Factory_sys; } }

        // アプリ側ファクトリィ
        private IAppFactory _app_factory = null;

        /// <summary>
        /// アプリ側ファクトリィアクセサ
        /// </summary>
        public IAppFactory App_factory {
            // Null until RegistAppFactory succeeds.
            get { return _app_factory; }
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        public bool Init()
        {
            // There is no state to prepare, so this always succeeds.
            return true;
        }

        /// <summary>
        /// 終了処理
        /// </summary>
        public void ShutDown()
        {
            // Only the app factory is shut down here; AppLogicSystems deletes the individual
            // systems through the Delete* methods before calling this.
            DeleteAppFactory();
        }

        /// <summary>
        /// アプリ側のファクトリィを登録する
        /// </summary>
        /// <param name="app_factory">アプリ側のファクトリィ</param>
        public bool RegistAppFactory(IAppFactory app_factory)
        {
            if (app_factory == null)
            {
                // A null factory is rejected, and any earlier registration is left as it was.
                return false;
            }

            // 初期化に失敗したら登録しない
            if (!app_factory.Init())
            {
                // A factory whose Init fails is not stored, so _app_factory keeps its previous
                // value, which is null on the first registration.
                return false;
            }

            // 正常に初期化をされているので登録する
            _app_factory = app_factory;

            return true;
        }

        /// <summary>
        /// アプリ側のファクトリィを終了する
        /// </summary>
        public void DeleteAppFactory()
        {
            // The factory is shut down, but _app_factory keeps its reference, so App_factory still
            // returns it afterwards.
            if(_app_factory != null)
            {
                // 終了処理
                _app_factory.ShutDown();
            }
        }

        //--------------------------------------------------
        // 以下、各種オブジェクト生成処理
        //--------------------------------------------------

        /// <summary>
        /// Info系共通システムを生成する
        /// </summary>
        /// <returns>生成したオブジェクトを返す : 生成失敗した場合nullを返す</returns>
        public InfoSys CreateInfoSys()
        {
            InfoSys info_sys = new InfoSys();
            if (info_sys == null)
            {
                return null;
            }
            // If Init fails, the half-initialised object is shut down and null is returned.
            if (!info_sys.Init())
            {
                info_sys.ShutDown();
                return null;
            }
            // Returned only after both construction and Init have succeeded.
            return info_sys;
        }

        /// <summary>
        /// Info系共通システムを削除する
        /// </summary>
        public void DeleteInfoSys(InfoSys info_sys)
        {
            // Null is ignored so that AppLogicSystems.ShutDown can pass fields that were never
            // created; every Delete* method below does the same.
            if (info_sys == null)
            {
                return;
            }
            info_sys.ShutDown();
        }


        /// <summary>
        /// UIシステムを生成する
        /// </summary>
        /// <returns>生成したオブジェクトを返す : 生成失敗した場合nullを返す</returns>
        public UISys CreateUISys()
        {
            UISys ui_sys = new UISys();
            if (ui_sys == null)
            {
                return null;
            }
            // On Init failure null is returned without calling ShutDown on the new instance; the
            // Create* methods below follow the same pattern.
            if (!ui_sys.Init())
            {
                return null;
            }
            return ui_sys;
        }

        /// <summary>
        /// UIシステムを削除する
        /// </summary>
        public void DeleteUISys(UISys ui_sys)
        {
            if (ui_sys == null)
            {
                return;
            }
            // Deleting only shuts the system down; the caller still holds its reference.
            ui_sys.ShutDown();
        }

        /// <summary>
        /// メタ情報管理系共通システムを生成する
        /// </summary>
        /// <returns>生成したオブジェクトを返す : 生成失敗した場合nullを返す</returns>
        public MetaInfoSys CreateMetaInfoSys()
        {
            MetaInfoSys meta_info_sys = new MetaInfoSys();
            if (meta_info_sys == null)
            {
                return null;
            }
            if (!meta_info_sys.Init())
            {
                return null;
            }
            return meta_info_sys;
        }

        /// <summary>
        /// メタ情報管理系共通システムを削除する
        /// </summary>
        public void DeleteMetaInfoSys(MetaInfoSys meta_info_sys)
        {
            if (meta_info_sys == null)
            {
                return;
            }
            meta_info_sys.ShutDown();
        }

        /// <summary>
        /// 音声システムを生成する
        /// </summary>
        /// <returns>生成したオブジェクトを返す : 生成失敗した場合nullを返す</returns>
        public AudioSys CreateAudioSys()
        {
            AudioSys audio_sys = new AudioSys();
            if (audio_sys == null)
            {
                return null;
            }
            if (!audio_sys.Init())
            {
                return null;
            }
            return audio_sys;
        }

        /// <summary>
        /// 音声システムを削除する
        /// </summary>
        public void DeleteAudioSys(AudioSys audio_sys)
        {
            if (audio_sys == null)
            {
                return;
            }
            audio_sys.ShutDown();
        }

        /// <summary>
        /// サーバーに対して通信を行うシステムを生成する
        /// </summary>
        /// <returns>生成したオブジェクトを返す : 生成失敗した場合nullを返す</returns>
        public ServerConnectorSys CreateServerConnectorSys()
        {
            ServerConnectorSys server_connector_sys = new ServerConnectorSys();
            if (server_connector_sys == null)
            {
                return null;
            }
            if (!server_connector_sys.Init())
            {
                return null;
            }
            return server_connector_sys;
        }

        /// <summary>
        /// サーバーに対して通信を行うシステムを削除する
        /// </summary>
        public void DeleteServerConnectorSys(ServerConnectorSys server_connector_sys)
        {
            if (server_connector_sys == null)
            {
                return;
            }
            server_connector_sys.ShutDown();
        }

        /// <summary>
        /// サーバーと頻繁に通信して情報を更新するシステムを生成する
        /// </summary>
        /// <returns>生成したオブジェクトを返す : 生成失敗した場合nullを返す</returns>
        public ServerCommunicatorSys CreateServerCommunicatorSys()
        {
            ServerCommunicatorSys server_communicator_sys = new ServerCommunicatorSys();
            if (server_communicator_sys == null)
            {
                return null;
            }
            if (!server_communicator_sys.Init())
            {
                return null;
            }
            return server_communicator_sys;
        }

        /// <summary>
        /// サーバーと頻繁に通信して情報を更新するシステムを削除する
        /// </summary>
        public void DeleteServerCommunicatorSys(ServerCommunicatorSys server_communicator_sys)
        {
            if (server_communicator_sys == null)
            {
                return;
            }
            server_communicator_sys.ShutDown();
        }
    }
}
