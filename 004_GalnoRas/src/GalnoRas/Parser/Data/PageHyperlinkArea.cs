/*
 * Pairs a hyperlink's visible text and target URL with the page region where it appears. Both
 * strings are readonly and stored exactly as given, so either may be null.
 */
namespace GalnoRas.Parser.Data
{
    using System.Diagnostics;
    using System.Runtime.InteropServices;


    [ComVisible(false)]
    public sealed class PageHyperlinkArea : PageArea
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string linkText;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string linkUrl;

        public PageHyperlinkArea(string text, string url, Page page, Rectangle rectangle)
            : base(page, rectangle)
        {
            linkText = text;
            linkUrl = url;
        }

        public string Text
        {
            get
            {
                return linkText;
            }
        }

        public string Url
        {
            get
            {
                return linkUrl;
            }
        }
    }
}
