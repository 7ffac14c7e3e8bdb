/*
 * Exposes resources embedded in the assembly through static properties. The ResourceManager is
 * created on first access and cached in resourceMan. Each property then looks up its entry by
 * name, using the culture stored in resourceCulture. Callers can set that culture through Culture;
 * while it is null, the manager uses the current UI culture.
 */
namespace Seldelio.Valmemex.Framework.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Seldelio.Valmemex.Framework.Properties.Resources", typeof(Resources).Assembly);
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

        internal static string cSeldelio {
            get {
                // GetString returns null when no string of that name exists for the culture or its
                // fallbacks.
                return ResourceManager.GetString("cSeldelio", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap Cpx3MV {
            get {
                // A missing entry gives null, which the cast passes through. An entry that is not
                // a Bitmap throws InvalidCastException.
                object obj = ResourceManager.GetObject("Cpx3MV", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
    }
}
