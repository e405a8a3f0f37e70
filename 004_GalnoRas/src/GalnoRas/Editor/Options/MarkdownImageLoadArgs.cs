using System;

namespace GalnoRas.Editor.Options
{
    /// <summary>
    /// Provides data for callback function to handle image loading while opening/loading document.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class MarkdownImageLoadArgs
    {
        /// <summary>
        /// Gets or sets MArkdown file name.
        /// </summary>
        /// <value>Name of the file.</value>
        public string ImageFileName { get; set; }

        /// <summary>
        /// Held privately, so callers can supply image bytes only through SetData, and only
        /// internal code reads them back through GetData.
        /// </summary>
        private byte[] data;

        /// <summary>
        /// Sets the image data.
        /// </summary>
        /// <param name="data">The image data to be set.</param>
        public void SetData(byte[] data) 
        {
            // Keeps the array reference exactly as passed, with no copy or null check. A later
            // call replaces it.
            this.data = data;
        }

        /// <summary>
        /// Gets the image data.
        /// </summary>
        /// <returns>The image data as a byte array.</returns>
        internal byte[] GetData() => this.data;

        /// <summary>
        /// Gets or sets if the markdown file is an absolute URI.
        /// </summary>
        /// <value>Boolean value that indicate the absolute URI or not.</value>
        public bool IsAbsoluteUri { get; set; }
    }
}
