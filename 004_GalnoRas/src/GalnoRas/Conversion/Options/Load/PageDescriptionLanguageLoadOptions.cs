using GalnoRas.Conversion.FileTypes;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Conversion.Options.Load
{
    /// <summary>
    /// PageDescriptionLanguageLoadOptions.
    /// </summary>
    [System.Serializable]
    [ComVisible(false)]
    public class PageDescriptionLanguageLoadOptions : LoadOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PageDescriptionLanguageLoadOptions" /> class.
        /// </summary>
        public PageDescriptionLanguageLoadOptions() : base()
        {
            // Default format is Svg. Callers and subclasses may set another.
            Format = PageDescriptionLanguageFileType.Svg;
        }

        /// <summary>
        /// Get or sets Format
        /// </summary>
        public new PageDescriptionLanguageFileType Format 
        { 
            // This property hides base.Format with new. Code holding a LoadOptions reference reads
            // the base property instead, which stores the same value.
            get 
            { 
                return (PageDescriptionLanguageFileType)base.Format; 
            } 
            set 
            { 
                base.Format = value; 
            } 
        }

        /// <summary>
        ///GetEqualityComponents
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            // Only Format counts for equality in this class.
            yield return Format;
        }
    }
}
