namespace BMS_SE.Properties {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("BMS_SE.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static byte[] bms_korean {
            get {
                return ((byte[])(ResourceManager.GetObject("bms_korean")));
            }
        }
        
        internal static byte[] bms_koreana {
            get {
                return ((byte[])(ResourceManager.GetObject("bms_koreana")));
            }
        }
        
        internal static byte[] closecaption_korean {
            get {
                return ((byte[])(ResourceManager.GetObject("closecaption_korean")));
            }
        }
        
        internal static byte[] closecaption_korean_ {
            get {
                return ((byte[])(ResourceManager.GetObject("closecaption_korean_")));
            }
        }
        
        internal static byte[] closecaption_koreana {
            get {
                return ((byte[])(ResourceManager.GetObject("closecaption_koreana")));
            }
        }
        
        internal static byte[] closecaption_koreana_ {
            get {
                return ((byte[])(ResourceManager.GetObject("closecaption_koreana_")));
            }
        }
        
        internal static byte[] credits_korean {
            get {
                return ((byte[])(ResourceManager.GetObject("credits_korean")));
            }
        }
        
        internal static byte[] credits_koreana {
            get {
                return ((byte[])(ResourceManager.GetObject("credits_koreana")));
            }
        }
        
        internal static byte[] game_sounds_ambient_generic {
            get {
                return ((byte[])(ResourceManager.GetObject("game_sounds_ambient_generic")));
            }
        }
    }
}
