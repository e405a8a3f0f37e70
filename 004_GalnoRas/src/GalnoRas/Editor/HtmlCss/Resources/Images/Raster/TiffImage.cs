namespace GalnoRas.Editor.HtmlCss.Resources.Images.Raster
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Runtime.InteropServices;

    using SelneNo.FileFormats.Tiff;

    using GalnoRas.Editor.HtmlCss.Exceptions;

    /// <summary>
    /// Class represents Tiff image
    /// </summary>
    [ComVisible(false)]
    public sealed class TiffImage : RasterImageResourceBase
    {
        /// <summary>
        /// SelneNo view of the content. The width, height and frame count are read from it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SelneNo.FileFormats.Tiff.TiffImage tiffImage;
        // number of frames (pages) in this image
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly int framesCount;

        /// <summary>
        /// Initializes a new instance of the <see cref="TiffImage"/> class from base64-encoded string content
        /// </summary>
        /// <param name="name">Name of the image</param>
        /// <param name="contentInBase64">Binary content of the image in Base64 encoding</param>
        /// <exception cref="ArgumentException">Error in input parameters (empty string etc.)</exception>
        /// <exception cref="InvalidImageFormatException">Input binary content is not a Tiff image</exception>
        public TiffImage(string name, string contentInBase64)
        {
            if (TextDirectionAlt.IsNullEmptyOrWhiteSpaces(name))
            {
                throw new ArgumentException("Name cannot be empty", "name");
            }

            if (TextDirectionAlt.IsNullEmptyOrWhiteSpaces(contentInBase64))
            {
                throw new ArgumentException("String with base64-encoded content cannot be null, " +
                                            "empty or whitespaces");
            }

            // The decoded bytes go into a stream this instance creates and owns, unlike the stream
            // constructor, where the caller's stream is only borrowed.
            this._binaryContent = new MemoryStream();
            this._isOwnStream = true;
            DataUriHelper.DecodeFromBase64(contentInBase64, this._binaryContent, true);

            // Only the first four bytes, the byte-order mark and the magic 42, are checked before
            // the content reaches SelneNo.
            var firstBytes = new ByteBufferReader(this._binaryContent, sizeof(uint)).ReadBytes(sizeof(uint));
            if (!IsValidTiff(firstBytes))
            {
                // No instance is built, so nothing else will ever free this stream.
                this._binaryContent.Dispose();
                throw new InvalidImageFormatException("Image is not TIFF");
            }

            this._name = Path.GetFileNameWithoutExtension(name);
            this._base64TextContent = contentInBase64;
            // The header check may have moved the position, so rewind before loading from the
            // first byte.
            this._binaryContent.Position = 0;
            this._streamOrigPosition = 0;
            this.tiffImage = LoadTiffImage(this._binaryContent);
            // Sizes are narrowed to ushort, so only values up to 65535 are kept unchanged. In the
            // default unchecked context a width of 70000 becomes 4464.
            this._linearDimensions = new Dimensions(
                (ushort)this.tiffImage.Width,
                (ushort)this.tiffImage.Height);

            // Counted once here. FramesCount returns this cached value.
            this.framesCount = this.tiffImage.Frames.Length;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TiffImage"/> class from <see cref="Stream"/>
        /// </summary>
        /// <param name="name">Name of the image</param>
        /// <param name="binaryContent">Stream with binary content of the image</param>
        /// <exception cref="ArgumentException">Error in input parameters (empty string etc.)</exception>
        /// <exception cref="InvalidImageFormatException">Input binary content is not a Tiff image</exception>
        public TiffImage(string name, Stream binaryContent)
        {
            if (TextDirectionAlt.IsNullEmptyOrWhiteSpaces(name))
            {
                throw new ArgumentException("Name cannot be empty", "name");
            }

            StreamValidator.Validate(binaryContent, true);
            // Remember the caller's position so the header check does not consume the stream.
            this._streamOrigPosition = binaryContent.Position;
            this._isOwnStream = false;

            var firstBytes = new ByteBufferReader(binaryContent, sizeof(uint)).ReadBytes(sizeof(uint));
            // Put the stream back so SelneNo later reads from the header, not four bytes
            // past it.
            binaryContent.Position = this._streamOrigPosition;

            if (!IsValidTiff(firstBytes))
            {
                throw new InvalidImageFormatException("Image is not TIFF");
            }

            this._name = Path.GetFileNameWithoutExtension(name);
            this._streamOrigPosition = binaryContent.Position;
            // The caller's stream is kept by reference, not copied. Its content must stay readable
            // for this instance's lifetime.
            this._binaryContent = binaryContent;
            this.tiffImage = LoadTiffImage(binaryContent);

            this._linearDimensions = new Dimensions(
                (ushort)this.tiffImage.Width,
                (ushort)this.tiffImage.Height);

            this.framesCount = this.tiffImage.Frames.Length;
        }

        /// <summary>
        /// Gets the type of the image. Typically, represents image's file format.
        /// </summary>
        public override ImageType Type => type;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly ImageType type = ImageType.Tiff;

        /// <summary>
        /// Gets number of frames (pages) in this image
        /// </summary>
        public int FramesCount
        {
            get
            {
                return this.framesCount;
            }
        }

        /// <summary>
        /// Determines whether specified image content is valid for this <see cref="TiffImage"/> resource
        /// </summary>
        /// <param name="binaryContent">Stream with binary content of the image</param>
        /// <returns><c>True</c> if specified image content is valid for this image resource, otherwise false</returns>
        public static bool IsValid(Stream binaryContent)
        {
            StreamValidator.Validate(binaryContent, true);
            var origPos = binaryContent.Position;
            // With fewer than four bytes left there is no room for a TIFF header, so the answer is
            // false without reading.
            if (binaryContent.Length - origPos < sizeof(uint))
            {
                return false;
            }

            var firstBytes = new ByteBufferReader(binaryContent, sizeof(uint)).ReadBytes(sizeof(uint));
            binaryContent.Position = origPos;
            return IsValidTiff(firstBytes);
        }

        /// <summary>
        /// Determines whether specified Base64-string of the image is valid for this <see cref="TiffImage"/> resource
        /// </summary>
        /// <param name="contentInBase64">Base64-encoded image content</param>
        /// <returns><c>True</c> if specified image content is valid for this image resource, otherwise false</returns>
        public static bool IsValid(string contentInBase64)
        {
            if (TextDirectionAlt.IsNullEmptyOrWhiteSpaces(contentInBase64))
            {
                throw new ArgumentException("String with base64-encoded content cannot be null, " +
                                            "empty or whitespaces");
            }

            // The whole string is decoded just to test four bytes. Malformed base64 throws
            // FormatException from Convert.
            var decodedBytes = Convert.FromBase64String(contentInBase64);
            return decodedBytes.Length >= sizeof(uint) && IsValidTiff(decodedBytes);
        }

        /// <summary>
        /// Expects at least four bytes. "II" marks little-endian, so 42 is the low byte first. "MM"
        /// marks big-endian, so 42 comes last.
        /// </summary>
        private static bool IsValidTiff(byte[] firstBytes)
        {
            var isLittleEndian = firstBytes[0] == 'I' &&
                    firstBytes[1] == 'I' &&
                    firstBytes[2] == 42 &&
                    firstBytes[3] == 0x00;
            var isBigEndian = firstBytes[0] == 'M' &&
                    firstBytes[1] == 'M' &&
                    firstBytes[2] == 0x00 &&
                    firstBytes[3] == 42;

            return (isLittleEndian || isBigEndian);
        }

        /// <summary>
        /// The cast only succeeds when SelneNo loads the content as a TIFF image. Otherwise
        /// it throws InvalidCastException.
        /// </summary>
        private static SelneNo.FileFormats.Tiff.TiffImage LoadTiffImage(Stream inputStream)
        {
            var tiffImage = (SelneNo.FileFormats.Tiff.TiffImage)SelneNo.Image.Load(inputStream);
            ImageHelper.ProcessImage(tiffImage, true, ProductInfo2.Instance().GetEvaluationNotice());
            return tiffImage;
        }
    }
}
