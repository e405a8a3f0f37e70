/*
 * Represents an image file format as a single code byte, exposed through a fixed set of static
 * instances. Parallel switch statements map each code to a display name, a file extension and a
 * MIME type. Parsing goes the other way: a file name or MIME string is normalized and compared
 * against those same properties of each instance, falling back to Undefined when nothing matches.
 * Codes with the high bit set mark vector formats, which IsVector tests. Equality and hashing
 * depend only on the code byte.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
namespace GalnoRas.Viewer.Drawing
{
    /// <summary>
    /// The code byte is the only field, so default(Image2DFormat) has code 0 and equals Undefined.
    /// </summary>
    [ComVisible(false)]
    public struct Image2DFormat : IEquatable<Image2DFormat>, IImageFormatCode
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly byte index;
        private Image2DFormat(byte index)
        {
            this.index = index;
        }
        /// <summary>
        /// With the constructor private, these ten instances are the only codes the shown code
        /// creates, and each has a case in Name, FileExtension and MimeCode.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly Image2DFormat undefinedImage2DFormat = new Image2DFormat(0);
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly Image2DFormat jpegImage2DFormat = new Image2DFormat(1);
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly Image2DFormat pngImage2DFormat = new Image2DFormat(2);
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly Image2DFormat bmpImage2DFormat = new Image2DFormat(3);
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly Image2DFormat gifImage2DFormat = new Image2DFormat(4);
        /// <summary>
        /// Icon uses code 6 and Tiff code 5; the switches below match on the numbers, not on
        /// declaration order.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly Image2DFormat iconImage2DFormat = new Image2DFormat(6);
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly Image2DFormat tiffImage2DFormat = new Image2DFormat(5);
        /// <summary>
        /// Vector formats use codes from 0x8A with bit 7 set, which separates them from the raster
        /// codes 1 to 6.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly Image2DFormat svgImage2DFormat = new Image2DFormat(0x8A);
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly Image2DFormat wmfImage2DFormat = new Image2DFormat(0x8B);
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly Image2DFormat emfImage2DFormat = new Image2DFormat(0x8C);
        public static Image2DFormat Undefined
        {
            get
            {
                return undefinedImage2DFormat;
            }
        }
        public static Image2DFormat Jpeg
        {
            get
            {
                return jpegImage2DFormat;
            }
        }
        public static Image2DFormat Png
        {
            get
            {
                return pngImage2DFormat;
            }
        }
        public static Image2DFormat Bmp
        {
            get
            {
                return bmpImage2DFormat;
            }
        }
        public static Image2DFormat Gif
        {
            get
            {
                return gifImage2DFormat;
            }
        }
        public static Image2DFormat Icon
        {
            get
            {
                return iconImage2DFormat;
            }
        }
        public static Image2DFormat Svg
        {
            get
            {
                return svgImage2DFormat;
            }
        }
        public static Image2DFormat Wmf
        {
            get
            {
                return wmfImage2DFormat;
            }
        }
        public static Image2DFormat Emf
        {
            get
            {
                return emfImage2DFormat;
            }
        }
        public static Image2DFormat Tiff
        {
            get
            {
                return tiffImage2DFormat;
            }
        }
        /// <summary>
        /// Display name for the code; a code without a case throws InvalidEnumArgumentException,
        /// and the same holds for FileExtension and MimeCode.
        /// </summary>
        public string Name
        {
            get
            {
                switch (index)
                {
                    case 0:
                        return "Undefined";
                    case 1:
                        return "JPEG";
                    case 2:
                        return "PNG";
                    case 3:
                        return "BMP";
                    case 4:
                        return "GIF";
                    case 5:
                        return "TIFF";
                    case 6:
                        return "Icon";
                    case 0x8A:
                        return "SVG";
                    case 0x8B:
                        return "WMF";
                    case 0x8C:
                        return "EMF";
                    default:
                        throw new InvalidEnumArgumentException();
                }
            }
        }
        public bool IsVector
        {
            // Shifting right by 7 leaves only the top bit, so 0x8A (138) gives 1 and counts as
            // vector, while PNG's 2 gives 0.
            get { return index >> 7 == 1; }
        }
        /// <summary>
        /// Lowercase extension without a dot; ParseFromFilenameWithExtension compares against these
        /// values, so changing one changes what parsing accepts.
        /// </summary>
        public string FileExtension
        {
            get
            {
                switch (index)
                {
                    case 0:
                        return "undefined";
                    case 1:
                        return "jpeg";
                    case 2:
                        return "png";
                    case 3:
                        return "bmp";
                    case 4:
                        return "gif";
                    case 6:
                        return "ico";
                    case 5:
                        return "tiff";
                    case 0x8A:
                        return "svg";
                    case 0x8B:
                        return "wmf";
                    case 0x8C:
                        return "emf";
                    default:
                        throw new InvalidEnumArgumentException();
                }
            }
        }
        /// <summary>
        /// Returns Name, so it throws for the same codes Name does.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }
        /// <summary>
        /// MIME type for the code; Undefined maps to the plain word "undefined", and ParseFromMime
        /// compares against these strings.
        /// </summary>
        public string MimeCode
        {
            get 
            {
                switch (index)
                {
                    case 0:
                        return "undefined";
                    case 1:
                        return "image/jpeg";
                    case 2:
                        return "image/png";
                    case 3:
                        return "image/bmp";
                    case 4:
                        return "image/gif";
                    case 6:
                        return "image/x-icon";
                    case 5:
                        return "image/tiff";
                    case 0x8A:
                        return "image/svg+xml";
                    case 0x8B:
                        return "image/x-wmf";
                    case 0x8C:
                        return "image/x-emf";
                    default:
                        throw new InvalidEnumArgumentException();
                }
            }
        }
        public bool Equals(Image2DFormat other)
        {
            return this.index == other.index;
        }
        /// <summary>
        /// Boxed Image2DFormat values compare by code; null and any other type give false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (obj is Image2DFormat)
                return this.Equals((Image2DFormat)obj);
            return false;
        }
        public static bool operator ==(Image2DFormat first, Image2DFormat second)
        {
            return first.index == second.index;
        }
        public static bool operator !=(Image2DFormat first, Image2DFormat second)
        {
            return first.index != second.index;
        }
        /// <summary>
        /// Hashes only the code byte, consistent with Equals and the operators.
        /// </summary>
        public override int GetHashCode()
        {
            return this.index.GetHashCode();
        }
        public static Image2DFormat ParseFromFilenameWithExtension(string filename)
        {
            if (filename == null)
                throw new ArgumentNullException("filename");
            // Path.GetExtension returns the dot and extension, or an empty string when there is
            // none; then the whole input is treated as the extension, so a bare "png" also parses.
            string ext = Path.GetExtension(filename);
            if (ext == string.Empty)
                ext = filename;
            // Strips leading dots, case and surrounding whitespace, so "photo.JPG" becomes "jpg"
            // and matches JPEG.
            ext = ext.TrimStart('.').ToLowerInvariant().Trim();
            // Each check accepts the format's FileExtension plus its listed aliases (jpg, icon,
            // x-icon, wmz, tif, emz); all these strings are distinct, so the order of the checks
            // does not change the result.
            if (ext.Equals(Image2DFormat.Jpeg.FileExtension) || ext.Equals("jpg"))
                return Image2DFormat.Jpeg;
            if (ext.Equals(Image2DFormat.Png.FileExtension))
                return Image2DFormat.Png;
            if (ext.Equals(Image2DFormat.Bmp.FileExtension))
                return Image2DFormat.Bmp;
            if (ext.Equals(Image2DFormat.Gif.FileExtension))
                return Image2DFormat.Gif;
            if (ext.Equals(Image2DFormat.Icon.FileExtension) || ext.Equals("icon") || ext.Equals("x-icon"))
                return Image2DFormat.Icon;
            if (ext.Equals(Image2DFormat.Svg.FileExtension))
                return Image2DFormat.Svg;
            if (ext.Equals(Image2DFormat.Wmf.FileExtension) || ext.Equals("wmz"))
                return Image2DFormat.Wmf;
            if (ext.Equals(Image2DFormat.Tiff.FileExtension) || ext.Equals("tif"))
                return Image2DFormat.Tiff;
            if (ext.Equals(Image2DFormat.Emf.FileExtension) || ext.Equals("emz"))
                return Image2DFormat.Emf;
            // Unknown extensions, including "undefined" itself, fall back to Undefined instead of
            // throwing.
            return Image2DFormat.Undefined;
        }
        public static Image2DFormat ParseFromMime(string mimeCode)
        {
            if (mimeCode == null)
                throw new ArgumentNullException("mimeCode");
            // Only whitespace and case are normalized, so the input must equal a MimeCode exactly;
            // "image/png; q=1" or "image/jpg" returns Undefined.
            mimeCode = mimeCode.Trim().ToLowerInvariant();
            if (mimeCode.Equals(Image2DFormat.Jpeg.MimeCode))
                return Image2DFormat.Jpeg;
            if (mimeCode.Equals(Image2DFormat.Png.MimeCode))
                return Image2DFormat.Png;
            if (mimeCode.Equals(Image2DFormat.Bmp.MimeCode))
                return Image2DFormat.Bmp;
            if (mimeCode.Equals(Image2DFormat.Gif.MimeCode))
                return Image2DFormat.Gif;
            if (mimeCode.Equals(Image2DFormat.Icon.MimeCode))
                return Image2DFormat.Icon;
            if (mimeCode.Equals(Image2DFormat.Svg.MimeCode))
                return Image2DFormat.Svg;
            if (mimeCode.Equals(Image2DFormat.Wmf.MimeCode))
                return Image2DFormat.Wmf;
            if (mimeCode.Equals(Image2DFormat.Emf.MimeCode))
                return Image2DFormat.Emf;
            if (mimeCode.Equals(Image2DFormat.Tiff.MimeCode))
                return Image2DFormat.Tiff;
            // No match returns Undefined; only a null argument throws.
            return Image2DFormat.Undefined;
        }
    }
}
