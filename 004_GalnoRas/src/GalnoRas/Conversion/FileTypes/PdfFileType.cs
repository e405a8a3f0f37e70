/*
 * Declares the single PDF format with empty exclusion lists, so Pdf is excluded neither as a
 * source nor as a target.
 */
namespace GalnoRas.Conversion.FileTypes
{
    using GalnoRas.Conversion.Options.Convert;
    using GalnoRas.Conversion.Options.Load;
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Contains PDF file types
    /// </summary>
    [ComVisible(false)]
    [Serializable]
    public sealed partial class PdfFileType : FileType
    {
        public static readonly PdfFileType Pdf = new PdfFileType("pdf", "Portable Document Format File");

        /// <summary>
        /// Empty arrays rather than null let GetUnion read their Length and add nothing to the
        /// merged exclusion list.
        /// </summary>
        internal static readonly FileType[] ExcludedSourceTypes = new FileType[] { };

        internal static readonly FileType[] ExcludedTargetTypes = new FileType[] { };

        /// <summary>
        /// No Format is set here, unlike in GetQuavaLioptions.
        /// </summary>
        internal override LoadOptions CreateLoadOptions()
        {
            return new PdfLoadOptions();
        }

        /// <summary>
        /// The conversion options carry this instance, whose Description reads "Portable Document
        /// Format File (pdf)".
        /// </summary>
        internal override QuavaLioptions GetQuavaLioptions()
        {
            return new PdfQuavaLioptions()
            {
                Format = this
            };
        }
    }
}
