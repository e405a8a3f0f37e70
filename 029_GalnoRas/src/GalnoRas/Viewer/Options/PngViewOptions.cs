using System;
using GalnoRas.Viewer.Interfaces;


namespace GalnoRas.Viewer.Options
{
    /// <summary>
    /// Options to be used for view document as PNG files.
    /// </summary>
    public class PngViewOptions : ViewOptions, IMaxSizeOptions
    {
        private bool extractText;
        private int width;
        private int height;
        /// <summary>
        /// Every constructor either assigns this field or throws, so it is never null once an
        /// instance exists.
        /// </summary>
        private readonly IPageStreamFactory streamFactory;
        private int maxWidth;
        private int maxHeight;


        /// <summary>
        /// Represents the constructor for <c>PngViewOptions</c> object.
        /// </summary>
        /// <param name="createPageStream">Function that takes a file name and stream factory object and creates a readable output stream for the file</param>
        public PngViewOptions(CreatePageStream createPageStream)
        {
            // A missing callback fails here, at construction.
            if (createPageStream == null)
            {
                throw new ArgumentNullException("createPageStream");
            }

            // With no release callback supplied, releasing a page stream simply disposes it.
            this.streamFactory = new PageStreamFactory2(createPageStream, o => o.Dispose());
        }


        /// <summary>
        /// Represents the constructor for <c>PngViewOptions</c> object.
        /// </summary>
        /// <param name="createPageStream">Function that takes a file name and stream factory object and creates a readable output stream for the file</param>
        /// <param name="releasePageStream">Action that takes a readable output stream and a parameter to indicate whether the stream could be closed. Use this action to release and close the stream</param>
        public PngViewOptions(CreatePageStream createPageStream, ReleasePageStream releasePageStream)
        {
            if (createPageStream == null)
            {
                throw new ArgumentNullException("createPageStream");
            }

            if (releasePageStream == null)
            {
                throw new ArgumentNullException("releasePageStream");
            }

            this.streamFactory = new PageStreamFactory2(createPageStream, releasePageStream);
        }


        /// <summary>
        /// Represents the constructor for <c>PngViewOptions</c> object.
        /// </summary>
        /// <param name="pageStreamFactory">Object that create streams for the view results</param>
        public PngViewOptions(IPageStreamFactory pageStreamFactory)
        {
            // The caller's factory is stored as given and handles both creating and releasing page
            // streams.
            if (pageStreamFactory == null)
            {
                throw new ArgumentNullException("pageStreamFactory");
            }

            this.streamFactory = pageStreamFactory;
        }


        /// <summary>
        /// Represents the constructor for <c>PngViewOptions</c> object.
        /// </summary>
        public PngViewOptions() : this("{0}.png")
        {
        }


        /// <summary>
        /// Represents the constructor for <c>PngViewOptions</c> object.
        /// </summary>
        /// <param name="filePathFormat">The format for view file name. Be default, used <c>"{0}.png"</c>. If it is changed to something else, for example <c>"{0}.image"</c>, then created files will have names like <c>"page1.image"</c>, <c>"page2.image"</c>, etc.</param>
        public PngViewOptions(string filePathFormat)
        {
            // Both null and empty formats are rejected. "{0}" receives the page name, so "{0}.png"
            // yields "page1.png", "page2.png" and so on.
            if (string.IsNullOrEmpty(filePathFormat))
            {
                throw new ArgumentNullException("filePathFormat", ErrorMessages.GetLabel());
            }

            this.streamFactory = new PageStreamFactory3(filePathFormat);
        }


        /// <summary>
        /// Indicates whether the text that is obtained from the document should be extracted.
        /// If <c>true</c>, all the text within the document is extracted and stored with the rendered image.
        /// </summary>
        public bool ExtractText
        {
            get { return this.extractText; }
            set { this.extractText = value; }
        }


        /// <summary>
        /// Gets or sets the width of the output image.
        /// </summary>
        public int Width
        {
            // Defaults to 0 until set.
            get { return this.width; }
            set { this.width = value; }
        }


        /// <summary>
        /// Gets or sets the height of the output image.
        /// </summary>
        public int Height
        {
            get { return this.height; }
            set { this.height = value; }
        }


        /// <summary>
        /// Gets or sets the maximum width of the output image.
        /// </summary>
        public int MaxWidth
        {
            // Defaults to 0 until set. ViewInfoOptions copies this value through IMaxSizeOptions.
            get { return this.maxWidth; }
            set { this.maxWidth = value; }
        }


        /// <summary>
        /// Gets or sets the maximum height of the output image.
        /// </summary>
        public int MaxHeight
        {
            get { return this.maxHeight; }
            set { this.maxHeight = value; }
        }


        /// <summary>
        /// Internal accessor that returns whichever factory the constructor chose.
        /// </summary>
        internal IPageStreamFactory GetPageStreamFactory()
        {
            return this.streamFactory;
        }
    }
}
