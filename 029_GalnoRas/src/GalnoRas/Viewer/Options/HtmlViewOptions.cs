using System;
using System.Collections.Generic;
using GalnoRas.Viewer.Helpers;
using GalnoRas.Viewer.Interfaces;

namespace GalnoRas.Viewer.Options
{
    /// <summary>
    /// Options for rendering pages to HTML. Every constructor is private, so instances come only
    /// from the static ForEmbeddedResources and ForExternalResources methods. Embedded mode takes a
    /// page factory plus the library's default resource factory. External mode takes both factories
    /// from the caller.
    /// </summary>
    public class HtmlViewOptions : ViewOptions
    {
        bool renderResponsive;
        bool minify;
        int imageMaxWidth;
        int imageMaxHeight;
        int imageWidth;
        int imageHeight;
        bool forPrinting;
        bool excludeFonts;
        List<string> fontsToExclude;
        bool removeJavaScript;
        bool isEmbedded;
        readonly IPageStreamFactory pageStreamFactory;
        readonly IResourceStreamFactory resourceStreamFactory;

        /// <summary>
        /// Shared setup that both other constructors run first through this(). The font exclusion
        /// list starts empty and JavaScript removal starts on, so callers can add fonts without
        /// creating a list.
        /// </summary>
        HtmlViewOptions()
        {
            SetOutputFlag(true);
            // FontsToExclude has a public setter, so this list is only the starting value and may
            // later be replaced or set to null.
            FontsToExclude = new List<string>();
            RemoveJavaScript = true;
        }

        /// <summary>
        /// Embedded mode. The resource factory field is still set, to the library default, so it is
        /// filled in both modes.
        /// </summary>
        HtmlViewOptions(IPageStreamFactory pageStreamFactory) : this()
        {
            SetEmbedded(true);
            this.pageStreamFactory = pageStreamFactory;
            this.resourceStreamFactory = DefaultStreamFactories.DefaultResourceStreamFactory;
        }

        /// <summary>
        /// External mode: pages and resources both go through the caller's factories. Null checks
        /// happen in the public static methods, not here.
        /// </summary>
        HtmlViewOptions(IPageStreamFactory pageStreamFactory, IResourceStreamFactory resourceStreamFactory) : this()
        {
            SetEmbedded(false);
            this.pageStreamFactory = pageStreamFactory;
            this.resourceStreamFactory = resourceStreamFactory;
        }

        /// <summary>
        /// <para>Determines if output page HTML should be responsive so that page content is spanning the entire width of the page and not set to specified with.</para>
        /// <para>Use this option if you prefer your content to be rendered responsively.</para>
        /// </summary>
        public bool RenderResponsive
        {
            get { return renderResponsive; }
            set { renderResponsive = value; }
        }

        /// <summary>
        /// <para>Enables HTML minification. All unnecessary tags, comments, whitespace and redundant CSS style's properties are removed.</para>
        /// </summary>
        public bool Minify
        {
            get { return minify; }
            set { minify = value; }
        }

        /// <summary>
        /// This value is stored in the base ViewOptions through its accessors, not in a field of
        /// this class.
        /// </summary>
        public bool RenderToSinglePage
        {
            get { return GetRenderToSinglePage(); }
            set { SetRenderToSinglePage(value); }
        }

        public int ImageMaxWidth
        {
            get { return imageMaxWidth; }
            set { imageMaxWidth = value; }
        }

        public int ImageMaxHeight
        {
            get { return imageMaxHeight; }
            set { imageMaxHeight = value; }
        }

        public int ImageWidth
        {
            get { return imageWidth; }
            set { imageWidth = value; }
        }

        public int ImageHeight
        {
            get { return imageHeight; }
            set { imageHeight = value; }
        }

        public bool ForPrinting
        {
            get { return forPrinting; }
            set { forPrinting = value; }
        }

        public bool ExcludeFonts
        {
            get { return excludeFonts; }
            set { excludeFonts = value; }
        }

        public List<string> FontsToExclude
        {
            get { return fontsToExclude; }
            set { fontsToExclude = value; }
        }

