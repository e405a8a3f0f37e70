/*
 * Declares the image formats as static instances, each tagged as raster or not, with lists of
 * formats excluded as conversion sources or targets. Formats default to the "Image" family; only
 * the Photoshop formats pass their own. Both factory overrides return options whose Format is the
 * instance itself, so the options are tied to the exact image format.
 */
namespace GalnoRas.Conversion.FileTypes
{
    using GalnoRas.Conversion.Options.Convert;
    using GalnoRas.Conversion.Options.Load;
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Contains image file types
    /// </summary>
    [ComVisible(false)]
    [Serializable]
    public sealed class ImageFileType : FileType
    {
        /// <summary>
        /// False for vector and metafile formats such as Wmf, Svgz, Cdr and Ai, true for pixel
        /// formats such as Png or Tiff.
        /// </summary>
        private readonly bool isRaster;

        /// <summary>
        /// Used by most formats; fixes the family to "Image".
        /// </summary>
        private ImageFileType(string extension, string description, bool isRaster)
            : base(extension, "Image", description)
        {
            this.isRaster = isRaster;
        }

        /// <summary>
        /// Lets a format name its own family, as Psd and Psb do with "Photoshop".
        /// </summary>
        private ImageFileType(string extension, string family, string description, bool isRaster)
            : base(extension, family, description)
        {
            this.isRaster = isRaster;
        }

        /// <summary>
        /// Aliases such as Tiff and Tif, Jpg and Jpeg, or Dcm and Dicom are separate instances with
        /// different keys, so Equals treats them as different and each must be listed in an
        /// exclusion array on its own.
        /// </summary>
        public static readonly ImageFileType Tiff = new ImageFileType("tiff", "Tagged Image File Format", true);

        public static readonly ImageFileType Tif = new ImageFileType("tif", "Tagged Image File Format", true);

        public static readonly ImageFileType Jpg = new ImageFileType("jpg", "JPEG Image", true);

        public static readonly ImageFileType Jpeg = new ImageFileType("jpeg", "JPEG Image", true);

        public static readonly ImageFileType Png = new ImageFileType("png", "Portable Network Graphic", true);

        public static readonly ImageFileType Gif = new ImageFileType("gif", "Graphical Interchange Format File", true);

        public static readonly ImageFileType Bmp = new ImageFileType("bmp", "Bitmap Image File", true);

        public static readonly ImageFileType Ico = new ImageFileType("ico", "Icon File", true);

        public static readonly ImageFileType Psd = new ImageFileType("psd", "Photoshop", "Adobe Photoshop Document", true);

        public static readonly ImageFileType Wmf = new ImageFileType("wmf", "Windows Metafile", false);

        public static readonly ImageFileType Emf = new ImageFileType("emf", "Enhanced Windows Metafile", false);

        public static readonly ImageFileType Dcm = new ImageFileType("dcm", "DICOM Image", true);

        public static readonly ImageFileType Dicom = new ImageFileType("dicom", "DICOM Image", true);

        public static readonly ImageFileType Webp = new ImageFileType("webp", "WebP Image", true);

        public static readonly ImageFileType Dng = new ImageFileType("dng", "Digital Negative Specification", true);

        public static readonly ImageFileType Jp2 = new ImageFileType("jp2", "JPEG 2000 Core Image File", true);

        public static readonly ImageFileType Odg = new ImageFileType("odg", "OpenDocument Graphic File", false);

        public static readonly ImageFileType J2c = new ImageFileType("j2c", "JPEG 2000 Code Stream", true);

        public static readonly ImageFileType J2k = new ImageFileType("j2k", "JPEG 2000 Code Stream", true);

        public static readonly ImageFileType Jpx = new ImageFileType("jpx", "JPEG 2000 Image File", true);

        public static readonly ImageFileType Jpf = new ImageFileType("jpf", "JPEG 2000 Image File", true);

        public static readonly ImageFileType Jpm = new ImageFileType("jpm", "JPEG 2000 Image File", true);

        public static readonly ImageFileType Cdr = new ImageFileType("cdr", "CorelDraw Vector Graphic Drawing", false);

        public static readonly ImageFileType Cmx = new ImageFileType("cmx", "Corel Metafile Exchange", false);

        public static readonly ImageFileType Dib = new ImageFileType("dib", "Device Independent Bitmap File", true);

        public static readonly ImageFileType Jpc = new ImageFileType("jpc", "JPEG 2000 Code Stream", true);

        public static readonly ImageFileType Jls = new ImageFileType("jls", "Jls document format", true);

        public static readonly ImageFileType DjVu = new ImageFileType("djvu", "DjVu Image", true);

        public static readonly ImageFileType Otg = new ImageFileType("otg", "OpenDocument Graphic Template", false);

        public static readonly ImageFileType Ai = new ImageFileType("ai", "Adobe Illustrator Artwork", false);

        public static readonly ImageFileType Emz = new ImageFileType("emz", "Windows Compressed Enhanced Metafile", false);

        public static readonly ImageFileType Wmz = new ImageFileType("wmz", "Compressed Windows Metafile", false);

        public static readonly ImageFileType Svgz = new ImageFileType("svgz", "Compressed Scalable Vector Graphics File", false);

        public static readonly ImageFileType Tga = new ImageFileType("tga", "Truevision TGA (TARGA)", true);

        public static readonly ImageFileType Psb = new ImageFileType("psb", "Photoshop", "Adobe Photoshop Big", true);

        public static readonly ImageFileType Fodg = new ImageFileType("fodg", "Flat XML ODF Template", false);

        public static readonly ImageFileType Jfif = new ImageFileType("jfif", "JPEG File Interchange Format", true);

        public static readonly ImageFileType Heic = new ImageFileType("heic", "HEIC File Format", true);

        /// <summary>
        /// Initialized after all format fields because static initializers run in textual order;
        /// moving these arrays above a referenced field would store null in its place.
        /// </summary>
        internal static readonly FileType[] ExcludedSourceTypes = new FileType[] {
            Jls
        };

        /// <summary>
        /// Jls is the only format in both lists; every other format here is excluded as a target
        /// alone.
        /// </summary>
        internal static readonly FileType[] ExcludedTargetTypes = new FileType[] {
            Ai, Cdr, Cmx, Dib, DjVu, Dng, Fodg, J2c, Jls, Jpc, Jpf, Jpm, Jpx, Odg, Otg, Heic
        };
        /// <summary>
        /// Fixed by the constructor for each format and never changed.
        /// </summary>
        public bool IsRaster => isRaster;

        /// <summary>
        /// Format is set to this instance, unlike the GIS and PDF load options, which leave it
        /// unset.
        /// </summary>
        internal override LoadOptions CreateLoadOptions() =>
            new ImageLoadOptions()
            {
                Format = this
            };

        internal override QuavaLioptions GetQuavaLioptions() =>
            new ImageQuavaLioptions()
            {
                Format = this
            };
    }
}
