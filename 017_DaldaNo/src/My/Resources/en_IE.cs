using System.Drawing;
using System.Runtime.CompilerServices;

namespace DaldaNo.My.Resources
{
    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    internal class en_IE
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal en_IE()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DaldaNo.en-IE", typeof(en_IE).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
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

        internal static Bitmap Attachments
        {
            get
            {
                object obj = ResourceManager.GetObject("Attachments", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap LISTICONAudio
        {
            get
            {
                object obj = ResourceManager.GetObject("LISTICONAudio", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap LISTICONExcel
        {
            get
            {
                object obj = ResourceManager.GetObject("LISTICONExcel", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap LISTICONHTML
        {
            get
            {
                object obj = ResourceManager.GetObject("LISTICONHTML", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap LISTICONImage
        {
            get
            {
                object obj = ResourceManager.GetObject("LISTICONImage", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap LISTICONMail
        {
            get
            {
                object obj = ResourceManager.GetObject("LISTICONMail", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap LISTICONMovie
        {
            get
            {
                object obj = ResourceManager.GetObject("LISTICONMovie", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap LISTICONPDF
        {
            get
            {
                object obj = ResourceManager.GetObject("LISTICONPDF", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap LISTICONPowerpoint
        {
            get
            {
                object obj = ResourceManager.GetObject("LISTICONPowerpoint", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap LISTICONUnknown
        {
            get
            {
                object obj = ResourceManager.GetObject("LISTICONUnknown", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap LISTICONWord
        {
            get
            {
                object obj = ResourceManager.GetObject("LISTICONWord", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap LISTICONXPS
        {
            get
            {
                object obj = ResourceManager.GetObject("LISTICONXPS", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap OpenFolder40
        {
            get
            {
                object obj = ResourceManager.GetObject("OpenFolder40", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap SharedIcon16
        {
            get
            {
                object obj = ResourceManager.GetObject("SharedIcon16", resourceCulture);
                return (Bitmap)obj;
            }
        }
    }
}
