/*
 * Reads an image file into memory, checks that its format is Bmp, Png, Gif or Jpeg, and keeps the
 * bytes as a StreamSlice. RenderImage returns the original image when Opacity is 1.0 or more. For
 * lower opacity it builds a copy with that opacity and caches it, rebuilding only when Opacity
 * changes. CreateOptions measures the image's width and height once and caches them. Sizing,
 * cloning and rendering all read the same stream, so each one seeks back to its start before
 * reading.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using FileFormat = SelneNo.FileFormat;

namespace GalnoRas.Watermark.Watermarks
{
    /// <summary>
    /// Represents an ImageWatermark of document.
    /// </summary>
    [ComVisible(false)]
    public sealed partial class ImageWatermark : Watermark, IDisposable
    {
        /// <summary>
        /// LoadImage accepts only these formats; any other detected format raises
        /// ArgumentException.
        /// </summary>
        private static readonly List<FileFormat> supportedFormats = new List<FileFormat>
        {
            FileFormat.Bmp,
            FileFormat.Png,
            FileFormat.Gif,
            FileFormat.Jpeg
        };

        /// <summary>
        /// Holds the cached lower-opacity copy; opacityImageOpacity records the Opacity it was
        /// built for.
        /// </summary>
        private ImageContentPart opacityImage;
        private double opacityImageOpacity = 1.0;
        private StreamSlice image;
        /// <summary>
        /// Stays null until CreateOptions first reads the image dimensions.
        /// </summary>
        private DoublePoint? imageSize;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageWatermark" /> class.
        /// </summary>
        /// <param name="filePath">The path to the image watermark in the file system.</param>
        public ImageWatermark(string filePath)
        {
            ArgumentGuard2.RequireNotNullOrEmpty("filePath", filePath);
            // The file is opened read-only with shared read access. It is closed once LoadImage
            // has copied it into memory, so the watermark keeps no file handle.
            using (Stream str = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                LoadImage(str);
            }
        }

        internal override bool IsSearchable() => true;

        internal override bool HasContent() => false;

        internal StreamSlice GetImage() => image;

        private void SetImage(StreamSlice value) => image = value;

        internal StreamSlice RenderImage()
        {
            if (Opacity >= 1.0)
            {
                return GetImage();
            }

            if (opacityImage != null)
            {
                // The cache is reused only for exactly the same Opacity. For example, a copy built
                // at 0.5 is returned again for 0.5, but is disposed and rebuilt for 0.4.
                if (opacityImageOpacity.Equals(Opacity))
                {
                    return opacityImage.GetStream();
                }

                opacityImage.Dispose();
            }

            opacityImage = new ImageContentPart((int)CreateOptions().GetY(), (int)CreateOptions().GetX());
            // Rewinds the stream because an earlier read may have left its position at the end.
            GetImage().SeekToStart();
            using (ImageWatermark str = new ImageWatermark(GetImage().GetBaseStream()) {Opacity = Opacity})
            {
                opacityImage.ScanWatermark(str);
            }

            opacityImage.Save6();
            opacityImageOpacity = Opacity;
            // Rewinds the cached copy so the caller reads it from its first byte.
            opacityImage.GetStream().SeekToStart();
            return opacityImage.GetStream();
        }

        internal override DoublePoint CreateOptions()
        {
            if (imageSize != null)
            {
                return imageSize.Value;
            }

            GetImage().SeekToStart();
            using (ImageContentPart ih = new ImageContentPart(GetImage().GetBaseStream()))
            {
                imageSize = new DoublePoint(ih.GetWidth(), ih.GetHeight());
                // Rewinds again after measuring, so the next reader of the shared stream starts at
                // the beginning.
                GetImage().SeekToStart();
            }

            return imageSize.Value;
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        internal override Watermark CloneCore()
        {
            // Rewinds so the clone copies the whole image.
            GetImage().SeekToStart();
            ImageWatermark clone = new ImageWatermark(GetImage().GetBaseStream());
            Watermark.CopySettings(this, clone);
            return clone;
        }

        internal override bool IsSameAs(Watermark watermark)
        {
            // Returns false for any other watermark type or for images of different byte length.
            // Equal lengths fall through to the base comparison.
            if (!(watermark is ImageWatermark typedWatermark) ||
                typedWatermark.GetImage().GetBaseStream().Length != GetImage().GetBaseStream().Length)
            {
                return false;
            }

            return base.IsSameAs(watermark);
        }

        internal override WatermarkBase2 BuildResult(PageMarginsBase defaultAddWatermarkCalculationParams) =>
            new ImageWatermarkRenderer(this, defaultAddWatermarkCalculationParams);

        private void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }

            GetImage().Dispose();
            // The opacity copy exists only if RenderImage built one.
            opacityImage?.Dispose();
        }

        private void LoadImage(Stream stream)
        {
            MemoryStream ms = new MemoryStream();
            // Copies in 32 KB chunks until Read returns 0, so the whole stream is read without
            // using its Length.
            byte[] buffer = new byte[32768];
            while (true)
            {
                int count = stream.Read(buffer, 0, buffer.Length);
                if (count <= 0)
                {
                    break;
                }

                ms.Write(buffer, 0, count);
            }

            // Rewinds so format detection starts at the first byte.
            ms.Position = 0L;

            SetImage(new StreamSlice(ms, true));

            FileFormat format = ImageContentPart.GetFileFormat(GetImage().GetBaseStream());
            if (!supportedFormats.Contains(format))
            {
                throw new ArgumentException("Image format is not supported.");
            }
        }
    }
}
