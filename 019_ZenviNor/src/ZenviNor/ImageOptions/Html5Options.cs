namespace ZenviNor.ImageOptions
{
    using System.Text;

    /// <summary>
    ///  Html5Canvas output options
    /// </summary>
    public class Html5Options : ImageOptionsBase
    {       
        /// <summary>
        /// Stays null until the caller sets it; nothing in this class supplies a default id.
        /// </summary>
        private string canvasTagId;
        private bool fullHtmlPage;
        private Encoding encoding;

        /// <inheritdoc/>
        public override FileFormat TargetFormat => FileFormat.Html5Canvas;

        /// <summary>
        /// Initializes a new instance of the <see cref="Html5Options"/> class.
        /// </summary>
        public Html5Options()
        {
            // A new instance produces a full page rather than a bare canvas fragment unless the
            // caller turns this off.
            this.FullHtmlPage = true;
            // Text is written as UTF-8 by default; a caller may replace it, and null is not
            // rejected here.
            this.Encoding = Encoding.UTF8;
        }

        /// <summary>
        ///  Get or set html5 canvas tag id.
        /// </summary>
        public string CanvasTagId { get => this.canvasTagId; set => this.canvasTagId = value; }

        /// <summary>
        /// Gets or sets a value indicating whether [full HTML page].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [full HTML page]; otherwise, <c>false</c>.
        /// </value>
        public bool FullHtmlPage { get => this.fullHtmlPage; set => this.fullHtmlPage = value; }

        /// <summary>
        /// Gets or sets the encoding.
        /// </summary>
        /// <value>
        /// The encoding.
        /// </value>
        public Encoding Encoding { get => this.encoding; set => this.encoding = value; }
    }
}
