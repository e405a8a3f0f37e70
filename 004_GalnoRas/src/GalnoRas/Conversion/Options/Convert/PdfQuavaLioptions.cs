using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.FileTypes;
namespace GalnoRas.Conversion.Options.Convert
{
    /// <summary>
    /// Convert to Pdf options. Contains options for pdf output.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class PdfQuavaLioptions : CommonQuavaLioptions<PdfFileType>, IPageMarginQuavaLioptions, IQuavaLioptions, IPageSizeQuavaLioptions, IPageOrientationQuavaLioptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfQuavaLioptions"/> class.
        /// </summary>
        public PdfQuavaLioptions()
        {
            // Defaults are XPS-free PDF output at 96 dpi, no rotation, Unset page size and Default
            // orientation.
            Format = PdfFileType.Pdf;
            Dpi = 96;
            // Each instance gets its own PdfOptions, so changing one options object never alters
            // another built this way.
            PdfOptions = new PdfOptions();
            Rotate = Rotation.None;
            PageSize = PageSize.Unset;
            PageOrientation = PageOrientation.Default;
        }

        private int _dpi;
        /// <summary>
        /// Gets or sets the Dpi
        /// </summary>
        public int Dpi
        {
            get => _dpi;
            set
            {
                _dpi = value;
            }
        }

        private string _password;
        /// <summary>
        /// Gets or sets the Password
        /// </summary>
        public string Password
        {
            get => _password;
            set
            {
                _password = value;
            }
        }

        /// <summary>
        /// The margins are nullable, so null and 0 are different settings and also compare unequal.
        /// </summary>
        private float? _marginTop;
        /// <summary>
        /// Gets or sets Top Margin
        /// </summary>
        public float? MarginTop
        {
            get => _marginTop;
            set
            {
                _marginTop = value;
            }
        }

        private float? _marginBottom;
        /// <summary>
        /// Gets or sets Bottom Margin
        /// </summary>
        public float? MarginBottom
        {
            get => _marginBottom;
            set
            {
                _marginBottom = value;
            }
        }

        private float? _marginLeft;
        /// <summary>
        /// Gets or sets Left Margin
        /// </summary>
        public float? MarginLeft
        {
            get => _marginLeft;
            set
            {
                _marginLeft = value;
            }
        }

        private float? _marginRight;
        /// <summary>
        /// Gets or sets Right Margin
        /// </summary>
        public float? MarginRight
        {
            get => _marginRight;
            set
            {
                _marginRight = value;
            }
        }

        private PdfOptions _pdfOptions;
        /// <summary>
        /// Pdf output options
        /// </summary>
        public PdfOptions PdfOptions
        {
            get => _pdfOptions;
            set
            {
                _pdfOptions = value;
            }
        }

        private Rotation _rotate;
        /// <summary>
        /// Rotate all conversion pages.
        /// </summary>
        public Rotation Rotate
        {
            get => _rotate;
            set
            {
                _rotate = value;
            }
        }

        private PageSize _pageSize;
        /// <summary>
        /// Gets or sets the PageSize
        /// </summary>
        public PageSize PageSize
        {
            get => _pageSize;
            set
            {
                _pageSize = value;
            }
        }

        private float _pageWidth;
        /// <summary>
        /// Gets or sets the PageWidth
        /// </summary>
        public float PageWidth
        {
            get => _pageWidth;
            set
            {
                // Setting the width always switches PageSize to Custom. Assigning a named PageSize
                // afterwards overrides this but leaves the stored width in place.
                PageSize = PageSize.Custom;
                _pageWidth = value;
            }
        }

        private float _pageHeight;
        /// <summary>
        /// Gets or sets the PageHeight
        /// </summary>
        public float PageHeight
        {
            get => _pageHeight;
            set
            {
                // Setting only the height leaves the width at 0 while PageSize is already Custom.
                PageSize = PageSize.Custom;
                _pageHeight = value;
            }
        }

        private PageOrientation _pageOrientation;
        /// <summary>
        /// Gets or sets the PageOrientation
        /// </summary>
        public PageOrientation PageOrientation
        {
            get => _pageOrientation;
            set
            {
                _pageOrientation = value;
            }
        }

        /// <summary>
        /// Gets components of class to be used in custom comparison.
        /// </summary>
        /// <returns>Components</returns>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            // PageWidth and PageHeight count here even when PageSize is not Custom, so leftover
            // sizes make otherwise identical options unequal.
            yield return Format;
            yield return Watermark;
            yield return PageNumber;
            yield return PagesCount;
            yield return Pages;
            yield return Dpi;
            yield return Password;
            yield return MarginTop;
            yield return MarginBottom;
            yield return MarginLeft;
            yield return MarginRight;
            // PdfOptions is compared as one component, so its own equality decides the result.
            yield return PdfOptions;
            yield return Rotate;
            yield return PageSize;
            yield return PageWidth;
            yield return PageHeight;
            yield return PageOrientation;
        }
    }
}
