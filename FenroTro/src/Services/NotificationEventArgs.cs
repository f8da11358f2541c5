using System;

/**
 * Description : ノーティフィケーションイベント引数
*/
namespace FenroTro.Services
{
    /// <summary>
    /// ノーティフィケーションイベント引数
    /// </summary>
    public class NotificationEventArgs : EventArgs
    {
        /// <summary>
        /// データ
        /// </summary>
        public string Data { set; get; }

        /// <summary>
        /// タイトル
        /// </summary>
        public string Title { set; get; }

        /// <summary>
        /// メッセージ
        /// </summary>
        public string Message { set; get; }
    }
}
