using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.SHX
{
    /// <summary>
    /// Represents a CodePage that is loaded from a SHX file.
    /// </summary>
    [ComVisible(false)]
    public class ShxCodePage
    {
        /// <summary>
        /// Holds the name and code page exactly as given; neither the constructor nor the setters
        /// check for null or an unknown value.
        /// </summary>
        private string fileName;
        private CodePages codePage;

        /// <summary>
        /// Initializes the new instance of the <see cref="ShxCodePage"/> class.
        /// </summary>
        /// <param name="fileName">Name of the shx data source file.</param>
        /// <param name="codePage">CodePage loaded from a SHX file.</param>
        public ShxCodePage(string fileName, CodePages codePage)
        {
            this.fileName = fileName;
            this.codePage = codePage;
        }

        /// <summary>
        /// Gets or sets file name, ex: gbigbig.shx
        /// </summary>
        /// <value>
        /// The name of the file.
        /// </value>
        public string FileName
        {
            get { return this.fileName; }
            set { this.fileName = value; }
        }

        /// <summary>
        /// Gets or sets the CodePage.
        /// </summary>
        /// <value>
        /// The code page.
        /// </value>
        public CodePages CodePage
        {
            // A plain field read with no conversion, so callers see whatever value was last
            // assigned, including an unset default.
            get { return this.codePage; }
            set { this.codePage = value; }
        }
    }
}
