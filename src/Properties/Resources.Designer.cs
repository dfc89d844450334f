namespace QuadeNo.Properties {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("QuadeNo.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての検索リソースの
        ///   現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   System.Drawing.Icon 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Icon down1 {
            get {
                object obj = ResourceManager.GetObject("down1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Icon 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Icon down2 {
            get {
                object obj = ResourceManager.GetObject("down2", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Icon 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Icon High {
            get {
                object obj = ResourceManager.GetObject("High", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   (バージョン情報)製品などのローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_ABOUNTDESCRIPTION {
            get {
                return ResourceManager.GetString("IDS_ABOUNTDESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (アップデート確認)アップデート用のメッセージボックスｐのタイトルなどのローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_CHECK_DLG_TITLE {
            get {
                return ResourceManager.GetString("IDS_CHECK_DLG_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (アップデート確認)アップデートできないなどのローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_CHECK_NO_DATA {
            get {
                return ResourceManager.GetString("IDS_CHECK_NO_DATA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (選択ウィンドウ)「案内ページを開くボタン」表示などのローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_DEFAULT_DESC_SHOW_TEMPLATE {
            get {
                return ResourceManager.GetString("IDS_DEFAULT_DESC_SHOW_TEMPLATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (選択ウィンドウ)「インストールの方法」表示などのローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_DEFAULT_INSTALL_METHOD_TEMPLATE {
            get {
                return ResourceManager.GetString("IDS_DEFAULT_INSTALL_METHOD_TEMPLATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (選択ウィンドウ)アップデートモジュールの通知メッセージなどのローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_DEFAULT_MSG_SHOW_TEMPLATE {
            get {
                return ResourceManager.GetString("IDS_DEFAULT_MSG_SHOW_TEMPLATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (説明確認)アップデート用のメッセージボックスｐのタイトルなどのローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_DESCRIPTIONTITLE {
            get {
                return ResourceManager.GetString("IDS_DESCRIPTIONTITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (ダウンロード確認)アップデート用のメッセージボックスｐのタイトルなどのローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_DOWNLOADCONFIRMTITLE {
            get {
                return ResourceManager.GetString("IDS_DOWNLOADCONFIRMTITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (ダウンロード完了)アップデート用のメッセージボックスｐのタイトルなどのローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_DOWNLOADFINISHTITLE {
            get {
                return ResourceManager.GetString("IDS_DOWNLOADFINISHTITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (ダウンロード)ダウンロード中などのローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_DOWNLOADING {
            get {
                return ResourceManager.GetString("IDS_DOWNLOADING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (曜日)毎日のローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_EVERYDAY {
            get {
                return ResourceManager.GetString("IDS_EVERYDAY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (曜日)金のローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_FRIDAY {
            get {
                return ResourceManager.GetString("IDS_FRIDAY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (インストール確認)アップデート用のメッセージボックスｐのタイトルなどのローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_INSTALLCONFIRMTITLE {
            get {
                return ResourceManager.GetString("IDS_INSTALLCONFIRMTITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (アップデートモジュールを起動する) アップデートモジュールを起動するなどのローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_INSTALLTITLE {
            get {
                return ResourceManager.GetString("IDS_INSTALLTITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (ログ)アップデート用のメッセージボックスｐのタイトルなどのローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_MESSAGEDISPTITLE {
            get {
                return ResourceManager.GetString("IDS_MESSAGEDISPTITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (曜日)月のローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_MONDAY {
            get {
                return ResourceManager.GetString("IDS_MONDAY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (メッセージレベル)重要なのローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_MSGLEVEL_IMPORTANT {
            get {
                return ResourceManager.GetString("IDS_MSGLEVEL_IMPORTANT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (メッセージレベル)オプションのローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_MSGLEVEL_OPTION {
            get {
                return ResourceManager.GetString("IDS_MSGLEVEL_OPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (メッセージレベル)推奨のローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_MSGLEVEL_RECOMMEND {
            get {
                return ResourceManager.GetString("IDS_MSGLEVEL_RECOMMEND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (アップデート種類)重要なのローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_PRODUCTLEVEL_IMPORTANT {
            get {
                return ResourceManager.GetString("IDS_PRODUCTLEVEL_IMPORTANT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (アップデート種類)オプションのローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_PRODUCTLEVEL_OPTION {
            get {
                return ResourceManager.GetString("IDS_PRODUCTLEVEL_OPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (アップデート種類)推奨のローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_PRODUCTLEVEL_RECOMMEND {
            get {
                return ResourceManager.GetString("IDS_PRODUCTLEVEL_RECOMMEND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (曜日)土のローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_SATURDAY {
            get {
                return ResourceManager.GetString("IDS_SATURDAY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (曜日)日のローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_SUNDAY {
            get {
                return ResourceManager.GetString("IDS_SUNDAY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (ダウンロード確認) ダウンロードについてよろしいですかなどのローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_TEMPLATE_DOWNLOAD_CONFIRM {
            get {
                return ResourceManager.GetString("IDS_TEMPLATE_DOWNLOAD_CONFIRM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (曜日)木のローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_THURSDAY {
            get {
                return ResourceManager.GetString("IDS_THURSDAY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (曜日)火のローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_TUESDAY {
            get {
                return ResourceManager.GetString("IDS_TUESDAY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (曜日)水のローカライズされた文字列を検索します。
        /// </summary>
        internal static string IDS_WEDNESDAY {
            get {
                return ResourceManager.GetString("IDS_WEDNESDAY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   System.Drawing.Icon 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Icon Low {
            get {
                object obj = ResourceManager.GetObject("Low", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Icon 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Icon MainIcon {
            get {
                object obj = ResourceManager.GetObject("MainIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Icon 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Icon Middle {
            get {
                object obj = ResourceManager.GetObject("Middle", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap USC {
            get {
                object obj = ResourceManager.GetObject("USC", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
