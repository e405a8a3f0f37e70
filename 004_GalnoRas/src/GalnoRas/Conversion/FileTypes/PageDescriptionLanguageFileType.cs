/*
 * Declares the page description language formats, such as SVG, PostScript and XPS, as static
 * instances with their source and target exclusion lists. Both factory overrides set Format to the
 * instance they are called on.
 */
namespace GalnoRas.Conversion.FileTypes
{
    using GalnoRas.Conversion.Options.Convert;
    using GalnoRas.Conversion.Options.Load;
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Contains page description language file types
    /// </summary>
    [ComVisible(false)]
    [Serializable]
    public sealed partial class PageDescriptionLanguageFileType : FileType
    {
        public static readonly PageDescriptionLanguageFileType Svg = new PageDescriptionLanguageFileType("svg", "Scalable Vector Graphics File");

        public static readonly PageDescriptionLanguageFileType Eps = new PageDescriptionLanguageFileType("eps", "Encapsulated PostScript File");

        public static readonly PageDescriptionLanguageFileType Cgm = new PageDescriptionLanguageFileType("cgm", "Computer Graphics Metafile");

        public static readonly PageDescriptionLanguageFileType Xps = new PageDescriptionLanguageFileType("xps", "XML Paper Specification File");

        public static readonly PageDescriptionLanguageFileType Tex = new PageDescriptionLanguageFileType("tex", "LaTeX Source Document");

        public static readonly PageDescriptionLanguageFileType Ps = new PageDescriptionLanguageFileType("ps", "PostScript File");

        public static readonly PageDescriptionLanguageFileType Pcl = new PageDescriptionLanguageFileType("pcl", "Printer Command Language Document");

        public static readonly PageDescriptionLanguageFileType Oxps = new PageDescriptionLanguageFileType("oxps", "XML Paper Specification File");

        /// <summary>
        /// Empty, so no format here is excluded as a source; an empty array adds nothing when
        /// FileType merges the lists into one union.
        /// </summary>
        internal static readonly FileType[] ExcludedSourceTypes = new FileType[] { };
        
        /// <summary>
        /// Oxps and Cgm are excluded as targets, while Xps stays available although Oxps shares its
        /// description text.
        /// </summary>
        internal static readonly FileType[] ExcludedTargetTypes = new FileType[] {
            Oxps, Cgm
        };

        /// <summary>
        /// Load options carry the format, matching the conversion options below.
        /// </summary>
        internal override LoadOptions CreateLoadOptions()
        {
            return new PageDescriptionLanguageLoadOptions()
            {
                Format = this
            };
        }

        internal override QuavaLioptions GetQuavaLioptions()
        {
            return new PageDescriptionLanguageQuavaLioptions()
            {
                Format = this
            };
        }
    }
}
