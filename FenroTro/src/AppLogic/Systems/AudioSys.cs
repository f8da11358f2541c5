/*
 * Plays audio through two kinds of player. A shared player from CrossSimpleAudioPlayer.Current,
 * set in Init and fetched lazily by Audio_player, serves PlaySound, PauseSound, StopSound and
 * SeekSound for arbitrary files. Embedded sounds are loaded once in Init, each into its own player
 * keyed by AudioResID in _dic_audio_player, and are driven by the *ByResID methods, which do
 * nothing for an unknown ID or a null entry. StopAllSound, which ShutDown also calls, stops the
 * shared player and every keyed one. Instances come from FactorySys.CreateAudioSys and are reached
 * through AudioSys.Get.
 */
using FenroTro.AppLogic.Common;
using System.Collections.Generic;

using Plugin.SimpleAudioPlayer;

/**
 * Description : オーディオ再生システム
 */
namespace FenroTro.AppLogic.Systems
{
    /// <summary>
    /// 組み込みリソースのオーディオファイルパス定義
    /// </summary>
    public class ResSoundFilePath
    {
        // アラーム音
        public const string EMBEDDED_FILE_PATH_AUDIO_ALARM_1 = "sound.audio_alarm_1.mp3";
    }

    /// <summary>
    /// オーディオ再生システムクラス
    /// </summary>
    public class AudioSys
    {
        /// <summary>
        /// AudioSysを取得する
        /// </summary>
        public static AudioSys Get
        {
            // Returns null until AppLogicSystems has created the audio system.
            get { return AppLogicSystems.Instance.Audio_sys; }
        }

        // オーディオプレーヤ
        private ISimpleAudioPlayer _audio_player = null;

        // 組み込みサウンドの再生用インスタンスのリスト
        private Dictionary<AudioResID, ISimpleAudioPlayer> _dic_audio_player = new Dictionary<AudioResID, ISimpleAudioPlayer>();

        /// <summary>
        /// オーディオプレーヤーのPropatyアクセサ
        /// </summary>
        public ISimpleAudioPlayer Audio_player
        {
            get
            {
                // The lazy fetch covers calls made before Init has assigned the shared player.
                if(_audio_player == null)
                {
                    // オーディオプレーヤのインスタンス
                    _audio_player = CrossSimpleAudioPlayer.Current;
                }
                return _audio_player;
            }
        }


        /// <summary>
        /// 初期化処理
        /// </summary>
        public bool Init()
        {
            // オーディオプレーヤのインスタンス
            _audio_player = CrossSimpleAudioPlayer.Current;

            // A resource that fails to load is simply absent from the dictionary, and the *ByResID
            // methods then do nothing for its ID; Init still returns true.
            LoadAudioResList();

            return true;
        }

        /// <summary>
        /// 終了処理
        /// </summary>
        public void ShutDown()
        {
            // Shutdown only stops playback; the keyed players stay in the dictionary.
            StopAllSound();
        }

        /// <summary>
        /// オーディオリソースを読み込む
        /// </summary>
        private bool LoadAudioResList()
        {
            // SOUND_ALARM_1 is the only embedded sound registered; a new AudioResID needs a
            // matching LoadAudioRes call here before it can play.
            LoadAudioRes(AudioResID.SOUND_ALARM_1, ResSoundFilePath.EMBEDDED_FILE_PATH_AUDIO_ALARM_1);
            return true;
        }

        // 組み込みサウンドのロード
        private bool LoadAudioRes(AudioResID res_id, string file_path)
        {
            var stream = Util.GetFileStreamFromEmbeddedResource(file_path, false);
            if (stream == null)
            {
                // No stream means no player is created and no dictionary entry is made.
                return false;
            }

            // 再生用インスタンス作成
            var audio_player = CrossSimpleAudioPlayer.CreateSimpleAudioPlayer();
            // Each embedded sound gets its own player, so its loaded stream, volume and loop
            // setting are kept apart from the shared player and from other IDs.
            audio_player.Load(stream); // 組み込みサウンドのロード

            // 再生用のインスタンスをリストに登録する
            _dic_audio_player[res_id] = audio_player;

            // The indexer replaces any player stored earlier for the same ID.
            return true;
        }

