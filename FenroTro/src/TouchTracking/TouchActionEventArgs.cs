using System;
using Xamarin.Forms;

/**
 * Description : タッチ時のアクションイベント引数
*/
namespace FenroTro.TouchTracking
{
    /// <summary>
    /// タッチアクションイベント引数クラス
    /// </summary>
    public class TouchActionEventArgs : EventArgs
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="id">タッチイベントID</param>
        /// <param name="type">アクションタイプ</param>
        /// <param name="location">タッチ座標</param>
        /// <param name="isInContact">ユーザーの指が画面に触れているならtrue、
        ///                             触れていないならfalse</param>
        public TouchActionEventArgs(long id, TouchActionType type, Point location, bool isInContact)
        {
            // Values are fixed at construction. The setters are private, so a handler cannot
            // change what later handlers on the same event see.
            Id = id;
            Type = type;
            Location = location;
            IsInContact = isInContact;
        }

        /// <summary>
        /// タッチイベントID
        /// </summary>
        public long Id { private set; get; }

        /// <summary>
        /// アクションタイプ
        /// </summary>
        public TouchActionType Type { private set; get; }

        /// <summary>
        /// タッチ座標
        /// </summary>
        public Point Location { private set; get; }

        /// <summary>
        /// ユーザーの指が画面に触れているかどうか
        /// </summary>
        public bool IsInContact { private set; get; }
    }
}
