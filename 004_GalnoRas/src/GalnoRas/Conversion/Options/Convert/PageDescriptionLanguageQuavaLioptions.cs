using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.FileTypes;
namespace GalnoRas.Conversion.Options.Convert
{
    /// <summary>
    /// Options for working with PDL, XPS, OXPS file.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class PageDescriptionLanguageQuavaLioptions : CommonQuavaLioptions<PageDescriptionLanguageFileType>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PageDescriptionLanguageQuavaLioptions"/> class.
        /// </summary>
        public PageDescriptionLanguageQuavaLioptions()
        {
            // New instances start as XPS, so a caller who wants another page description format
            // has to set Format.
            Format = PageDescriptionLanguageFileType.Xps;
        }

        private int _width;
        /// <summary>
        /// Gets or sets width
        /// </summary>
        public int Width
        {
            get => _width;
            set
            {
                _width = value;
            }
        }

        private int _height;
        /// <summary>
        /// Gets or sets height
        /// </summary>
        public int Height
        {
            get => _height;
            set
            {
                _height = value;
            }
        }

        /// <summary>
        /// Gets components of class to be used in custom comparison.
        /// </summary>
        /// <returns>Components</returns>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            // Only these seven values decide whether two of these option objects compare equal, so
            // any property added later must be yielded here too.
            yield return Format;
            yield return Watermark;
            yield return PageNumber;
            yield return PagesCount;
            yield return Pages;
            yield return Width;
            yield return Height;
        }
    }
}
