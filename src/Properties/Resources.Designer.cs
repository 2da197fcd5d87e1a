namespace VelreRa.Properties {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VelreRa.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static global::System.Drawing.Icon IconTimeShutdownTaskBar {
            get {
                object obj = ResourceManager.GetObject("IconTimeShutdownTaskBar", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        internal static global::System.Drawing.Icon IconTimeShutdownWindow {
            get {
                object obj = ResourceManager.GetObject("IconTimeShutdownWindow", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap ImageSoftwareLarge {
            get {
                object obj = ResourceManager.GetObject("ImageSoftwareLarge", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap ImageSoftwareMiddle {
            get {
                object obj = ResourceManager.GetObject("ImageSoftwareMiddle", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap ImageSoftwareSmall {
            get {
                object obj = ResourceManager.GetObject("ImageSoftwareSmall", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap ImageTimeShutdownWindowLarge {
            get {
                object obj = ResourceManager.GetObject("ImageTimeShutdownWindowLarge", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap ImageTimeShutdownWindowMiddle {
            get {
                object obj = ResourceManager.GetObject("ImageTimeShutdownWindowMiddle", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap ImageTimeShutdownWindowSmall {
            get {
                object obj = ResourceManager.GetObject("ImageTimeShutdownWindowSmall", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
    }
}