        /// <summary>
        /// 全サウンドを停止する
        /// </summary>
        public void StopAllSound()
        {
            // Goes through Audio_player so the shared player is fetched first if it is still null.
            Audio_player.Stop();

            foreach (var kv in _dic_audio_player)
            {
                var audio_player = kv.Value;
                // Null entries are skipped, so one missing player does not stop the loop.
                if (audio_player == null)
                {
                    continue;
                }
                audio_player.Stop();
            }
        }

        /// <summary>
        /// 組み込みリソースのサウンドリソースを一時停止する
        /// /param name="res_id">リソースID</param>
        /// /return >なし</return>
        /// </summary>
        public void PauseSoundByResID(AudioResID res_id)
        {
            // リソースIDからリストの値を取得
            if (false == _dic_audio_player.TryGetValue(res_id, out ISimpleAudioPlayer audio_player) ||
                audio_player == null)
            {
                // An unknown ID or a null entry makes this a silent no-op, as in the other
                // *ByResID methods.
                return;
            }

            audio_player.Pause();
        }

        /// <summary>
        /// 組み込みリソースのサウンドリソースを再生する
        /// /param name="res_id">リソースID</param>
        /// /param name="volume">ボリューム</param>
        /// /param name="is_loop">ループするかどうか</param>
        /// /return >なし</return>
        /// </summary>
        public void PlaySoundByResID(AudioResID res_id, double volume = 0.5, bool is_loop = false)
        {
            // リソースIDからリストの値を取得
            if(false == _dic_audio_player.TryGetValue(res_id, out ISimpleAudioPlayer audio_player) ||
               audio_player == null)
            {
                return;
            }

            // Volume is passed through unchanged and defaults to 0.5; Loop is set before Play so
            // that it applies to this playback.
            audio_player.Volume = volume; // ボリューム 0.0 < x < 1.0
            audio_player.Loop = is_loop;
            audio_player.Play();
        }

        /// <summary>
        /// 組み込みリソースのサウンドリソースを停止する
        /// /param name="res_id">リソースID</param>
        /// /return >なし</return>
        /// </summary>
        public void StopSoundByResID(AudioResID res_id)
        {
            // リソースIDからリストの値を取得
            if (false == _dic_audio_player.TryGetValue(res_id, out ISimpleAudioPlayer audio_player) ||
                audio_player == null)
            {
                return;
            }

            audio_player.Stop();
        }

        /// <summary>
        /// 組み込みリソースのサウンドリソースのシーク値を変更する
        /// /param name="res_id">リソースID</param>
        /// /param name="position">シーク値</param>
        /// /return >なし</return>
        /// </summary>
        public void SeekSoundByResID(AudioResID res_id, double position)
        {
            // リソースIDからリストの値を取得
            if (false == _dic_audio_player.TryGetValue(res_id, out ISimpleAudioPlayer audio_player) ||
                audio_player == null)
            {
                return;
            }

            // Seeking is skipped without notice when the player reports that it cannot seek.
            if (!audio_player.CanSeek)
            {
                return;
            }

            audio_player.Seek(position); // 0.0      = start of audio
                // 0.5      = middle of audio
                // 1.0 = end of audio
        }

        /// <summary>
        /// サウンドファイルを一時停止する
        /// /return >なし</return>
        /// </summary>
        public void PauseSound()
        {
            Audio_player.Pause();
        }

        /// <summary>
        /// サウンドファイルを再生する
        /// /param name="file_path">ファイルパス</param>
        /// /param name="volume">ボリューム</param>
        /// /param name="is_loop">ループするかどうか</param>
        /// /return >なし</return>
        /// </summary>
        public void PlaySound(string file_path, double volume = 0.5, bool is_loop = false)
        {
            // All file playback shares one player, so each call loads over whatever that player
            // held before.
            Audio_player.Load(file_path);
            Audio_player.Volume = volume; // ボリューム 0.0 < x < 1.0
            Audio_player.Loop = is_loop;
            Audio_player.Play();
        }

        /// <summary>
        /// サウンドファイルを停止する
        /// /return >なし</return>
        /// </summary>
        public void StopSound()
        {
            Audio_player.Stop();
        }

        /// <summary>
        /// サウンドファイルのシーク値を変更する
        /// /param name="position">シーク値</param>
        /// /return >なし</return>
        /// </summary>
        public void SeekSound(double position)
        {
            // The same CanSeek guard as in SeekSoundByResID, applied to the shared player.
            if (!Audio_player.CanSeek)
            {
                return;
            }

            Audio_player.Seek(position); // 0.0      = start of audio
                // 0.5      = middle of audio
                // 1.0 = end of audio
        }

    }
}
