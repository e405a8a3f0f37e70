using System.Runtime.InteropServices;
using GalnoRas.Conversion.FileTypes;

namespace GalnoRas.Conversion.Options.Load
{
    ///<summary>
    /// Base class for image load options.
    ///</summary>
    [System.Serializable]
    [ComVisible(false)]
    public abstract class BaseImageLoadOptions : LoadOptions
    {
        private string defaultFont;

        /// <summary>
        /// Source document format.
        /// </summary>
        public ImageFileType Format
        {
            // Reads the shared base format through a cast, so it expects an image file type to
            // have been stored.
            get { return (ImageFileType)base.Format; }
            set { base.Format = value; }
        }

        /// <summary>
        /// Default font. It could be as full path to the font file as font family name to search in system fonts.
        /// </summary>
        public string DefaultFont
        {
            get { return defaultFont; }
            set { defaultFont = value; }
        }

        /// <summary>
        /// DefaultFont counts toward equality, so a null font and a named one differ.
        /// </summary>
        protected override System.Collections.Generic.IEnumerable<object> GetEqualityComponents()
        {
            yield return Format;
            yield return DefaultFont;
        }
    }
}