        public bool RemoveJavaScript
        {
            get { return removeJavaScript; }
            set { removeJavaScript = value; }
        }

        /// <summary>
        /// Embedded and external are the only two modes, and IsExternal always returns the opposite
        /// of this.
        /// </summary>
        internal bool IsEmbedded()
        {
            return isEmbedded;
        }

        /// <summary>
        /// Private, so the mode is fixed by whichever constructor built the instance.
        /// </summary>
        void SetEmbedded(bool value)
        {
            isEmbedded = value;
        }

        internal bool IsExternal()
        {
            return !IsEmbedded();
        }

        internal IPageStreamFactory GetPageStreamFactory()
        {
            return this.pageStreamFactory;
        }

        internal IResourceStreamFactory GetResourceStreamFactory()
        {
            return this.resourceStreamFactory;
        }

        /// <summary>
        /// Creates a new <see cref="HtmlViewOptions"/> instance to render document 
        /// with embedded resources (CSS and fonts) using the specified page stream factory.
        /// </summary>
        /// <param name="createPageStream"><see cref="CreatePageStream"/> delegate that creates page stream.</param>
        public static HtmlViewOptions ForEmbeddedResources(CreatePageStream createPageStream)
        {
            if (createPageStream == null)
            {
                throw new ArgumentNullException(nameof(createPageStream));
            }
            // With no release delegate given, page streams are released through the platform
            // engine's default.
            return new HtmlViewOptions(new PageStreamFactory2(createPageStream, PlatformHelper.Engine.ReleasePageStream));
        }

        /// <summary>
        /// Creates a new <see cref="HtmlViewOptions"/> instance to render document 
        /// with embedded resources (CSS and fonts) using the specified page stream delegates.
        /// </summary>
        /// <param name="createPageStream"><see cref="CreatePageStream"/> delegate that creates page stream.</param>
        /// <param name="releasePageStream"><see cref="ReleasePageStream"/> delegate that releases page stream.</param>
        public static HtmlViewOptions ForEmbeddedResources(CreatePageStream createPageStream, ReleasePageStream releasePageStream)
        {
            if (createPageStream == null)
            {
                throw new ArgumentNullException(nameof(createPageStream));
            }
            if (releasePageStream == null)
            {
                throw new ArgumentNullException(nameof(releasePageStream));
            }
            return new HtmlViewOptions(new PageStreamFactory2(createPageStream, releasePageStream));
        }

        /// <summary>
        /// Creates a new <see cref="HtmlViewOptions"/> instance to render the document 
        /// with embedded resources (CSS and fonts) using the page stream factory.
        /// </summary>
        public static HtmlViewOptions ForEmbeddedResources(IPageStreamFactory pageStreamFactory)
        {
            if (pageStreamFactory == null)
            {
                throw new ArgumentNullException(nameof(pageStreamFactory));
            }
            return new HtmlViewOptions(pageStreamFactory);
        }

        /// <summary>
        /// Creates a new <see cref="HtmlViewOptions"/> instance to render document 
        /// with embedded resources (CSS and fonts) using file system as storage for HTML pages.
        /// </summary>
        public static HtmlViewOptions ForEmbeddedResources()
        {
            // Forwards to the string overload with the default page format.
            return ForEmbeddedResources("{0}.html");
        }

        /// <summary>
        /// <para>Creates a new <see cref="HtmlViewOptions"/> instance to render document 
        /// with embedded resources (CSS and fonts) using file system as storage for HTML pages.</para>
        /// </summary>
        /// <param name="filePathFormat">
        /// <para><see cref="FilePathFormat"/> that specifies output file path to save rendering results.</para>
        /// <para>Valid file path format should consist of two parts separated by forward slash. 
        /// Left side should point to a directory path which exists. 
        /// Right side should point out a file path format used by <see cref="String.Format(string,object[])"/> method.</para>
        /// <para>For example: "C:\Users\Tester\Documents\ViewerOutput\{0}.html".</para>
        /// </param>
        public static HtmlViewOptions ForEmbeddedResources(string filePathFormat)
        {
            // Null and empty strings both throw ArgumentNullException.
            if (string.IsNullOrEmpty(filePathFormat))
            {
                throw new ArgumentNullException(nameof(filePathFormat), ErrorMessages.GetLabel());
            }
            return new HtmlViewOptions(new PageStreamFactory3(filePathFormat));
        }

