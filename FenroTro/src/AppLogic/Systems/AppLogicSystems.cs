/*
 * Builds and tears down the app's shared subsystems behind one singleton. Create fetches Instance
 * and runs Init, which initializes Config, creates the factory system, registers an AppFactoryImp
 * on it, then asks the factory for the info, UI, meta-info, audio, server-connector and
 * server-communicator systems in that order, and finally registers the communicator as a handler
 * on the connector. Any failing step calls ShutDown and returns false, so Is_create_sys is set
 * only after full success. Release runs the same ShutDown, and other code reaches each system
 * through the read-only properties, for example AudioSys.Get and FactorySys.Get.
 */
using FenroTro.AppContents;
using FenroTro.AppLogic.Common;

/**
role : AppLogicの各種システムを管理するクラス
 */
namespace FenroTro.AppLogic.Systems
{
    /// <summary>
    /// AppLogicの各種システムを管理するクラス
    /// </summary>
    public class AppLogicSystems : Singleton<AppLogicSystems>
    {
        // アプリファクトリーシステム参照
        public AppLogic.Systems.FactorySys Factory_sys
        {
            // Each accessor returns null until Init reaches that system's creation step; ShutDown
            // does not clear the fields, so after Release they still return the shut-down
            // instances.
            get { return _factory_sys; }
        }

        // Info系共通システム参照
        public InfoSys Info_sys
        {
            get { return _info_sys; }
        }

        // メタ情報管理系共通システム参照
        public MetaInfoSys Meta_info_sys
        {
            get { return _meta_info_sys; }
        }

        // 音声システム
        public AudioSys Audio_sys
        {
            get { return _audio_sys; }
        }

        // サーバーに対して通信を行うシステム参照
        public ServerConnectorSys Server_connector_sys
        {
            get { return _server_connector_sys; }
        }

        // サーバーと頻繁に通信して情報を更新するシステム参照
        public ServerCommunicatorSys Server_communicator_sys
        {
            get { return _server_communicator_sys; }
        }

        // UISys参照
        public UISys UI_sys
        {
            get { return _ui_sys; }
        }

        /// <summary>
        /// AppLogicSystems生成状態
        /// </summary>
        public bool Is_create_sys { get; private set; }

        /// <summary>
        /// AppLogicSystemsの生成処理 : 事前にCurAppを登録しておく
        /// </summary>
        public static void Create()
        {
            // 作成済みならスキップ
            if (IsCreated())
            {
                // Init is skipped when IsCreated reports that the systems already exist.
                return;
            }

            // AppLogicSystems作成
            AppLogicSystems als = Instance;
            // Without an instance nothing is built and Is_create_sys stays false.
            if (als == null)
            {
                return;
            }

            // Init has already run ShutDown on every failure path, so nothing half-built is left
            // here to clean up.
            if (!als.Init())
            {
                return;
            }

            // AppLogicSystems作成済み
            als.Is_create_sys = true;
        }

        /// <summary>
        /// AppLogicSystemsの解放処理
        /// </summary>
        public static void Release()
        {
            // 生成済みか？
            if (!IsCreated())
            {
                return;
            }

            AppLogicSystems als = Instance;

            // Uses the same ShutDown that Init calls on failure, so the teardown order is defined
            // in one place.
            als.ShutDown();

            als.SetNotRecreate();
        }

        // アプリファクトリーシステム
        private FenroTro.AppLogic.Systems.FactorySys _factory_sys = null;

        // Info系共通システム
        private InfoSys _info_sys = null;

        // メタ情報管理系共通システム
        private MetaInfoSys _meta_info_sys = null;

        // 音声システム
        private AudioSys _audio_sys = null;

        // サーバーに対して通信を行うシステム
        private ServerConnectorSys _server_connector_sys = null;

        // サーバーと頻繁に通信して情報を更新するシステム
        private ServerCommunicatorSys _server_communicator_sys = null;

        // UISys
        private UISys _ui_sys = null;

        /// <summary>
        /// 現在のアプリケーション
        /// </summary>
        public static App Cur_app { get { return (App)App.Current; } }

