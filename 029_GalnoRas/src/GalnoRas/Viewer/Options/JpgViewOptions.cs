using System;
using GalnoRas.Viewer.Helpers;
using GalnoRas.Viewer.Interfaces;

namespace GalnoRas.Viewer.Options
{
    /// <summary>
    /// Options for rendering each page to a JPG image. Unlike HtmlViewOptions, the constructors are
    /// public, and each one needs a destination for page streams.
    /// </summary>
    public class JpgViewOptions : ViewOptions, IMaxSizeOptions
    {
        readonly IPageStreamFactory pageStreamFactory;
        /// <summary>
        /// Defaults to 90. The setter stores any byte value as given, so the 1 to 100 range in the
        /// remarks is not enforced in this class.
        /// </summary>
        byte quality = 90;
        bool extractText;
        int imageWidth;
        int imageHeight;
        int imageMaxWidth;
        int imageMaxHeight;

        /// <summary>
        /// Creates options that renders pages to JPG to output streams created by a <paramref name="createPageStream"/> delegate.
        /// </summary>
        /// <param name="createPageStream"><see cref="CreatePageStream"/> delegate that creates page stream.</param>
        public JpgViewOptions(CreatePageStream createPageStream)
        {
            if (createPageStream == null)
            {
                throw new ArgumentNullException(nameof(createPageStream));
            }
            // With no release delegate given, page streams are released through the platform
            // engine's default.
            this.pageStreamFactory = new PageStreamFactory2(createPageStream, PlatformHelper.Engine.ReleasePageStream);
        }

        /// <summary>
        /// Creates options that renders pages to JPG to output streams created by a <paramref name="createPageStream"/> delegate.
        /// </summary>
        /// <param name="createPageStream"><see cref="CreatePageStream"/> delegate that creates page stream.</param>
        /// <param name="releasePageStream"><see cref="ReleasePageStream"/> delegate that releases page stream.</param>
        public JpgViewOptions(CreatePageStream createPageStream, ReleasePageStream releasePageStream)
        {
            if (createPageStream == null)
            {
                throw new ArgumentNullException(nameof(createPageStream));
            }
            if (releasePageStream == null)
            {
                throw new ArgumentNullException(nameof(releasePageStream));
            }
            this.pageStreamFactory = new PageStreamFactory2(createPageStream, releasePageStream);
        }

        /// <summary>
        /// Creates options that renders pages to JPG to output streams created by a <paramref name="pageStreamFactory"/> instance.
        /// </summary>
        /// <param name="pageStreamFactory"><see cref="IPageStreamFactory"/> instance.</param>
        public JpgViewOptions(IPageStreamFactory pageStreamFactory)
        {
            if (pageStreamFactory == null)
            {
                throw new ArgumentNullException(nameof(pageStreamFactory));
            }
            // The caller's factory is stored as given, not wrapped.
            this.pageStreamFactory = pageStreamFactory;
        }

        /// <summary>
        /// Creates options that renders pages to JPG to the default <see cref="FilePathFormat"/>.
        /// </summary>
        public JpgViewOptions() : this("{0}.jpg") { }

        /// <summary>
        /// Creates options that renders pages to JPG to output file specified by <paramref name="filePathFormat"/> parameter.
        /// </summary>
        /// <param name="filePathFormat">
        /// <para><see cref="FilePathFormat"/> that specifies output file path to save rendering results.</para>
        /// <para>Valid file path format should consist of two parts separated by forward slash.
        /// Left side should point to a directory path which exists.
        /// Right side should point out a file path format used by <see cref="string.Format(string,object[])"/> method.</para>
        /// <para>For example: "C:\Users\Tester\Documents\ViewerOutput\{0}.jpg".</para>
        /// </param>
        public JpgViewOptions(string filePathFormat)
        {
            // Null and empty strings both throw.
            if (string.IsNullOrEmpty(filePathFormat))
            {
                throw new ArgumentNullException(nameof(filePathFormat), ErrorMessages.GetLabel());
            }
            this.pageStreamFactory = new PageStreamFactory3(filePathFormat);
        }

        /// <summary>
        /// Gets or sets the quality of output JPEG image. Default JPEG quality value is 90.
        /// </summary>
        /// <remarks>
        /// Pass value in the range of 1 (low quality, high compression) to 100 (high quality, low compression).
        /// </remarks>
        public byte Quality
        {
            get { return this.quality; }
            set { this.quality = value; }
        }

        /// <summary>
        /// Specifies extract text mode for a Jpеg image file format.
        /// </summary>
        public bool ExtractText
        {
            get { return this.extractText; }
            set { this.extractText = value; }
        }

        /// <summary>
        /// Gets an image width. Default is 0, which means original document width.
        /// </summary>
        public int Width
        {
            // Starts at 0 because the field is never initialized.
            get { return this.imageWidth; }
            set { this.imageWidth = value; }
        }

        /// <summary>
        /// Gets an image height. Default is 0, which means original document height.
        /// </summary>
        public int Height
        {
            get { return this.imageHeight; }
            set { this.imageHeight = value; }
        }

        /// <summary>
        /// <para>Gets or sets a maximum image width in pixels. Default is 0, which means unrestricted width.</para>
        /// <para>Rendered image width is constrained by both <see cref="MaxWidth"/> and <see cref="MaxHeight"/> at the same time,
        /// while preserving aspect ratio.</para>
        /// <para>Ignored when setting <see cref="Width"/> and <see cref="Height"/>.</para>
        /// </summary>
        public int MaxWidth
        {
            // The default of 0 means no limit. The remarks say this is ignored once Width and
            // Height are set.
            get { return this.imageMaxWidth; }
            set { this.imageMaxWidth = value; }
        }

        /// <summary>
        /// <para>Gets or sets a maximum image height in pixels. Default is 0, which means unrestricted height.</para>
        /// <para>Rendered image height is constrained by both <see cref="MaxWidth"/> and <see cref="MaxHeight"/> at the same time, 
        /// while preserving aspect ratio.</para>
        /// <para>Ignored when setting <see cref="Width"/> and <see cref="Height"/>.</para>
        /// </summary>
        public int MaxHeight
        {
            get { return this.imageMaxHeight; }
            set { this.imageMaxHeight = value; }
        }

        /// <summary>
        /// The field is readonly, so the factory returned here is the one fixed at construction.
        /// </summary>
        internal IPageStreamFactory GetPageStreamFactory()
        {
            return this.pageStreamFactory;
        }
    }
}
