namespace SLChrPad.Properties {
    /// <summary>
    ///   指定された言語などを使用して文字列を検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SLChrPad.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての検索リソースの現在のスレッドの CurrentUICulture
        ///   プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string ErrMsgFatal {
            get {
                return ResourceManager.GetString("ErrMsgFatal", resourceCulture);
            }
        }
        
        public static string ErrMsgHWRInitFailed {
            get {
                return ResourceManager.GetString("ErrMsgHWRInitFailed", resourceCulture);
            }
        }
        
        public static string ErrMsgMultipleStart {
            get {
                return ResourceManager.GetString("ErrMsgMultipleStart", resourceCulture);
            }
        }
        
        public static string ErrMsgRecognitionFailed1 {
            get {
                return ResourceManager.GetString("ErrMsgRecognitionFailed1", resourceCulture);
            }
        }
        
        public static string ErrMsgRecognitionFailed2 {
            get {
                return ResourceManager.GetString("ErrMsgRecognitionFailed2", resourceCulture);
            }
        }
        
        public static string ErrMsgSentenceFull {
            get {
                return ResourceManager.GetString("ErrMsgSentenceFull", resourceCulture);
            }
        }
        
        public static string ErrMsgSPAAcquireFailed {
            get {
                return ResourceManager.GetString("ErrMsgSPAAcquireFailed", resourceCulture);
            }
        }
        
        public static string ErrMsgSPAInitFailed {
            get {
                return ResourceManager.GetString("ErrMsgSPAInitFailed", resourceCulture);
            }
        }
        
        public static string ErrMsgTooManyPoints {
            get {
                return ResourceManager.GetString("ErrMsgTooManyPoints", resourceCulture);
            }
        }
        
        public static string ErrMsgTooManyStrokes {
            get {
                return ResourceManager.GetString("ErrMsgTooManyStrokes", resourceCulture);
            }
        }
        
        public static string ErrStatus {
            get {
                return ResourceManager.GetString("ErrStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (アイコンの種類) に類似しているローカライズされたリソースを検索します。
        /// </summary>
        public static System.Drawing.Icon handwriting {
            get {
                object obj = ResourceManager.GetObject("handwriting", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
    }
}
