using GalnoRas.Conversion.Options.Load;

namespace GalnoRas.Conversion.FileTypes
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Semi-structured data files
    /// </summary>
    /// <seealso cref="GalnoRas.Conversion.FileTypes.FileType" />
    [Serializable]
    [ComVisible(false)]
    public sealed partial class WebFileType : FileType
    {
        /// <summary>
        /// XML format
        /// </summary>
        public static readonly WebFileType Xml = new WebFileType("xml", "XML File");

        /// <summary>
        /// Json format
        /// </summary>
        public static readonly WebFileType Json = new WebFileType("json", "Json File");

        /// <summary>
        /// Html format
        /// </summary>
        public static readonly WebFileType Html = new WebFileType("html", "Hypertext Markup Language File");

        /// <summary>
        /// Hypertext Markup Language File (.htm)
        /// </summary>
        public static readonly WebFileType Htm = new WebFileType("htm", "Hypertext Markup Language File");

        /// <summary>
        /// MHT File
        /// </summary>
        public static readonly WebFileType Mht = new WebFileType("mht", "MHTML Web Archive");

        /// <summary>
        /// Mime Html file
        /// </summary>
        public static readonly WebFileType Mhtml = new WebFileType("mhtml", "MIME HTML File");

        /// <summary>
        /// Microsoft Compiled Html File
        /// </summary>
        public static readonly WebFileType Chm = new WebFileType("chm", "CHM File");

        /// <summary>
        /// Chm can be read but is excluded as a target. The other web types are not listed.
        /// </summary>
        internal static readonly FileType[] ExcludedTargetTypes =
            {
                Chm
            };

        /// <summary>
        /// Gets the load options type.
        /// </summary>
        internal override LoadOptions CreateLoadOptions()
        {
            // Xml gets its own options type. It is checked before the fallback and created without
            // setting Format.
            if (this == Xml)
            {
                return new XmlLoadOptions();
            }

            // Json, Html, Htm, Mht, Mhtml and Chm fall through to here, with Format recording
            // which one.
            return new WebLoadOptions { Format = this };
        }

        /// <summary>
        /// One convert options type covers every web target.
        /// </summary>
        internal override GalnoRas.Conversion.Options.Convert.QuavaLioptions ToQuavaLioptions()
        {
            return new GalnoRas.Conversion.Options.Convert.WebQuavaLioptions { Format = this };
        }
    }
}
