namespace GalnoRas.Parser.Legacy.Extractors
{
    using System;
    using System.Drawing;
    using System.IO;

    /// <summary>
    /// Represents the image area in a document.
    /// </summary>
    [System.Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class ImageArea
    {
        #region Fields

        /// <summary>
        /// Gets or sets image stream.
        /// </summary>
        private Stream imageStream;

        /// <summary>
        /// Gets or sets page of the document.
        /// </summary>
        private DocumentPage page;

        /// <summary>
        /// Gets or sets rectangle.
        /// </summary>
        private Rectangle rectangle;

        /// <summary>
        /// Gets or sets image rotation.
        /// </summary>
        private double rotation;

        /// <summary>
        /// Gets or sets image media type.
        /// </summary>
        private string mediaType;
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Creating the area also registers it with the page, so the caller must not add it to the
        /// page a second time.
        /// </summary>
        public ImageArea(Rectangle rectangle, Stream imageStream, string mediaType, double rotation, DocumentPage page)
            : this(rectangle, imageStream, mediaType, rotation)
        {
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }

            // The page is assigned first so that Page is not null on the next line; AddImageArea
            // then sets the same page again.
            this.SetPage(page);
            this.Page.AddImageArea(this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageArea"/> class. 
        /// </summary>
        /// <param name="rectangle">Rectangle of the image.</param>
        /// <param name="mediaType">Image media type.</param>
        /// <param name="rotation">Rotation of the image.</param>
        internal ImageArea(Rectangle rectangle, Stream imageStream, string mediaType, double rotation)
        {
            // Rectangle here is a value type, so this comparison can never be true.
            if (rectangle == null)
            {
                throw new ArgumentNullException("rectangle");
            }

            if (imageStream == null)
            {
                throw new ArgumentNullException("imageStream");
            }

            this.SetRectangle(rectangle);
            // The media type is stored upper-cased, so comparisons against it must use upper-case
            // text.
            this.SetMediaType(mediaType == null ? string.Empty : mediaType.ToUpperInvariant());
            this.SetRotation(rotation);
            this.imageStream = imageStream;
        }

        #endregion

        #region Public Properties

            /// <summary>
            /// Gets page of the document.
            /// </summary>
            public DocumentPage Page => page;

            /// <summary>
            /// Sets page of the document.
            /// </summary>
            /// <param name="value">The page of the document.</param>        
            internal void SetPage(DocumentPage value)
            {
                page = value;
            }

            /// <summary>
            /// Gets rectangle.
            /// </summary>
            public Rectangle Rectangle => rectangle;

            /// <summary>
            /// Sets rectangle.
            /// </summary>
            /// <param name="value">The rectangle information.</param>        
            private void SetRectangle(Rectangle value)
            {
                rectangle = value;
            }

            /// <summary>
            /// Gets image rotation.
            /// </summary>
            public double Rotation => rotation;

            /// <summary>
            /// Sets image rotation.
            /// </summary>
            /// <param name="value">The image rotation value.</param>        
            private void SetRotation(double value)
            {
                rotation = value;
            }

            /// <summary>
            /// Gets image media type.
            /// </summary>
            public string MediaType => mediaType;

            /// <summary>
            /// Sets image media type.
            /// </summary>
            /// <param name="value">The image media type.</param>        
            private void SetMediaType(string value)
            {
                mediaType = value;
            }

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the image stream.
        /// </summary>
        /// <returns>The image stream.</returns>
        public Stream GetBitmapStream()
        {
            // The source stream is shared and rewound on each call, so reads from an earlier call
            // do not affect this one.
            imageStream.Position = 0;
            Image image = null;
            // The caller owns and disposes the returned stream; if decoding throws, this stream is
            // never returned.
            Stream stream = new MemoryStream();
            try
            {
                image = Image.FromStream(imageStream);
                image.Save(stream, System.Drawing.Imaging.ImageFormat.Bmp);

                // Rewound so the caller can read the bitmap from its start.
                stream.Position = 0;
            }
            finally
            {
                if (image != null)
                {
                    image.Dispose();
                }
            }

            return stream;
        }

        /// <summary>
        /// Gets the raw image stram.
        /// </summary>
        /// <returns>The raw image stream.</returns>
        public Stream GetRawStream()
        {
            // The shared source stream is returned as is, not a copy; disposing it breaks later
            // calls on this area.
            imageStream.Position = 0;
            return imageStream;
        }

        /// <summary>
        /// Dispose the image area instance
        /// </summary>
        public void Dispose()
        {
            // The area is detached from its page before the stream is released.
            if (this.Page != null)
            {
                Page.RemoveImageArea(this);
            }

            // The field is set to null, so a second Dispose call is ignored, but the get methods
            // then throw.
            if (this.imageStream != null)
            {
                this.imageStream.Dispose();
                this.imageStream = null;
            }
        }
        #endregion
    }
}
