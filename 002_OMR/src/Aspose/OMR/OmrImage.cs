using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace Aspose.OMR
{
    /// <summary>
    /// Represents an image which can be processed by <see cref="OmrEngine"/>.
    /// </summary>
    /// <remarks>
    /// OmrImage objects can be created by using the <see cref="OmrImage.Load(Stream)"/>
    /// methods and then be passed to <see cref="OmrEngine.Process(OmrImage,Aspose.OMR.OmrTemplate)"/> to be parsed.
    /// </remarks>
    public class OmrImage
    {
        /// <summary>
        /// The pixel format the <see cref="OmrImage"/> instance stores its pixel data in
        /// </summary>
        public static readonly PixelFormat BufferPixelFormat = PixelFormat.Format24bppRgb;

        /// <summary>
        /// The number of bytes per pixel. Simultaneously defines the byte order of the color components
        /// (i.e. the blue component appears first etc.)
        /// </summary>
        public static readonly int BytesPerPixel = 3;

        /// <summary>
        /// Raw pixel data. Formatted as defined by <see cref="BufferPixelFormat"/>.
        /// </summary>
        public byte[] Buffer => this.pixelData;

        /// <summary>
        /// Gets the image's width.
        /// </summary>
        public int Width => this.width;

        /// <summary>
        /// Gets the image's height.
        /// </summary>
        public int Height => this.height;

        /// <summary>
        /// Gets the horizontal and vertical resolution of the image.
        /// </summary>
        public double Resolution => this.dpi;

        /// <summary>
        /// Creates a new <see cref="OmrImage"/> from an image <see cref="Stream"/>.
        /// </summary>
        /// <param name="stream">The stream of an image file like JPEG, TIFF, PNG etc.</param>
        /// <returns>A new <see cref="OmrImage"/> instance</returns>
        /// <exception cref="ArgumentNullException">The <paramref name="stream"/> is <c>null</c></exception>
        public static OmrImage Load(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            // Bitmap.FromStream returns the Image type, so the cast throws InvalidCastException
            // when the stream decodes to a metafile rather than a raster image.
            using (var bitmap = (Bitmap)Bitmap.FromStream(stream))
            {
                // The whole image is copied, so Width and Height of the result always equal those
                // of the decoded bitmap.
                var bounds = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
                var data = new BitmapData();
                data.PixelFormat = BufferPixelFormat;
                data.Width = bitmap.Width;
                data.Height = bitmap.Height;
                // The stride is set to exactly three bytes per pixel with no padding, so rows are
                // packed back to back. For a 10 pixel wide image each row takes 30 bytes, not the
                // 32 that GDI+ would pick by default.
                data.Stride = bitmap.Width * BytesPerPixel;

                // The buffer is sized from the packed stride, so for a 10 by 4 image it holds 120
                // bytes.
                var buffer = new byte[data.Height * data.Stride];
                // The buffer is pinned so the garbage collector cannot move it while GDI+ writes
                // through Scan0.
                var gcBuffer = GCHandle.Alloc(buffer, GCHandleType.Pinned);
                var ptrOfPinnedBuffer = gcBuffer.AddrOfPinnedObject();
                data.Scan0 = ptrOfPinnedBuffer;
                // UserInputBuffer makes LockBits convert the pixels into this caller-owned buffer
                // in 24 bpp form, whatever the source format was.
                bitmap.LockBits(bounds, ImageLockMode.ReadOnly | ImageLockMode.UserInputBuffer, BufferPixelFormat, data);
                // The copy into the buffer is complete once UnlockBits returns, so the pin can be
                // released right after.
                bitmap.UnlockBits(data);
                gcBuffer.Free();

                // Only the vertical resolution is kept, and it serves as the single resolution for
                // both axes.
                return new OmrImage(bitmap.Width, bitmap.Height, bitmap.VerticalResolution, buffer);
            }
        }

        /// <summary>
        /// Creates a new <see cref="OmrImage"/> from a file.
        /// </summary>
        /// <param name="fileName">The name of the image file like JPEG, TIFF, PNG etc.</param>
        /// <returns>A new <see cref="OmrImage"/> instance</returns>
        /// <exception cref="ArgumentNullException">The <paramref name="fileName"/> is <c>null</c></exception>
        public static OmrImage Load(string fileName)
        {
            if (fileName == null)
            {
                throw new ArgumentNullException("fileName");
            }

            // The file stream is disposed once Load returns. This is possible because the pixels
            // have already been copied out of the bitmap.
            using (var stream = File.OpenRead(fileName))
            {
                return Load(stream);
            }
        }

        private readonly int width;
        private readonly int height;
        private readonly double dpi;
        private readonly byte[] pixelData;

        /// <summary>
        /// Initializes a new instance of the <see cref="OmrImage"/> class.
        /// </summary>
        /// <param name="width">The image's width</param>
        /// <param name="height">The image's height</param>
        /// <param name="dpi">The resolution of the image</param>
        /// <param name="pixelData">Raw pixel data formatted as defined by <see cref="BufferPixelFormat"/></param>
        public OmrImage(int width, int height, double dpi, byte[] pixelData)
        {
            this.width = width;
            this.height = height;
            this.dpi = dpi;
            this.pixelData = pixelData;
        }

        /// <summary>
        /// Generates a <see cref="Bitmap"/> instance from the <see cref="OmrImage"/>. When saved
        /// to a file or a stream, the resulting image file may serve as the input data for
        /// <see cref="OmrTemplate"/> training.
        /// </summary>
        /// <returns>A new <see cref="Bitmap"/> instance</returns>
        public Bitmap AsBitmap()
        {
            // The caller owns the returned bitmap and must dispose it.
            var bitmap = new Bitmap(this.width, this.height, BufferPixelFormat);

            // The same value is set on both axes, because the image keeps only one resolution.
            bitmap.SetResolution((float)this.dpi, (float)this.dpi);

            var bounds = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
            var data = new BitmapData();
            data.PixelFormat = BufferPixelFormat;
            data.Width = bitmap.Width;
            data.Height = bitmap.Height;
            // The stride must match the packed layout used by Load, or the rows would be read
            // shifted.
            data.Stride = bitmap.Width * BytesPerPixel;
            // The image's own buffer is pinned. With WriteOnly and UserInputBuffer, GDI+ reads
            // from it and copies it into the bitmap when UnlockBits runs.
            var gcBuffer = GCHandle.Alloc(this.pixelData, GCHandleType.Pinned);
            var ptrOfPinnedBuffer = gcBuffer.AddrOfPinnedObject();
            data.Scan0 = ptrOfPinnedBuffer;
            bitmap.LockBits(bounds, ImageLockMode.WriteOnly | ImageLockMode.UserInputBuffer, BufferPixelFormat, data);
            bitmap.UnlockBits(data);
            gcBuffer.Free();

            return bitmap;
        }

        /// <summary>
        /// Gets a copy of the <see cref="OmrImage"/>.
        /// </summary>
        /// <returns>A new <see cref="OmrImage"/> instance that has been created by copying this instance</returns>
        public OmrImage Copy()
        {
            // This is a deep copy of the pixel buffer, so changes made to the copy by processing
            // algorithms do not affect this image.
            var data = new byte[this.pixelData.Length];
            System.Buffer.BlockCopy(this.pixelData, 0, data, 0, this.pixelData.Length);
            return new OmrImage(this.width, this.height, this.dpi, data);
        }
    }
}
