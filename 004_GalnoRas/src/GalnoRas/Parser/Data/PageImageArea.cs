/*
 * Holds an image taken from a page region as an in-memory copy of its bytes, together with its
 * file type and rotation. The constructor reads the whole input stream once. Every later read goes
 * through GetImageStream, which builds a stream over the stored bytes. The overloads that take
 * options, and the Save methods, pass that stream to LicenseBootstrap.SaveImage or CopyStream to
 * write it out.
 */
namespace GalnoRas.Parser.Data
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Runtime.InteropServices;

    using GalnoRas.Parser.Options;


    [ComVisible(false)]
    public sealed class PageImageArea : PageArea
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly byte[] imageData;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private FileType imageFileType;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double imageRotation;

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
            // Rewinding first makes the copy start at the beginning even if the caller has already
            // read from the stream. This requires a seekable stream.
            imageStream.Position = 0;
            imageData = LicenseBootstrap.ReadAllBytes(imageStream);
            FileType = fileType;
            Rotation = rotation;
            // When the caller passes FileType.Unknown, the type is detected from the copied bytes
            // rather than from the caller's stream.
            if (FileType == FileType.Unknown)
            {
                using (var stream = GetImageStream())
                {
                    FileType = LicenseBootstrap.DetectFileType(stream);
                }
            }
        }

        public FileType FileType
        {
            get
            {
                return imageFileType;
            }
            private set
            {
                imageFileType = value;
            }
        }

        public double Rotation
        {
            get
            {
                return imageRotation;
            }
            private set
            {
                imageRotation = value;
            }
        }

        /// <summary>
        /// Each caller in this class disposes the stream it gets. Each call therefore serves as a
        /// separate stream over the same stored bytes.
        /// </summary>
        public Stream GetImageStream()
        {
            return LicenseBootstrap.ToStream(imageData);
        }

        public Stream GetImageStream(ImageOptions options)
        {
            if (options == null)
            {
                throw new ArgumentNullException("options");
            }
            using (var stream = GetImageStream())
            {
                MemoryStream data = new MemoryStream();
                LicenseBootstrap.SaveImage(stream, data, options);
                // The result is rewound so the caller reads the converted image from its start.
                // The caller owns this stream and must dispose it.
                data.Position = 0;
                return data;
            }
        }

        /// <summary>
        /// File.Create replaces any existing file at filePath. The stored bytes are copied
        /// unchanged, with no conversion.
        /// </summary>
        public void Save(string filePath)
        {
            using (var stream = GetImageStream())
            using (var file = System.IO.File.Create(filePath))
            {
                LicenseBootstrap.CopyStream(stream, file);
            }
        }

        public void Save(string filePath, ImageOptions options)
        {
            if (options == null)
            {
                throw new ArgumentNullException("options");
            }
            using (var stream = GetImageStream())
            using (var file = System.IO.File.Create(filePath))
            {
                LicenseBootstrap.SaveImage(stream, file, options);
            }
        }
    }
}
