/*
 * Exposes a BMP file's info header as a BmpHeaderPackage, alongside the image root package's
 * format, MIME type and byte order. The constructor registers LoadBmpHeaderPackage as the factory
 * for the BmpHeader key, which the BmpHeader getter reads. The loader takes the adapted image from
 * the image loader, reads its info header and converts it with BmpHeaderConverter.
 */
namespace GalnoRas.Metadata.Formats.Image
{
    using System.IO;
    using System.Runtime.InteropServices;
    using SelneNo.FileFormats.Bmp;
    using GalnoRas.Metadata.Common;
    using GalnoRas.Metadata.Exceptions;
    using GalnoRas.Metadata.Logging;
    using SelneNo.CoreExceptions;

    /// <summary>
    /// Represents the BMP root package.
    /// </summary>
    [ComVisible(false)]
    public class BmpRootPackage : ImageRootPackage
    {
        internal BmpRootPackage(Stream input)
            : base(input)
        {
            this.AddPropertyFactory("BmpHeader", () => this.LoadBmpHeaderPackage(), true);
        }

        /// <summary>
        /// Gets BMP header metadata.
        /// </summary>
        public BmpHeaderPackage BmpHeader
        {
            get { return this.GetValue("BmpHeader").ToClass<BmpHeaderPackage>(); }
        }

        internal override FileFormat GetFileFormat()
        {
            return FileFormat.Bmp;
        }

        internal override string GetMimeType()
        {
            return "image/bmp";
        }

        internal override ByteOrder GetByteOrder()
        {
            // BMP stores its multi-byte fields little-endian.
            return ByteOrder.LittleEndian;
        }

        /// <summary>
        /// Every failure is logged and rethrown as GalnoRasMetadataException. Unlike the GIS
        /// loader, this never returns null.
        /// </summary>
        private BmpHeaderPackage LoadBmpHeaderPackage()
        {
            try
            {
                // If the adapted source is not a BmpImage, the cast throws InvalidCastException,
                // which the bare catch reports with the generic message.
                BitmapInfoHeader infoHeader = ((BmpImage)this.GetImageLoader().AdaptImageSource()).BitmapInfoHeader;
                return new BmpHeaderConverter().ToHeaderPackage(infoHeader);
            }
            catch (SelneNo.CoreExceptions.ImageLoadException ex)
            {
                // When an inner exception is present, its message becomes the new exception's
                // text; otherwise the ImageLoadException's own message is used. Only the message
                // is carried over, not the exception object.
                if (ex.InnerException != null)
                {
                    var exception = new GalnoRasMetadataException(ex.InnerException.Message);
                    Logging.LogError("Error", exception);
                    throw exception;
                }
                else
                {
                    var exception = new GalnoRasMetadataException(ex.Message);
                    Logging.LogError("Error", exception);
                    throw exception;
                }
            }
            catch
            {
                var exception = new GalnoRasMetadataException("Could not load the BMP image");
                Logging.LogError("Error", exception);
                throw exception;
            }
        }
    }
}
