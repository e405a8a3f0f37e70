using Acme.CAD.FileFormats.Cad.CadConsts;
using Acme.CAD.FileFormats.Cad.CadTables;
using System.Runtime.InteropServices;

namespace Acme.CAD.FileFormats.Cad.CadObjects
{
    /// <summary>
    /// Represents information about a raster image.
    /// </summary>
    [ComVisible(false)]
    public class CadRasterImageData : CadBaseObject
    {
        private string fileName;
        private string fileType;
        private byte[] imageData;
        private int resolutionUnits;
        private double imageSizeU;
        private double imageSizeV;
        private int resolution;
        private int compression;
        private int photometricInterpretation;
        private long bitsPerSample;
        private double xResolution;
        private long planarConfiguration;

        /// <summary>
        /// Internal constructor, so instances come only from code in this assembly. Compression,
        /// photometric interpretation, bits per sample and planar configuration get fixed starting
        /// values here. Every other field starts at the language default: null for the strings and
        /// the byte array, zero for the numbers.
        /// </summary>
        internal CadRasterImageData()
        {
            // The object type tag is set before any property, so the object reports as IMAGEDATA
            // whatever happens in the assignments below.
            SetCadObjectType(CadObjectTypeName.IMAGEDATA);
            // These four defaults go through the public setters, so any logic later added to those
            // setters also runs at construction.
            this.BitsPerSample = 1;
            this.Compression = 4;
            this.PhotometricInterpretation = 0;
            this.PlanarConfiguration = 1;
        }

        /// <summary>
        /// Gets or sets the name of the file containing the raster image to be exported or linked to.
        /// </summary>
        public string FileName
        {
            get
            {
                return fileName;
            }
            set
            {
                fileName = value;
            }
        }

        /// <summary>
        /// Gets or sets the file type.
        /// </summary>
        public string FileType
        {
            get
            {
                return fileType;
            }
            set
            {
                fileType = value;
            }
        }

        /// <summary>
        /// Gets or sets the image data.
        /// </summary>
        public byte[] ImageData
        {
            get
            {
                return imageData;
            }
            // The array is kept by reference, not copied. Changes the caller makes to it
            // afterwards show up in this object, and null is accepted.
            set
            {
                imageData = value;
            }
        }

        /// <summary>
        /// Gets or sets the resolution units.
        /// </summary>
        public int ResolutionUnits
        {
            get
            {
                return resolutionUnits;
            }
            // No range check is made here. Any integer is stored as given, including zero and
            // negative values.
            set
            {
                resolutionUnits = value;
            }
        }

        /// <summary>
        /// Gets or sets the image size u.
        /// </summary>
        public double ImageSizeU
        {
            get
            {
                return imageSizeU;
            }
            // Sizes are stored unchecked. Zero, negative, NaN or infinite values pass straight
            // through.
            set
            {
                imageSizeU = value;
            }
        }

        /// <summary>
        /// Gets or sets the image size v.
        /// </summary>
        public double ImageSizeV
        {
            get
            {
                return imageSizeV;
            }
            set
            {
                imageSizeV = value;
            }
        }

        /// <summary>
        /// Gets or sets the resolution.
        /// </summary>
        public int Resolution
        {
            get
            {
                return resolution;
            }
            set
            {
                resolution = value;
            }
        }

        /// <summary>
        /// Gets or sets the compression.
        /// </summary>
        public int Compression
        {
            get
            {
                return compression;
            }
            set
            {
                compression = value;
            }
        }

        /// <summary>
        /// Gets or sets the photometric interpretation.
        /// </summary>
        public int PhotometricInterpretation
        {
            get
            {
                return photometricInterpretation;
            }
            set
            {
                photometricInterpretation = value;
            }
        }

        /// <summary>
        /// Gets or sets the bits per sample.
        /// </summary>
        public long BitsPerSample
        {
            get
            {
                return bitsPerSample;
            }
            // Bits per sample and planar configuration are long while the other integer settings
            // are int. Code that copies values between them must keep that width.
            set
            {
                bitsPerSample = value;
            }
        }

        /// <summary>
        /// Gets or sets the X resolution.
        /// </summary>
        public double XResolution
        {
            get
            {
                return xResolution;
            }
            // This value is stored apart from Resolution and ResolutionUnits. Setting one never
            // updates the others.
            set
            {
                xResolution = value;
            }
        }

        /// <summary>
        /// Gets or sets the planar configuration.
        /// </summary>
        public long PlanarConfiguration
        {
            get
            {
                return planarConfiguration;
            }
            set
            {
                planarConfiguration = value;
            }
        }
    }
}
