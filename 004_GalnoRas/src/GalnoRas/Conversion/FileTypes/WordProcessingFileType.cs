using GalnoRas.Conversion.Options.Load;

namespace GalnoRas.Conversion.FileTypes
{
    using System;
    using System.Runtime.InteropServices;

    using GalnoRas.Conversion.Options.Convert;

    /// <summary>
    /// Word processing formats
    /// </summary>
    /// <seealso cref="GalnoRas.Conversion.FileTypes.FileType" />
    /// <remarks>https://www.loc.gov/preservation/digital/formats/fdd/fdd000454.shtml#notes</remarks>
    [Serializable]
    [ComVisible(false)]
    public sealed partial class WordProcessingFileType : FileType
    {
        /// <summary>
        /// MS Word doc format
        /// </summary>
        public static readonly WordProcessingFileType Doc = new WordProcessingFileType("doc", "Microsoft Word Document");

        /// <summary>
        /// MS Word Macro-Enabled Document format
        /// </summary>
        public static readonly WordProcessingFileType Docm =
            new WordProcessingFileType("docm", "Word Open XML Macro-Enabled Document");

        /// <summary>
        /// MS Word docx format
        /// </summary>
        public static readonly WordProcessingFileType Docx =
            new WordProcessingFileType("docx", "Microsoft Word Open XML Document");

        /// <summary>
        /// Word dot (Document Template) format
        /// </summary>
        public static readonly WordProcessingFileType Dot = new WordProcessingFileType("dot", "Word Document Template");

        /// <summary>
        /// Word dotm (Macro-Enabled Document Template) format
        /// </summary>
        public static readonly WordProcessingFileType Dotm =
            new WordProcessingFileType("dotm", "Word Open XML Macro-Enabled Document Template");

        /// <summary>
        /// Word dotx (Document Template) format
        /// </summary>
        public static readonly WordProcessingFileType Dotx =
            new WordProcessingFileType("dotx", "Word Open XML Document Template");

        /// <summary>
        /// The Rich Text Format rtf format
        /// </summary>
        public static readonly WordProcessingFileType Rtf = new WordProcessingFileType("rtf", "Rich Text Format File");

        /// <summary>
        /// OpenDocument format for Word processing documents
        /// </summary>
        /// <remarks>.odt</remarks>
        public static readonly WordProcessingFileType Odt = new WordProcessingFileType("odt", "OpenDocument Text Document");

        /// <summary>
        /// The OpenDocument format for Word processing documents templates
        /// </summary>
        public static readonly WordProcessingFileType Ott = new WordProcessingFileType("ott", "OpenDocument Document Template");

        /// <summary>
        /// The Plain Text format
        /// </summary>
        public static readonly WordProcessingFileType Txt = new WordProcessingFileType("txt", "Plain Text File");

        /// <summary>
        /// The Markdown format
        /// </summary>
        public static readonly WordProcessingFileType Md = new WordProcessingFileType("md", "Markdown Documentation File");

        /// <summary>
        /// The list is empty, so every word processing type is accepted as a source. Keep it as an
        /// empty array, not null.
        /// </summary>
        internal static readonly FileType[] ExcludedSourceTypes =
        {
        };

        /// <summary>
        /// The list is empty, so every word processing type, including the templates, may be a
        /// target.
        /// </summary>
        internal static readonly FileType[] ExcludedTargetTypes =
        {
        };

        /// <summary>
        /// Gets the load options type.
        /// </summary>
        internal override LoadOptions CreateLoadOptions()
        {
            // Plain text needs its own load options, so it is checked before the generic case.
            // Like the other special cases, it does not set Format.
            if (this == Txt)
            {
                return new TxtLoadOptions();
            }

            // Doc, Docx, Rtf, Odt, Md and the templates share these options, distinguished by
            // Format.
            return new WordProcessingLoadOptions { Format = this };
        }

        /// <summary>
        /// All word processing targets use the same convert options, with Format naming the output
        /// type.
        /// </summary>
        internal override QuavaLioptions ToQuavaLioptions()
        {
            return new WordProcessingQuavaLioptions { Format = this };
        }
    }
}
