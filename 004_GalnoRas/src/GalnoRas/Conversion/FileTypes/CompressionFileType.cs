/*
 * Defines archive and compression formats as static instances, plus two exclusion lists: an empty
 * one for sources and a short one for targets. Its option factories return new compression load
 * and conversion options that record the originating instance in Format.
 */
using System.Runtime.InteropServices;
using GalnoRas.Conversion.Options.Convert;
using GalnoRas.Conversion.Options.Load;

namespace GalnoRas.Conversion.FileTypes
{
    [ComVisible(false)]
    public sealed partial class CompressionFileType : FileType
    {
        public static readonly CompressionFileType Zip = new CompressionFileType("zip", "ZIP Compressed File");

        public static readonly CompressionFileType Rar = new CompressionFileType("rar", "RAR Compressed Archive");

        public static readonly CompressionFileType SevenZ = new CompressionFileType("7z", "7-Zip Compressed File");

        public static readonly CompressionFileType Tar = new CompressionFileType("tar", "Consolidated Unix File Archive");

        public static readonly CompressionFileType Gz = new CompressionFileType("gz", "Gnu Zipped Archive");

        /// <summary>
        /// Gzip is a separate instance from Gz, with its own code and description.
        /// </summary>
        public static readonly CompressionFileType Gzip = new CompressionFileType("gzip", "Gzip Compressed File");

        public static readonly CompressionFileType Bz2 = new CompressionFileType("bz2", "Bzip2 Compressed File");

        public static readonly CompressionFileType Lz = new CompressionFileType("lz", "Lzip Compressed File");

        public static readonly CompressionFileType Z = new CompressionFileType("z", "Unix Compressed File");

        public static readonly CompressionFileType Xz = new CompressionFileType("xz", "Xz Compressed File");

        public static readonly CompressionFileType Cpio = new CompressionFileType("cpio", "CPIO Compressed File");

        public static readonly CompressionFileType Cab = new CompressionFileType("cab", "Windows Cabinet File");

        public static readonly CompressionFileType Lzma = new CompressionFileType("lzma", "LZMA Compressed File");

        public static readonly CompressionFileType Zst = new CompressionFileType("zst", "Zstandard (Zstd) Compressed File");

        public static readonly CompressionFileType Iso = new CompressionFileType("iso", "ISO File Format");

        public static readonly CompressionFileType Uue = new CompressionFileType("uue", "Uuencoded archive");

        /// <summary>
        /// Empty, so no compression type is excluded as a source. Using a zero-length array rather
        /// than null lets callers scan it without a null check.
        /// </summary>
        internal static readonly FileType[] ExcludedSourceTypes = new FileType[0];

        /// <summary>
        /// Only Rar and Cab appear here, so the other 14 types are not excluded as targets. The
        /// array sits below the fields it names because static fields initialize in textual order.
        /// </summary>
        internal static readonly FileType[] ExcludedTargetTypes = new FileType[]
        {
            CompressionFileType.Rar,
            CompressionFileType.Cab
        };

        internal override LoadOptions CreateLoadOptions()
        {
            return new CompressionLoadOptions
            {
                Format = this
            };
        }

        /// <summary>
        /// Returns a fresh CompressionQuavaLioptions on each call; for example, Zip gives options
        /// whose Format is Zip.
        /// </summary>
        internal override QuavaLioptions CreateQuavaLioptions()
        {
            return new CompressionQuavaLioptions
            {
                Format = this
            };
        }
    }
}
