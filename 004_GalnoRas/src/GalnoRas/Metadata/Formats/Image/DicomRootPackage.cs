using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Exceptions;
using GalnoRas.Metadata.Logging;
using System.IO;
using System.Linq;

namespace GalnoRas.Metadata.Formats.Image
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Represents root metadata package for DICOM image file formats.
    /// </summary>
    [ComVisible(false)]
    public class DicomRootPackage :  ImageRootPackage
    {
        /// <summary>
        /// The DICOM package is not built here. The factory registered under "Dicom" creates it
        /// when it is needed, and the DicomPackage getter reads the same key.
        /// </summary>
        internal DicomRootPackage(Stream stream)
            : base(stream)
        {
            this.AddPropertyFactory("Dicom", this.CreateDicomPackage, true);
        }

        /// <summary>
        /// Gets the metadata specific to DICOM.
        /// </summary>
        /// <value>
        /// The DICOM metadata.
        /// </value>
        public DicomPackage DicomPackage => this.GetValue("Dicom").ToClass<DicomPackage>();

        /// <summary>
        /// Gets the file format.
        /// </summary>
        internal override FileFormat GetFileFormat() => FileFormat.Dicom;

        internal override string GetMimeType() => "application/dicom";

        /// <summary>
        /// DICOM reports no single byte order, unlike DjVu, which reports big-endian.
        /// </summary>
        internal override ByteOrder GetByteOrder() => ByteOrder.Unknown;

        /// <summary>
        /// Loads the whole image, casts it to DicomImage and copies its file info into a new
        /// package. Any failure is logged and rethrown as GalnoRasMetadataException, including a
        /// cast failure when the loaded image is not a DicomImage.
        /// </summary>
        private DicomPackage CreateDicomPackage()
        {
            SelneNo.FileFormats.Dicom.DicomImageInfo? dicomImageInfo;

            try
            {
                // Default image pages reading can cause exception
                dicomImageInfo = ((SelneNo.FileFormats.Dicom.DicomImage)this.GetImageLoader().LoadImage()).FileInfo;

                // With no file info the caller gets null, not an empty package, so DicomPackage
                // can be null.
                if (dicomImageInfo == null)
                {
                    return null;
                }

                DicomPackage result = new();

                result.SetBitsAllocated(dicomImageInfo.BitsAllocated);
                result.SetBlues(dicomImageInfo.Blues);
                result.SetGreens(dicomImageInfo.Greens);
                result.SetReds(dicomImageInfo.Reds);
                result.SetNumberOfFrames(dicomImageInfo.NumberOfFrames);
                // Copied into an array because the setter stores a string array.
                result.SetDicomInfo(dicomImageInfo.DicomInfo.ToArray());
                result.SetHeaderBytes(dicomImageInfo.DicomHeaderInfoByBytes);
                result.SetHeaderOffset(dicomImageInfo.Offset);

                return result;
            }
            catch
            {
                GalnoRasMetadataException ex = new("Could not load the DICOM image");

                Logging.Logging.LogError("Error", ex);
                throw ex;
            }
        }
    }
}
