using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Conversion.Contracts
{
    /// <summary>
    /// Represents information about where the page bitmap images are stored.
    /// </summary>
    [ComVisible(false)]
    public partial class BitmapInfo : ValueObject
    {
        /// <summary>
        /// A value object. The pixel array is stored and returned as passed in, not copied.
        /// </summary>
        private readonly PixelFormat _format;
        private readonly int _height;
        private readonly int _width;
        private readonly byte[] _pixelBytes;

        #region Constructors

        /// <summary>
        /// Takes height before width, the reverse of Create, which reorders its arguments.
        /// </summary>
        private BitmapInfo(PixelFormat format, int height, int width, byte[] pixelBytes)
        {
            _format = format;
            _height = height;
            _width = width;
            _pixelBytes = pixelBytes;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Bitmap pixel Format
        /// </summary>
        public PixelFormat Format { get { return _format; } }
        /// <summary>
        /// Bitmap height
        /// </summary>
        public int Height { get { return _height; } }
        /// <summary>
        /// Bitmap width
        /// </summary>
        public int Width { get { return _width; } }
        /// <summary>
        /// Bitmap pixel array
        /// </summary>
        public byte[] PixelBytes { get { return _pixelBytes; } }

        #endregion

        /// <summary>
        /// Represents pixel format type.
        /// </summary>
        [Serializable]
        public partial class PixelFormat : Enumeration
        {

            /// <summary>
            /// The number is bits per pixel. For example 24 bits is 3 bytes, so 10 x 2 tightly
            /// packed Rgb24 pixels take 60 bytes. Create does not check PixelBytes against this.
            /// </summary>
            public static readonly PixelFormat Rgb24 = new PixelFormat(nameof(Rgb24), "Rgb24 pixel format.");

            public static readonly PixelFormat Bgr24 = new PixelFormat(nameof(Bgr24), "Bgr24 pixel format.");

            /// <summary>
            /// Bytes follow the order in the name, for example Bgra32 stores blue first and alpha
            /// last.
            /// </summary>
            public static readonly PixelFormat Rgba32 = new PixelFormat(nameof(Rgba32), "Rgba32 pixel format.");

            public static readonly PixelFormat Argb32 = new PixelFormat(nameof(Argb32), "Argb32 pixel format.");

            public static readonly PixelFormat Bgra32 = new PixelFormat(nameof(Bgra32), "Bgra32 pixel format.");
        }

        /// <summary>
        /// Gets the equality components.
        /// </summary>
        /// <returns>List of <see cref="Object"/>.</returns>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            // These values define equality. A field not yielded here is ignored when two bitmaps
            // are compared.
            yield return Format;
            yield return Height;
            yield return Width;
            yield return PixelBytes;
        }

        #region Public Methods
        /// <summary>
        /// Create a <see cref="BitmapInfo"/> object from specified parameters.
        /// </summary>
        /// <param name="pixelBytes">Pixel bytes</param>
        /// <param name="width">Bitmap width</param>
        /// <param name="height">Bitmap height</param>
        /// <param name="format">Bitmap pixel format</param>
        /// <returns><see cref="BitmapInfo"/></returns>
        public static BitmapInfo Create(byte[] pixelBytes, int width, int height, PixelFormat format) => new BitmapInfo(format, height, width, pixelBytes);

        #endregion
    }
}
