namespace GalnoRas.Parser.Data
{
    using System;
    using System.IO;

    using Options;
    using Parser;

    /// <summary>
    /// Represents an image area of a page.
    /// </summary>
    public sealed class PageImageArea : PageArea
    {
        /// <summary>
        /// The image is held as a byte copy, so each stream handed out is independent and the
        /// source stream may be closed after construction.
        /// </summary>
        private readonly byte[] imageBuffer;

        /// <summary>
        /// Initializes a new instance of the <see cref="PageImageArea"/> class
        /// with the specified image stream, file type, rotation, page object and rectangle.
        /// </summary>
        /// <param name="imageStream">Source image to define PageImageArea.</param>
        /// <param name="fileType">The file type.</param>
        /// <param name="rotation">The area rotation angle.</param>
        /// <param name="page">The area page.</param>
        /// <param name="rectangle">The rectangle.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="imageStream"/> is null.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="fileType"/> is null.
        /// </exception>
        public PageImageArea(Stream imageStream, FileType fileType, double rotation, Page page, Rectangle rectangle)
            : base(page, rectangle)
        {
            if (imageStream == null)
            {
                throw new ArgumentNullException("imageStream");
            }

            if (fileType == null)
            {
                throw new ArgumentNullException("fileType");
            }

            // Rewinding first ensures the whole image is read even if the caller left the stream
            // positioned at its end; the stream must therefore be seekable.
            imageStream.Position = 0;
            this.imageBuffer = DocumentUtilities.ReadAllBytes(imageStream);
            this.FileType = fileType;
            this.Rotation = rotation;

            // An unknown file type is replaced by one detected from the image bytes, read from a
            // fresh stream so the buffer is unaffected.
            if (this.FileType == FileType.Unknown)
            {
                using (Stream bufferStream = this.GetImageStream())
                {
                    this.FileType = DocumentUtilities.GetFileType(bufferStream);
                }
            }
        }

        /// <summary>
        /// Gets the image file type.
        /// </summary>
        public FileType FileType { get; private set; }

        /// <summary>
        /// Gets the image rotation angle.
        /// </summary>
        public double Rotation { get; private set; }

        /// <summary>
        /// Gets image as data stream.
        /// </summary>
        /// <returns>Image as data stream.</returns>
        public Stream GetImageStream()
        {
            // Each call returns a new stream over the stored bytes; the caller owns it and should
            // dispose it.
            return DocumentUtilities.ToMemoryStream(this.imageBuffer);
        }

        /// <summary>
        /// Gets image as data stream for specified file type.
        /// </summary>
        /// <param name="options">Options for image parsing.</param>
        /// <returns>Image as data stream.</returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="options"/> is null.
        /// </exception>
        public Stream GetImageStream(ImageOptions options)
        {
            if (options == null)
            {
                throw new ArgumentNullException("options");
            }

            // The source stream is disposed here, while the converted stream is returned open and
            // rewound to position 0 so it reads from the start.
            using (var stream = this.GetImageStream())
            {
                var dest = new MemoryStream();
                DocumentUtilities.ConvertImage(stream, dest, options);
                dest.Position = 0;
                return dest;
            }
        }

        /// <summary>
        /// Saves image to a specified file path.
        /// </summary>
        /// <param name="filePath">The file path to save converted image to.</param>
        public void Save(string filePath)
        {
            // File.Create overwrites an existing file at this path; the raw bytes are written
            // unchanged.
            using (var stream = this.GetImageStream())
            {
                using (var fs = File.Create(filePath))
                {
                    DocumentUtilities.CopyStream(stream, fs);
                }
            }
        }

        /// <summary>
        /// Save image to a specified file path with options.
        /// </summary>
        /// <param name="filePath">The file path to save converted image to.</param>
        /// <param name="options">Options for image parsing.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="options"/> is null.
        /// </exception>
        public void Save(string filePath, ImageOptions options)
        {
            // Options are checked before the file is created, so a null argument leaves no empty
            // file behind.
            if (options == null)
            {
                throw new ArgumentNullException("options");
            }

            using (var stream = this.GetImageStream())
            {
                using (var fs = File.Create(filePath))
                {
                    // Conversion writes straight into the file; if it throws, a partially written
                    // file may remain.
                    DocumentUtilities.ConvertImage(stream, fs, options);
                }
            }
        }
    }
}
