using System.Text;

namespace SelneNo.ImageOptions
{
    /// <summary>
    /// Image options for exporting image within HTML5 canvas element elements.
    /// </summary>
    public class Html5CanvasOptions : ImageOptionsBase
    {
        /// <summary>
        /// Stays null unless a caller sets it; the constructor gives no default id.
        /// </summary>
        private string _canvasTagId;

        private bool _fullHtmlPage;

        private Encoding _encoding;

        /// <summary>
        /// Initializes a new instance of the <see cref="Html5CanvasOptions"/> class.
        /// </summary>
        public Html5CanvasOptions()
        {
            // A new instance defaults to producing a full HTML page; set this to false to get only
            // the DIV fragment.
            FullHtmlPage = true;
            // UTF-8 is the default encoding for the string output; a caller may replace it,
            // including with null.
            Encoding = Encoding.UTF8;
        }

        /// <summary>
        /// Get or set id of canvas tag
        /// </summary>
        public string CanvasTagId
        {
            get
            {
                return _canvasTagId;
            }

            set
            {
                _canvasTagId = value;
            }
        }

        /// <summary>
        /// Get or set flag, indicates that result html will be full page or just DIV element.
        /// </summary>
        public bool FullHtmlPage
        {
            get { return _fullHtmlPage; }
            set { _fullHtmlPage = value; }
        }

        /// <summary>
        /// Get or set encoding of string data.
        /// </summary>
        public Encoding Encoding
        {
            get { return _encoding; }
            set { _encoding = value; }
        }
    }
}