        /// <summary>
        /// 初期化処理
        /// </summary>
        private bool Init()
        {
            //--------------------------------------------------
            //  アプリファクトリーシステム作成
            //--------------------------------------------------
            if (_factory_sys != null)
            {
                // _factory_sys is assigned only further down in this method and ShutDown never
                // clears it, so a non-null value means Init already ran on this instance, even
                // after Release; that case is treated as failure.
                ShutDown();
                return false;
            }
            // Config is initialized before the factory; ShutDown ends with Config.Get.ShutDown,
            // which pairs with this on both the failure path and the Release path.
            Config.Get.Init();

            _factory_sys = new FenroTro.AppLogic.Systems.FactorySys();
            if (_factory_sys == null)
            {
                ShutDown();
                return false;
            }

            // 生成
            if (!_factory_sys.Init())
            {
                ShutDown();
                return false;
            }

            // アプリ用ファクトリを登録する
            AppFactoryImp app_factory = new AppFactoryImp();
            // RegistAppFactory runs the app factory's Init and keeps the factory only if that
            // succeeds, so false here means the app factory is unusable.
            if (!_factory_sys.RegistAppFactory(app_factory))
            {
                ShutDown();
                return false;
            }

            //--------------------------------------------------
            //  Info系共通システム作成
            //--------------------------------------------------
            _info_sys = _factory_sys.CreateInfoSys();
            // CreateInfoSys returns null when InfoSys.Init fails, so PostInit runs only on an
            // instance whose Init succeeded, and before any other system is built.
            if (_info_sys == null)
            {
                ShutDown();
                return false;
            }

            // PostInit
            _info_sys.PostInit();

            //--------------------------------------------------
            //  ユーザーインターフェースシステム
            //--------------------------------------------------
            _ui_sys = _factory_sys.CreateUISys();
            // Each Create* call below follows the same rule: null means that system's Init
            // returned false, and everything built so far is torn down.
            if (_ui_sys == null)
            {
                ShutDown();
                return false;
            }

            //--------------------------------------------------
            //  メタ情報管理系共通システム作成
            //--------------------------------------------------
            _meta_info_sys = _factory_sys.CreateMetaInfoSys();
            if (_meta_info_sys == null)
            {
                ShutDown();
                return false;
            }

            //--------------------------------------------------
            //  音声システム
            //--------------------------------------------------
            _audio_sys = _factory_sys.CreateAudioSys();
            if (_audio_sys == null)
            {
                ShutDown();
                return false;
            }

            //--------------------------------------------------
            //  サーバーに対して通信を行うシステム作成
            //--------------------------------------------------
            _server_connector_sys = _factory_sys.CreateServerConnectorSys();
            if (_server_connector_sys == null)
            {
                ShutDown();
                return false;
            }

            // サーバーと頻繁に通信して情報を更新するシステム作成
            _server_communicator_sys = _factory_sys.CreateServerCommunicatorSys();
            if (_server_communicator_sys == null)
            {
                ShutDown();
                return false;
            }

            // サーバーと頻繁に通信して情報を更新するシステムのイベントを登録する
            _server_connector_sys.AddHandler(_server_communicator_sys);

            // On success every field is non-null and the communicator is registered on the
            // connector; ShutDown undoes that registration before deleting either of them.
            return true;
        }

        /// <summary>
        /// 終了処理
        /// </summary>
        private void ShutDown()
        {
            // ShutDown must cope with a partial Init, so each step checks its own field; without a
            // factory no system can exist, so only Config is shut down.
            if (_factory_sys != null)
            {
                // サーバーと頻繁に通信して情報を更新するシステムのイベントを解除する
                if (_server_connector_sys != null)
                {
                    // Reverses the AddHandler from Init; _server_communicator_sys can still be
                    // null here when Init failed while creating it.
                    _server_connector_sys.RemoveHandler(_server_communicator_sys);
                }

                // サーバーと頻繁に通信して情報を更新するシステム削除
                if (_server_communicator_sys != null)
                {
                    // Systems are deleted in exact reverse of their creation order: communicator,
                    // connector, audio, meta-info, UI, then info.
                    _factory_sys.DeleteServerCommunicatorSys(_server_communicator_sys);
                }

                // サーバーに対して通信を行うシステム削除
                if (_server_connector_sys != null)
                {
                    _factory_sys.DeleteServerConnectorSys(_server_connector_sys);
                }

                // 音声システム削除
                if (_audio_sys != null)
                {
                    _factory_sys.DeleteAudioSys(_audio_sys);
                }

                // メタ情報管理系共通システム削除
                if (_meta_info_sys != null)
                {
                    _factory_sys.DeleteMetaInfoSys(_meta_info_sys);
                }

                // UIシステム削除
                if (_ui_sys != null)
                {
                    _factory_sys.DeleteUISys(_ui_sys);
                }

                // Info系共通システム削除
                if (_info_sys != null)
                {
                    _factory_sys.DeleteInfoSys(_info_sys);
                }

                // The factory goes last because every Delete* call above goes through it; its
                // ShutDown in turn shuts down the registered app factory.
                _factory_sys.ShutDown();
            }

            // 設定情報終了処理
            Config.Get.ShutDown();
        }
    }
}
