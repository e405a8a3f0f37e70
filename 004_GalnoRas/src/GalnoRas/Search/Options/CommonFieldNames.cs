using System.Runtime.InteropServices;

namespace GalnoRas.Search.Options
{
    /// <summary>
    /// Provides a collection of common fields names.
    /// </summary>
    [ComVisible(false)]
    public static class CommonFieldNames
    {
        /// <summary>
        /// Field containing document content.
        /// </summary>
        public const string Content = "Content";

        /// <summary>
        /// Field containing document file name.
        /// </summary>
        public const string FileName = "FileName";

        /// <summary>
        /// Field containing document format family.
        /// </summary>
        public const string FormatFamily = "FormatFamily";

        /// <summary>
        /// Field containing document creation date.
        /// </summary>
        public const string CreationDate = "CreationDate";

        /// <summary>
        /// Field containing document modification date.
        /// </summary>
        public const string ModificationDate = "ModificationDate";

        /// <summary>
        /// Field containing embedded image OCR data.
        /// </summary>
        public const string EmbeddedImageOcr = "EmbeddedImageOcr";
    }
}
