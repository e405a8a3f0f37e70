/*
 * Exposes the camera and shot metadata of a DNG raw image as a DngPackage. The constructor
 * registers DngPackageFactory under the key "Dng", and the DngPackage getter reads that same key
 * back. The factory takes the decoded image from the base class's shared loader and copies fields
 * from its two parameter groups into a new DngPackage. It turns load failures into
 * GalnoRasMetadataException. File format, MIME type and byte order are fixed answers to the base
 * class's abstract queries.
 */
using SelneNo.CoreExceptions;
using SelneNo.FileFormats.Dng;
using SelneNo.FileFormats.Dng.Decoder;
using GalnoRas.Metadata.Exceptions;
using GalnoRas.Metadata.Logging;
using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Image.Dng
{
    /// <summary>
    /// Provides methods for reading and writing Adobe Digital Negative (DNG) file format.
    /// </summary>
    [ComVisible(false)]
    public class DngRootPackage : ImageRootPackage
    {
        internal DngRootPackage(Stream stream)
            : base(stream)
        {
            // nameof(Dng) evaluates to the string "Dng", and the DngPackage getter uses the same
            // expression, so the two keys stay equal.
            AddPropertyFactory(nameof(Dng), DngPackageFactory, true);
        }

        /// <summary>
        /// Gets the DNG package.
        /// </summary>
        public DngPackage DngPackage
        {
            get { return GetValue(nameof(Dng)).ToClass<DngPackage>(); }
        }

        internal override Common.FileFormat GetFileFormat()
        {
            return Common.FileFormat.Dng;
        }

        internal override string GetMimeType()
        {
            return "image/dng";
        }

        internal override Common.ByteOrder GetByteOrder()
        {
            // DNG reports Unknown here, not a fixed little- or big-endian order; the base class
            // puts this value into the ImageTypePackage it builds.
            return Common.ByteOrder.Unknown;
        }

        /// <summary>
        /// Returns null when the image has no raw data. Every load failure comes out as a
        /// GalnoRasMetadataException, which is logged before it is thrown.
        /// </summary>
        private DngPackage DngPackageFactory()
        {
            try
            {
                // If the loader's image is not a DngImage, the cast throws InvalidCastException.
                // Only the bare catch below handles that, so the caller gets the fixed "Could not
                // load the DNG image" message.
                RawData raw = ((DngImage)GetImageLoader().GetImage()).ImgData;
                if (raw != null)
                {
                    // Camera identity and raw layout fields (manufacturer, model, filters, DNG
                    // version) come from ImageDataParameters. Shot and author fields (aperture,
                    // ISO, timestamp, GPS) come from ImageOtherParameters.
                    ImageParameters imgParams = raw.ImageDataParameters;
                    ImageOtherParameters imgOtherParams = raw.ImageOtherParameters;

                    DngPackage package = new DngPackage();

                    package.SetArtist(imgOtherParams.Artist);
                    package.SetDescription(imgOtherParams.Description);
                    package.SetAperture(imgOtherParams.Aperture);
                    package.SetFocalLength(imgOtherParams.FocalLength);
                    package.SetGpsData(imgOtherParams.GpsData);
                    package.SetIsoSpeed(imgOtherParams.IsoSpeed);
                    package.SetShotOrder(imgOtherParams.ShotOrder);
                    package.SetShutterSpeed(imgOtherParams.ShutterSpeed);
                    package.SetTimestamp(imgOtherParams.Timestamp);
                    package.SetCameraManufacturer(imgParams.CameraManufacturer);
                    package.SetModel(imgParams.Model);
                    package.SetSoftware(imgParams.Software);
                    package.SetColorsCount(imgParams.ColorsCount);
                    package.SetDngVersion(imgParams.DngVersion);
                    package.SetFilters(imgParams.Filters);
                    package.SetIsFoveon(imgParams.IsFoveon);
                    package.SetRawCount(imgParams.RawCount);
                    package.SetTranslationCfaDng(imgParams.TranslationCfaDng);

                    return package;
                }
                return null;
            }
            catch (ImageLoadException ilex)
            {
                // When the load exception wraps a cause, the cause's message is used instead of
                // the wrapper's, so a wrapped decoder error surfaces its own text.
                if (ilex.InnerException != null)
                {
                    GalnoRasMetadataException ex = new GalnoRasMetadataException(ilex.InnerException.Message);
                    Logging.Logging.LogError("Error", ex);
                    throw ex;
                }
                else
                {
                    GalnoRasMetadataException ex = new GalnoRasMetadataException(ilex.Message);
                    Logging.Logging.LogError("Error", ex);
                    throw ex;
                }
            }
            catch
            {
                // Any other exception, including a failed cast, loses both its own message and its
                // type here.
                GalnoRasMetadataException ex = new GalnoRasMetadataException("Could not load the DNG image");
                Logging.Logging.LogError("Error", ex);
                throw ex;
            }
        }
    }
}
