namespace FenroTro.Localization
{
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public partial class Res
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Res()
        {
        }

        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("FenroTro.Localization.Res", typeof(Res).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての resource lookup に対し、
        ///   現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Cancel に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TXT_ID_CANCEL {
            get {
                return ResourceManager.GetString("TXT_ID_CANCEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   V-1.0.0 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TXT_ID_CLIENT_VERSION {
            get {
                return ResourceManager.GetString("TXT_ID_CLIENT_VERSION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Complete に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TXT_ID_COMPLETE {
            get {
                return ResourceManager.GetString("TXT_ID_COMPLETE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Confirm に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TXT_ID_CONFIRM {
            get {
                return ResourceManager.GetString("TXT_ID_CONFIRM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Favorite に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TXT_ID_FAVORITES {
            get {
                return ResourceManager.GetString("TXT_ID_FAVORITES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   終了してよろしいですか? に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TXT_ID_M_CLOSE_APP {
            get {
                return ResourceManager.GetString("TXT_ID_M_CLOSE_APP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ラーメンNoが入力されていません。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TXT_ID_M_INVALID_RAMEN_NO {
            get {
                return ResourceManager.GetString("TXT_ID_M_INVALID_RAMEN_NO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   点数を入力してください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TXT_ID_M_INVALID_RAMEN_RATING {
            get {
                return ResourceManager.GetString("TXT_ID_M_INVALID_RAMEN_RATING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   エラーが発生しました。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TXT_ID_M_OCCUR_ERROR {
            get {
                return ResourceManager.GetString("TXT_ID_M_OCCUR_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   検索条件は最低1項目以上入力してください に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TXT_ID_M_RULE_E_SEARCH {
            get {
                return ResourceManager.GetString("TXT_ID_M_RULE_E_SEARCH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   入力されておりません。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TXT_ID_M_RULE_EMPTY {
            get {
                return ResourceManager.GetString("TXT_ID_M_RULE_EMPTY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Like に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TXT_ID_RAMEN_LIKE {
            get {
                return ResourceManager.GetString("TXT_ID_RAMEN_LIKE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Search に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TXT_ID_SEARCH {
            get {
                return ResourceManager.GetString("TXT_ID_SEARCH", resourceCulture);
            }
        }
    }
}