        /// <summary>
        /// <para>Creates a new <see cref="HtmlViewOptions"/> instance to render document 
        /// using specified <see cref="GalnoRas.Viewer.Interfaces.CreatePageStream"/>, <see cref="GalnoRas.Viewer.Interfaces.CreateResourceStream"/> 
        /// and <see cref="GalnoRas.Viewer.Interfaces.CreateResourceUrl"/> delegates.</para>
        /// </summary>
        /// <param name="createPageStream"><see cref="GalnoRas.Viewer.Interfaces.CreatePageStream"/> delegate that creates page stream.</param>
        /// <param name="createResourceStream"><see cref="GalnoRas.Viewer.Interfaces.CreateResourceStream"/> delegate that creates resource stream.</param>
        /// <param name="createResourceUrl"><see cref="GalnoRas.Viewer.Interfaces.CreateResourceUrl"/> delegate that constructs resource URL.</param>
        public static HtmlViewOptions ForExternalResources(CreatePageStream createPageStream,
            CreateResourceStream createResourceStream,
            CreateResourceUrl createResourceUrl)
        {
            if (createPageStream == null)
            {
                throw new ArgumentNullException(nameof(createPageStream));
            }
            if (createResourceStream == null)
            {
                throw new ArgumentNullException(nameof(createResourceStream));
            }
            if (createResourceUrl == null)
            {
                throw new ArgumentNullException(nameof(createResourceUrl));
            }
            // The caller's create delegates are paired with the platform engine's default release
            // delegates. Use the five-argument overload to control release.
            var pageStreamFactory = new PageStreamFactory2(createPageStream, PlatformHelper.Engine.ReleasePageStream);
            IResourceStreamFactory resourceStreamFactory = new ResourceStreamFactory2(createResourceStream, PlatformHelper.Engine.ReleaseResourceStream, createResourceUrl);
            return new HtmlViewOptions(pageStreamFactory, resourceStreamFactory);
        }

        /// <summary>
        /// <para>Creates a new <see cref="HtmlViewOptions"/> instance to render document 
        /// using specified delegates.</para>
        /// </summary>
        /// <param name="createPageStream"><see cref="GalnoRas.Viewer.Interfaces.CreatePageStream"/> delegate that creates page stream.</param>
        /// <param name="createResourceStream"><see cref="GalnoRas.Viewer.Interfaces.CreateResourceStream"/> delegate that creates resource stream.</param>
        /// <param name="createResourceUrl"><see cref="GalnoRas.Viewer.Interfaces.CreateResourceUrl"/> delegate that constructs resource URL.</param>
        /// <param name="releasePageStream"><see cref="GalnoRas.Viewer.Interfaces.ReleasePageStream"/> delegate that releases page stream.</param>
        /// <param name="releaseResourceStream"><see cref="GalnoRas.Viewer.Interfaces.ReleaseResourceStream"/> delegate that releases resource stream.</param>
        public static HtmlViewOptions ForExternalResources(CreatePageStream createPageStream,
            CreateResourceStream createResourceStream,
            CreateResourceUrl createResourceUrl,
            ReleasePageStream releasePageStream,
            ReleaseResourceStream releaseResourceStream)
        {
            // All five delegates are required. Checks run in parameter order, so the first null
            // one decides which parameter name the exception carries.
            if (createPageStream == null)
            {
                throw new ArgumentNullException(nameof(createPageStream));
            }
            if (createResourceStream == null)
            {
                throw new ArgumentNullException(nameof(createResourceStream));
            }
            if (createResourceUrl == null)
            {
                throw new ArgumentNullException(nameof(createResourceUrl));
            }
            if (releasePageStream == null)
            {
                throw new ArgumentNullException(nameof(releasePageStream));
            }
            if (releaseResourceStream == null)
            {
                throw new ArgumentNullException(nameof(releaseResourceStream));
            }
            var pageStreamFactory = new PageStreamFactory2(createPageStream, releasePageStream);
            IResourceStreamFactory resourceStreamFactory = new ResourceStreamFactory2(createResourceStream, releaseResourceStream, createResourceUrl);
            return new HtmlViewOptions(pageStreamFactory, resourceStreamFactory);
        }

