using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Viewer.Interfaces;

namespace GalnoRas.Viewer.Options
{
    /// <summary>
    /// Html/Html5 view options.
    /// </summary>
    [ComVisible(false)]
    public class HtmlViewOptions : ViewOptions
    {
        /// <summary>
        /// Every constructor is private, so instances come only from the static
        /// ForEmbeddedResources and ForExternalResources methods. Each of those rejects null
        /// arguments, so the page factory is always set once construction finishes.
        /// </summary>
        private readonly IPageStreamFactory pageStreamFactory;

        private readonly IResourceStreamFactory resourceStreamFactory;

        /// <summary>
        /// Set only by the constructors and never changed afterwards. It is true for the
        /// single-factory constructor and false for the two-factory one.
        /// </summary>
        private bool isEmbedded;

        /// <summary>
        /// Initializes a new instance of the <see cref="HtmlViewOptions" /> class.
        /// </summary>
        private HtmlViewOptions()
        {
            // Both other constructors chain here with this(), so this flag and the font list are
            // in place before their bodies assign the mode and factories.
            SetCustomFlagOne(true);
            // Starts as an empty list rather than null, so code reading the exclusion list right
            // after construction needs no null test.
            FontsToExclude = new List<string>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HtmlViewOptions"/> class.
        /// </summary>
        /// <param name="pageStreamFactory">The page stream factory.</param>
        private HtmlViewOptions(IPageStreamFactory pageStreamFactory)
            : this()
        {
            // Embedded mode means the options were built with a page factory only.
            SetEmbedded(true);
            this.pageStreamFactory = pageStreamFactory;
            // The shared EmptyResourceStreamFactory.Instance stands in for a resource factory.
            // This keeps the field non-null in embedded mode as well, so GetResourceStreamFactory
            // returns an object in both modes.
            resourceStreamFactory = EmptyResourceStreamFactory.Instance;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HtmlViewOptions" /> class.
        /// </summary>
        /// <param name="pageStreamFactory">The page stream factory.</param>
        /// <param name="resourceStreamFactory">The resource stream factory.</param>
        private HtmlViewOptions(IPageStreamFactory pageStreamFactory, IResourceStreamFactory resourceStreamFactory)
            : this()
        {
            // External mode stores the caller's resource factory as given, without wrapping it.
            SetEmbedded(false);
            this.pageStreamFactory = pageStreamFactory;
            this.resourceStreamFactory = resourceStreamFactory;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to render responsive page.
        /// </summary>
        /// <value>
        /// <c>true</c> if page will be render responsive; otherwise, <c>false</c>.
        /// If this option is true then fixed page size will be ignored.
        /// </value>
        public bool RenderResponsive { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether HTML contents will be minified. The default is false.
        /// </summary>
        /// <value>
        /// <c>true</c> if page will be minified; otherwise, <c>false</c>.
        /// </value>
        public bool Minify { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the document body should be rendered to a single page or multiple pages.
        /// This option is only applicable for Word processing documents. The default is false.
        /// </summary>
        /// <value>
        /// <c>true</c> if rendered to a single page; otherwise, <c>false</c>.
        /// </value>
        public bool RenderToSinglePage
        {
            // This property has no backing field. The value lives behind GetCustomFlagFour and
            // SetCustomFlagFour, so it is always read back from there.
            get { return GetCustomFlagFour(); }
            set { SetCustomFlagFour(value); }
        }

        /// <summary>
        /// Gets or sets a maximum width of image. The default is 0 that means no maximum width.
        /// </summary>
        /// <value>
        /// The maximum width of the image.
        /// </value>
        public int ImageMaxWidth { get; set; }

        /// <summary>
        /// Gets or sets a maximum height of image. The default is 0 that means no maximum height.
        /// </summary>
        /// <value>
        /// The maximum height of the image.
        /// </value>
        public int ImageMaxHeight { get; set; }

        /// <summary>
        /// Gets or sets width for each image. The default is calculated according to the document page size.
        /// </summary>
        public int ImageWidth { get; set; }

        /// <summary>
        /// Gets or sets height for each image. The default is calculated according to the document page size.
        /// </summary>
        public int ImageHeight { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the document should be prepared for printing. The default is false.
        /// </summary>
        /// <value>
        /// <c>true</c> if the document should be prepared for printing; otherwise, <c>false</c>.
        /// </value>
        public bool ForPrinting { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether fonts should be excluded. The default is false.
        /// </summary>
        /// <value>
        /// <c>true</c> if fonts should be excluded; otherwise, <c>false</c>.
        /// </value>
        public bool ExcludeFonts { get; set; }

        /// <summary>
        /// Gets or sets a list of fonts to exclude. Default is empty list.
        /// </summary>
        /// <value>
        /// The fonts to exclude.
        /// </value>
        public List<string> FontsToExclude { get; set; }

        /// <summary>
        /// Reflects which factory method created the options, not any property a caller can set.
        /// </summary>
        internal bool IsEmbedded()
        {
            return isEmbedded;
        }

        private void SetEmbedded(bool value)
        {
            isEmbedded = value;
        }

        /// <summary>
        /// Always the exact opposite of IsEmbedded, so code can branch on either one with no third
        /// case.
        /// </summary>
        internal bool IsExternal()
        {
            return !IsEmbedded();
        }

        /// <summary>
        /// Gets the page stream factory.
        /// </summary>
        /// <returns>
        /// The page stream factory.
        /// </returns>
        internal IPageStreamFactory GetPageStreamFactory()
        {
            return pageStreamFactory;
        }

        /// <summary>
        /// Gets the resource stream factory.
        /// </summary>
        /// <returns>
        /// The resource stream factory.
        /// </returns>
        internal IResourceStreamFactory GetResourceStreamFactory()
        {
            return resourceStreamFactory;
        }

        /// <summary>
        /// Creates view options for embedded HTML resources. If you need to save rendering result to files, please use <see cref="ForEmbeddedResources()" />, 
        /// <see cref="ForEmbeddedResources(string)" /> or <see cref="ForEmbeddedResources(GalnoRas.Viewer.Interfaces.IPageStreamFactory)" />.
        /// Use <see cref="ForEmbeddedResources(CreatePageStream)" /> or <see cref="ForEmbeddedResources(CreatePageStream, ReleasePageStream)" />
        /// if you need to save rendering result to streams.
        /// Don't forget to call <see cref="GalnoRas.Viewer.Viewer.Dispose()" />
        /// or use using statement to wrap instance creation to ensure all resources are released after rendering complete.
        /// </summary>
        /// <param name="createPageStream">The create page stream.</param>
        public static HtmlViewOptions ForEmbeddedResources(CreatePageStream createPageStream)
        {
            if (createPageStream == null)
            {
                throw new ArgumentNullException("createPageStream");
            }

            // No release callback is given, so ReleaseUnderlyingStream becomes the release step
            // for every page stream.
            return new HtmlViewOptions(new DelegatePageStreamFactory(createPageStream, ReleaseUnderlyingStream));
        }

        /// <summary>
        /// Creates view options for embedded HTML resources. 
        /// Don't forget to call <see cref="GalnoRas.Viewer.Viewer.Dispose()" />
        /// or use using statement to wrap instance creation to ensure all resources are released after rendering complete.
        /// </summary>
        /// <param name="createPageStream">The create page stream function.</param>
        /// <param name="releasePageStream">The release page stream action.</param>
        public static HtmlViewOptions ForEmbeddedResources(CreatePageStream createPageStream, ReleasePageStream releasePageStream)
        {
            // Both callbacks are required. createPageStream is checked first, so when both are
            // null the exception names createPageStream.
            if (createPageStream == null)
            {
                throw new ArgumentNullException("createPageStream");
            }

            if (releasePageStream == null)
            {
                throw new ArgumentNullException("releasePageStream");
            }

            return new HtmlViewOptions(new DelegatePageStreamFactory(createPageStream, releasePageStream));
        }

        /// <summary>
        /// Creates view options for embedded HTML resources. 
        /// Don't forget to call <see cref="GalnoRas.Viewer.Viewer.Dispose()" />
        /// or use using statement to wrap instance creation to ensure all resources are released after rendering complete.
        /// </summary>
        /// <param name="pageStreamFactory">The page stream factory.</param>
        public static HtmlViewOptions ForEmbeddedResources(IPageStreamFactory pageStreamFactory)
        {
            if (pageStreamFactory == null)
            {
                throw new ArgumentNullException("pageStreamFactory");
            }

            // The caller's factory is stored as it is, so its own release handling applies.
            return new HtmlViewOptions(pageStreamFactory);
        }

        /// <summary>
        /// Creates view options for embedded HTML resources.
        /// </summary>
        public static HtmlViewOptions ForEmbeddedResources()
        {
            // Uses the same page file format as the parameterless ForExternalResources, so both
            // defaults name page files the same way.
            return ForEmbeddedResources("p_{0}.html");
        }

        /// <summary>
        /// Creates view options for embedded HTML resources.
        /// </summary>
        /// <param name="filePathFormat">The page file path format.</param>
        public static HtmlViewOptions ForEmbeddedResources(string filePathFormat)
        {
            // An empty string is rejected too, still as ArgumentNullException. Because that type
            // derives from ArgumentException, a handler for either type catches it.
            if (string.IsNullOrEmpty(filePathFormat))
            {
                throw new ArgumentNullException(nameof(filePathFormat), ErrorMessages.NullOrEmptyStringExpected());
            }

            return new HtmlViewOptions(new PageStreamFactory(filePathFormat));
        }

        /// <summary>
        /// Creates view options for external HTML resources. 
        /// Please use <see cref="ForExternalResources()" />, <see cref="ForExternalResources(string, string, string)" />, or 
        /// <see cref="ForExternalResources(IPageStreamFactory, IResourceStreamFactory)" /> if you need to save rendering 
        /// result to files. Use <see cref="ForExternalResources(CreatePageStream, CreateResourceStream, CreateResourceUrl)" />
        /// or ForExternalResources(CreatePageStream, CreateResourceStream, CreateResourceUrl, 
        /// ReleasePageStream, ReleaseResourceStream) if you need to save rendering result to streams.
        /// Don't forget to call <see cref="GalnoRas.Viewer.Viewer.Dispose()" />
        /// or use using statement to wrap instance creation to ensure all resources are released after rendering complete.
        /// </summary>
        /// <param name="createPageStream">The create page stream.</param>
        /// <param name="createResourceStream">The create resource stream.</param>
        /// <param name="createResourceUrl">The create resource URL.</param>
        public static HtmlViewOptions ForExternalResources(CreatePageStream createPageStream, CreateResourceStream createResourceStream, CreateResourceUrl createResourceUrl)
        {
            if (createPageStream == null)
            {
                throw new ArgumentNullException("createPageStream");
            }

            if (createResourceStream == null)
            {
                throw new ArgumentNullException("createResourceStream");
            }

            if (createResourceUrl == null)
            {
                throw new ArgumentNullException("createResourceUrl");
            }

            // With only three callbacks, ReleaseUnderlyingStream is the release step for both page
            // streams and resource streams.
            return new HtmlViewOptions(
                new DelegatePageStreamFactory(createPageStream, ReleaseUnderlyingStream),
                new ResourceStreamFactory(createResourceStream, ReleaseUnderlyingStream, createResourceUrl));
        }

        /// <summary>
        /// Creates view options for external HTML resources. 
        /// Don't forget to call <see cref="GalnoRas.Viewer.Viewer.Dispose()" />
        /// or use using statement to wrap instance creation to ensure all resources are released after rendering complete.
        /// </summary>
        /// <param name="createPageStream">The create page stream method.</param>
        /// <param name="createResourceStream">The create resource stream method.</param>
        /// <param name="createResourceUrl">The create resource URL method.</param>
        /// <param name="releasePageStream">The release page stream method.</param>
        /// <param name="releaseResourceStream">The release resource stream method.</param>
        public static HtmlViewOptions ForExternalResources(
            CreatePageStream createPageStream,
            CreateResourceStream createResourceStream,
            CreateResourceUrl createResourceUrl,
            ReleasePageStream releasePageStream,
            ReleaseResourceStream releaseResourceStream)
        {
            // All five callbacks are mandatory and are checked in parameter order. Unlike the
            // three-callback overload, nothing here falls back to ReleaseUnderlyingStream.
            if (createPageStream == null)
            {
                throw new ArgumentNullException("createPageStream");
            }

            if (createResourceStream == null)
            {
                throw new ArgumentNullException("createResourceStream");
            }

            if (createResourceUrl == null)
            {
                throw new ArgumentNullException("createResourceUrl");
            }

            if (releasePageStream == null)
            {
                throw new ArgumentNullException("releasePageStream");
            }

            if (releaseResourceStream == null)
            {
                throw new ArgumentNullException("releaseResourceStream");
            }

            return new HtmlViewOptions(
                new DelegatePageStreamFactory(createPageStream, releasePageStream),
                new ResourceStreamFactory(createResourceStream, releaseResourceStream, createResourceUrl));
        }

        /// <summary>
        /// Creates view options for external HTML resources. 
        /// Don't forget to call <see cref="GalnoRas.Viewer.Viewer.Dispose()" />
        /// or use using statement to wrap instance creation to ensure all resources are released after rendering complete.
        /// </summary>
        /// <param name="pageStreamFactory">The page stream factory.</param>
        /// <param name="resourceStreamFactory">The resource stream factory.</param>
        public static HtmlViewOptions ForExternalResources(IPageStreamFactory pageStreamFactory, IResourceStreamFactory resourceStreamFactory)
        {
            // Both factories are required and are checked in parameter order, so a null page
            // factory is reported before a null resource factory.
            if (pageStreamFactory == null)
            {
                throw new ArgumentNullException(nameof(pageStreamFactory));
            }

            if (resourceStreamFactory == null)
            {
                throw new ArgumentNullException(nameof(resourceStreamFactory));
            }

            // Both factories are stored without wrapping, so their own release and URL logic is
            // used unchanged.
            return new HtmlViewOptions(pageStreamFactory, resourceStreamFactory);
        }

        /// <summary>
        /// Creates view options for external HTML resources. 
        /// Don't forget to call <see cref="GalnoRas.Viewer.Viewer.Dispose()" />
        /// or use using statement to wrap instance creation to ensure all resources are released after rendering complete.
        /// </summary>
        public static HtmlViewOptions ForExternalResources()
        {
            // The resource file path format and the resource URL format are the same string here.
            // If only one of them is edited, the two patterns no longer match.
            return ForExternalResources(
               "p_{0}.html",
               "p_{0}_{1}",
               "p_{0}_{1}"
            );
        }

        /// <summary>
        /// Creates view options for external HTML resources. 
        /// Don't forget to call <see cref="GalnoRas.Viewer.Viewer.Dispose()" />
        /// or use using statement to wrap instance creation to ensure all resources are released after rendering complete.
        /// </summary>
        /// <param name="filePathFormat">The page file path format.</param>
        /// <param name="resourceFilePathFormat">The resource file path format.</param>
        /// <param name="resourceUrlFormat">The resource URL format.</param>
        public static HtmlViewOptions ForExternalResources(
            string filePathFormat,
            string resourceFilePathFormat,
            string resourceUrlFormat)
        {
            // Checked in parameter order. An empty string fails the same way as null, as
            // ArgumentNullException with the shared error message.
            if (string.IsNullOrEmpty(filePathFormat))
            {
                throw new ArgumentNullException(nameof(filePathFormat), ErrorMessages.NullOrEmptyStringExpected());
            }

            if (string.IsNullOrEmpty(resourceFilePathFormat))
            {
                throw new ArgumentNullException(nameof(resourceFilePathFormat), ErrorMessages.NullOrEmptyStringExpected());
            }

            if (string.IsNullOrEmpty(resourceUrlFormat))
            {
                throw new ArgumentNullException(nameof(resourceUrlFormat), ErrorMessages.NullOrEmptyStringExpected());
            }

            // File-based factories for both pages and resources, built from the three validated
            // format strings.
            return new HtmlViewOptions(
                new PageStreamFactory(filePathFormat),
                new FileResourceFactory(resourceFilePathFormat, resourceUrlFormat));
        }
    }
}
