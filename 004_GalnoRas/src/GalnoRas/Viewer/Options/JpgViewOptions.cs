using System;
using System.Runtime.InteropServices;
using GalnoRas.Viewer.Interfaces;

namespace GalnoRas.Viewer.Options
{
    /// <summary>
    /// Image view options.
    /// </summary>
    [ComVisible(false)]
    public class JpgViewOptions : ViewOptions, IMaxSizeOptions
    {
        /// <summary>
        /// Every constructor sets this field, and it is never null afterwards: each constructor
        /// either rejects a null argument or builds the factory itself. Unlike HtmlViewOptions,
        /// these constructors are public and no resource factory exists.
        /// </summary>
        private readonly IPageStreamFactory pageStreamFactory;

        /// <summary>
        /// Initializes a new instance of the <see cref="JpgViewOptions" /> class.
        /// </summary>
        /// <param name="createPageStream">The create page stream.</param>
        public JpgViewOptions(CreatePageStream createPageStream)
        {
            if (createPageStream == null)
            {
                throw new ArgumentNullException("createPageStream");
            }

            // No release callback is given, so ReleaseUnderlyingStream is the release step for
            // every page stream.
            pageStreamFactory = new DelegatePageStreamFactory(createPageStream, ReleaseUnderlyingStream);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="JpgViewOptions" /> class.
        /// </summary>
        /// <param name="createPageStream">The create page stream.</param>
        /// <param name="releasePageStream">The release page stream.</param>
        /// <exception cref="System.ArgumentNullException">createPageStream</exception>
        public JpgViewOptions(CreatePageStream createPageStream, ReleasePageStream releasePageStream)
        {
            if (createPageStream == null)
            {
                throw new ArgumentNullException("createPageStream");
            }

            // Both callbacks are required. createPageStream is checked first, so it is the one
            // named when both are null.
            if (releasePageStream == null)
            {
                throw new ArgumentNullException("releasePageStream");
            }

            pageStreamFactory = new DelegatePageStreamFactory(createPageStream, releasePageStream);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="JpgViewOptions" /> class.
        /// </summary>
        /// <param name="pageStreamFactory">The page stream factory.</param>
        /// <exception cref="System.ArgumentNullException">pageStreamFactory</exception>
        public JpgViewOptions(IPageStreamFactory pageStreamFactory)
        {
            if (pageStreamFactory == null)
            {
                throw new ArgumentNullException("pageStreamFactory");
            }

            // Stored without wrapping, so the caller's factory keeps its own release handling.
            this.pageStreamFactory = pageStreamFactory;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="JpgViewOptions" /> class.
        /// </summary>
        /// <param name="filePathFormat">The file path format.</param>
        /// <exception cref="System.ArgumentNullException">filePathFormat</exception>
        public JpgViewOptions(string filePathFormat)
        {
            // Empty is rejected as well as null, and both raise ArgumentNullException rather than
            // ArgumentException.
            if (String.IsNullOrEmpty(filePathFormat))
            {
                throw new ArgumentNullException(nameof(filePathFormat), ErrorMessages.NullOrEmptyStringExpected());
            }

            pageStreamFactory = new PageStreamFactory(filePathFormat);
        }

        /// <summary>
        /// Gets or sets quality of image. 
        /// Valid range is from 0 to 100. Value bigger than 100 will be ignored.
        /// Default value is 90.
        /// </summary>
        /// <value>
        /// The Quality of image.
        /// </value>
        public byte Quality { get; set; } = 90;

        /// <summary>
        /// Gets or sets a value indicating whether text should be extracted from files.
        /// You can get extracted text by calling the RenderResult.ExtractedText method. The default value is false.
        /// </summary>
        public bool ExtractText { get; set; }

        /// <summary>
        /// Gets or sets width for each image. The default is calculated according to the document page size.
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// Gets or sets height for each image. The default is calculated according to the document page size.
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// Gets or sets a maximum width of image. The default is 0 that means no maximum width.
        /// </summary>
        public int MaxWidth { get; set; }

        /// <summary>
        /// Gets or sets a maximum height of image. The default is 0 that means no maximum height.
        /// </summary>
        public int MaxHeight { get; set; }

        /// <summary>
        /// Gets the page stream factory.
        /// </summary>
        /// <value>
        /// The page stream factory.
        /// </value>
        internal IPageStreamFactory GetPageStreamFactory()
        {
            // Never null, because every constructor either sets the field or throws.
            return pageStreamFactory;
        }
    }
}
