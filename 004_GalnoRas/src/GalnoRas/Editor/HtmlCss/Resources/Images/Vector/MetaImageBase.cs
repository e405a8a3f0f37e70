namespace GalnoRas.Editor.HtmlCss.Resources.Images.Vector
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using GalnoRas.Editor.HtmlCss.Exceptions;

    /// <summary>
    /// Base class for EMF (Enhanced Metafile) and WMF (Windows Metafile) classes
    /// </summary>
    [ComVisible(false)]
    public abstract class MetaImageBase : VectorImageResourceBase
    {
        /// <summary>
        /// Converts vector image to SVG (Scalable Vector Graphics) format
        /// </summary>
        /// <param name="outputSvgContent">Stream where to write SVG content</param>
        public abstract void SaveToSvg(Stream outputSvgContent);

        /// <summary>
        /// Initializes a new instance of the <see cref="MetaImageBase"/> class from Base64-encoded string
        /// </summary>
        /// <param name="name">Name of the image</param>
        /// <param name="contentInBase64">Base64-encoded content of the image</param>
        /// <param name="isWmf">Indicates whether this image is WMF or EMF</param>
        /// <exception cref="ArgumentException">Error in input parameters (empty string etc.)</exception>
        /// <exception cref="InvalidImageFormatException">Input binary content is not a valid image of specified type</exception>
        protected MetaImageBase(string name, string contentInBase64, bool isWmf)
        {
            if (TextDirectionAlt.IsNullEmptyOrWhiteSpaces(name))
            {
                throw new ArgumentException("Name cannot be empty", "name");
            }

            if (TextDirectionAlt.IsNullEmptyOrWhiteSpaces(contentInBase64))
            {
                throw new ArgumentException("String with base64-encoded content cannot be null, empty or whitespaces");
            }

            // Decoded into a stream this instance creates, so the data origin is always 0.
            this._binaryContent = new MemoryStream();
            this._streamOrigPosition = 0L;
            DataUriHelper.DecodeFromBase64(contentInBase64, this._binaryContent, true);
            // Only the first four bytes decide the format. isWmf picks which signature they must
            // match.
            var firstBytes = new ByteBufferReader(this._binaryContent, sizeof(uint)).ReadBytes(sizeof(uint));
            if (!(isWmf ? IsValidWmf(firstBytes) : IsValidEmf(firstBytes)))
            {
                // Freed before throwing because no instance will own this stream.
                this._binaryContent.Dispose();
                throw new InvalidImageFormatException("Image is not " + (isWmf ? "WMF" : "EMF"));
            }

            // The input is already base64, so it is kept as the text content and never needs
            // re-encoding.
            this._textContent = contentInBase64;
            // Rewind after the header read so loading starts at the first byte.
            this._binaryContent.Position = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MetaImageBase"/> class form <see cref="Stream"/>
        /// </summary>
        /// <param name="name">Name of the image</param>
        /// <param name="binaryContent">Stream with binary content of the image</param>
        /// <param name="isWmf">Indicates whether this image is WMF or EMF</param>
        /// <exception cref="ArgumentException">Error in input parameters (empty string etc.)</exception>
        /// <exception cref="InvalidImageFormatException">Input binary content is not a valid image of specified type</exception>
        protected MetaImageBase(string name, Stream binaryContent, bool isWmf)
        {
            if (TextDirectionAlt.IsNullEmptyOrWhiteSpaces(name))
            {
                throw new ArgumentException("Name cannot be empty", "name");
            }

            StreamValidator.Validate(binaryContent, true);
            // Remember the caller's position so the check leaves the stream where it was found.
            this._streamOrigPosition = binaryContent.Position;
            var firstBytes = new ByteBufferReader(binaryContent, sizeof(uint)).ReadBytes(sizeof(uint));
            // Restore the position before validating, so the stream is unchanged whether the check
            // passes or throws.
            binaryContent.Position = this._streamOrigPosition;
            if (!(isWmf ? IsValidWmf(firstBytes) : IsValidEmf(firstBytes)))
            {
                throw new InvalidImageFormatException("Image is not " + (isWmf ? "WMF" : "EMF"));
            }

            this._binaryContent = binaryContent;
        }

        /// <summary>
        /// Returns whether given binary content is a valid WMF (Windows Metafile) image stream
        /// </summary>
        /// <param name="binaryContent">Binary stream with content of WMF image to check validity for</param>
        /// <returns><c>True</c> if given <see cref="Stream"/> is a valid WMF image format, <c>False</c> otherwise</returns>
        protected static bool IsValidWmf(Stream binaryContent)
        {
            StreamValidator.Validate(binaryContent, true);
            // The check does not consume the stream: the position is restored before returning.
            long origPos = binaryContent.Position;
            // Fewer than four bytes left cannot hold the signature, so the answer is false without
            // reading.
            if ((binaryContent.Length - origPos) < sizeof(uint))
            {
                return false;
            }

            var wmfHeader = new ByteBufferReader(binaryContent, sizeof(uint)).ReadBytes(sizeof(uint));
            binaryContent.Position = origPos;
            return IsValidWmf(wmfHeader);
        }

        /// <summary>
        /// Returns whether given Base64-encoded string represents a valid WMF (Windows Metafile) image
        /// </summary>
        /// <param name="contentInBase64">Base64-encoded binary content of WMF image to check validity for</param>
        /// <returns><c>True</c> if given Base64-string represents a valid WMF image format, <c>False</c> otherwise</returns>
        protected static bool IsValidWmf(string contentInBase64)
        {
            if (TextDirectionAlt.IsNullEmptyOrWhiteSpaces(contentInBase64))
            {
                throw new ArgumentException("String with base64-encoded content cannot be null, empty or whitespaces");
            }

            // Malformed base64 throws FormatException from Convert.
            var decoded = Convert.FromBase64String(contentInBase64);
            return decoded.Length >= sizeof(uint) && IsValidWmf(decoded);
        }

        /// <summary>
        /// Needs at least four bytes. They are the placeable-metafile key 0x9AC6CDD7 stored
        /// little-endian.
        /// </summary>
        private static bool IsValidWmf(byte[] header)
        {
            return header[0] == 0xd7 &&
                   header[1] == 0xcd &&
                   header[2] == 0xc6 &&
                   header[3] == 0x9a;
        }

        /// <summary>
        /// Returns whether given binary content is a valid EMF (Enhanced Metafile) image stream
        /// </summary>
        /// <param name="binaryContent">Binary stream with content of EMF image to check validity for</param>
        /// <returns><c>True</c> if given <see cref="Stream"/> is a valid EMF image format, <c>False</c> otherwise</returns>
        protected static bool IsValidEmf(Stream binaryContent)
        {
            StreamValidator.Validate(binaryContent, true);
            long origPos = binaryContent.Position;
            // Same rule as for WMF: fewer than four remaining bytes means false, and the position
            // is left unchanged.
            if ((binaryContent.Length - origPos) < sizeof(uint))
            {
                return false;
            }

            var emfHeader = new ByteBufferReader(binaryContent, sizeof(uint)).ReadBytes(sizeof(uint));
            binaryContent.Position = origPos;
            return IsValidEmf(emfHeader);
        }

        /// <summary>
        /// Returns whether given Base64-encoded string represents a valid EMF (Enhanced Metafile) image
        /// </summary>
        /// <param name="contentInBase64">Base64-encoded binary content of EMF image to check validity for</param>
        /// <returns><c>True</c> if given Base64-string represents a valid EMF image format, <c>False</c> otherwise</returns>
        protected static bool IsValidEmf(string contentInBase64)
        {
            if (TextDirectionAlt.IsNullEmptyOrWhiteSpaces(contentInBase64))
            {
                throw new ArgumentException("String with base64-encoded content cannot be null, empty or whitespaces");
            }

            // Malformed base64 throws FormatException from Convert.
            var decoded = Convert.FromBase64String(contentInBase64);
            return decoded.Length >= sizeof(uint) && IsValidEmf(decoded);
        }

        /// <summary>
        /// Needs at least four bytes. An EMF starts with its header record type, 1, as a
        /// little-endian uint.
        /// </summary>
        private static bool IsValidEmf(byte[] header)
        {
            return header[0] == 0x01 &&
                   header[1] == 0x0 &&
                   header[2] == 0x0 &&
                   header[3] == 0x0;
        }
    }
}