        /// <summary>
        /// Creates a new <see cref="HtmlViewOptions"/> instance to render the document 
        /// with external resources (CSS and fonts) using the page stream factory and resource stream factory.
        /// </summary>
        /// <param name="pageStreamFactory"><see cref="IPageStreamFactory"/> instance.</param>
        /// <param name="resourceStreamFactory"><see cref="IResourceStreamFactory"/> instance.</param>
        public static HtmlViewOptions ForExternalResources(IPageStreamFactory pageStreamFactory, IResourceStreamFactory resourceStreamFactory)
        {
            if (pageStreamFactory == null)
            {
                throw new ArgumentNullException(nameof(pageStreamFactory));
            }
            if (resourceStreamFactory == null)
            {
                throw new ArgumentNullException(nameof(resourceStreamFactory));
            }
            return new HtmlViewOptions(pageStreamFactory, resourceStreamFactory);
        }

        /// <summary>
        /// <para>Creates a new <see cref="HtmlViewOptions"/> instance to render document 
        /// using file system as storage for HTML pages and resources.</para>
        /// </summary>
        public static HtmlViewOptions ForExternalResources()
        {
            // The resource file path format and the resource URL format are the same string. A
            // link written into a page therefore names the same relative path that the resource
            // was saved under.
            return ForExternalResources("{0}.html", "resources/{0}", "resources/{0}");
        }

        /// <summary>
        /// <para>Creates a new <see cref="HtmlViewOptions"/> instance to render document 
        /// using file system as storage for HTML pages and resources.</para>
        /// </summary>
        /// <param name="filePathFormat">
        /// <para><see cref="FilePathFormat"/> that specifies output file path to save rendering results.</para>
        /// <para>Valid file path format should consist of two parts separated by forward slash. 
        /// Left side should point to a directory path which exists. 
        /// Right side should point out a file path format used by <see cref="String.Format(string,object[])"/> method.</para>
        /// <para>For example: "C:\Users\Tester\Documents\ViewerOutput\{0}.html".</para>
        /// </param>
        /// <param name="resourceFilePathFormat">
        /// <para><see cref="FilePathFormat"/> for resources that specifies resource file path to save resources to disk.</para>
        /// </param>
        /// <param name="resourceUrlFormat">
        /// <para>Format used to generate links in HTML code to resources. Resource URL is generated using 
        /// <see cref="String.Format(string,object[])"/> method on specified format.</para>
        /// <para>For example: "resources/{0}".</para>
        /// </param>
        public static HtmlViewOptions ForExternalResources(string filePathFormat, string resourceFilePathFormat, string resourceUrlFormat)
        {
            // Each format is checked in parameter order, and a null or empty value throws.
            if (string.IsNullOrEmpty(filePathFormat))
            {
                throw new ArgumentNullException(nameof(filePathFormat), ErrorMessages.GetLabel());
            }
            if (string.IsNullOrEmpty(resourceFilePathFormat))
            {
                throw new ArgumentNullException(nameof(resourceFilePathFormat), ErrorMessages.GetLabel());
            }
            if (string.IsNullOrEmpty(resourceUrlFormat))
            {
                throw new ArgumentNullException(nameof(resourceUrlFormat), ErrorMessages.GetLabel());
            }
            // Resources are saved using the file path format. Links written into the HTML use the
            // URL format.
            return new HtmlViewOptions(new PageStreamFactory3(filePathFormat), new ResourceStreamFactory(resourceFilePathFormat, resourceUrlFormat));
        }
    }
}
