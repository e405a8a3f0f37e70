using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Convert;
using System.Runtime.InteropServices;

namespace GalnoRas.Conversion.Options.Load
{
    /// <summary>
    /// Web load load options
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class WebLoadOptions : LoadOptions, IResourceLoadingOptions, IPageNumberingLoadOptions
    {
        private bool _usePdf;
        /// <summary>
        /// The field starts as AbsolutePositioning, which is the mode UsePdf requires.
        /// </summary>
        private HtmlRenderingModes _htmlRenderingMode = HtmlRenderingModes.AbsolutePositioning;
        public WebLoadOptions()
        {
            // Default timeout is 20 seconds.
            ResourceLoadingTimeout = TimeSpan.FromSeconds(20);
            this.Format = WebFileType.Html;
        }

        /// <summary>
        /// Source web format (HTML or MHTML)
        /// </summary>
        public new WebFileType Format
        {
            get
            {
                return (WebFileType)base.Format;
            }
            set
            {
                base.Format = value;
            }
        }

        /// <summary>
        /// Enables page numbering
        /// </summary>
        public bool PageNumbering { get; set; }

        /// <summary>
        /// The full base path of the document which needs to be loaded.
        /// This allows to resolve relative paths in the document while loading.
        /// </summary>
        public string BasePath { get; set; }

        /// <summary>
        /// The name of the encoding that is used during reading of the document (Document).
        /// </summary>
        public string Encoding { get; set; }

        /// <summary>
        /// Gets or sets timeout when resources are loading.
        /// </summary>
        public TimeSpan ResourceLoadingTimeout { get; set; }

        /// <summary>
        /// Gets or sets a properties indicating whether is needed to load external references of HTML document.
        /// </summary>
        public bool SkipExternalResources { get; set; }

        /// <summary>
        /// Gets or sets allowed URI for loading resources. Do not affect root and BasePath values.
        /// </summary>
        public IList<string> WhitelistedResources { get; set; }

        /// <summary>
        /// If true, PDF will be used for rendering. 
        /// </summary>
        public bool UsePdf
        {
            get => _usePdf;
            set
            {
                _usePdf = value;
                // Turning PDF on forces AbsolutePositioning. That setter only clears UsePdf for
                // Flow, so the two setters never call each other in a loop.
                if (_usePdf)
                    HtmlRenderingMode = HtmlRenderingModes.AbsolutePositioning;
            }
        }

        /// <summary>
        /// Html rendering mode
        /// </summary>
        public HtmlRenderingModes HtmlRenderingMode
        {
            get => _htmlRenderingMode;
            set
            {
                _htmlRenderingMode = value;
                // Flow and UsePdf never hold together; whichever of the two is set last wins.
                // Setting UsePdf to false leaves the mode alone, so there is no recursion.
                if (_htmlRenderingMode == HtmlRenderingModes.Flow)
                    UsePdf = false;

            }
        }

        /// <summary>
        /// A callback to configure headers before making an HTTP request.
        /// The first argument is a request URL. The second argument is a request headers.
        /// The second argument can be modified to change headers.
        /// </summary>
        public Action<string, NameValueCollection> ConfigureHeaders { get; set; }

        /// <summary>
        /// A callback that returns a credentials for accessing the specified URL.
        /// The argument is a request URL.
        /// </summary>
        public Func<string, ICredentials> CredentialsProvider { get; set; }

        /// <inheritdoc />
        protected override IEnumerable<object> GetEqualityComponents()
        {
            // UsePdf, HtmlRenderingMode, ConfigureHeaders and CredentialsProvider are left out, so
            // options differing only in these compare equal.
            yield return PageNumbering;
            yield return Format;
            yield return BasePath;
            yield return Encoding;
            yield return ResourceLoadingTimeout;
            yield return SkipExternalResources;
            // The list is yielded as one object rather than item by item, so equality rests on how
            // the list itself compares.
            yield return WhitelistedResources;
        }
    }
}
