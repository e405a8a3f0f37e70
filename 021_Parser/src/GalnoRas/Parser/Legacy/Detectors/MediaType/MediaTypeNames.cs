using System.Diagnostics.CodeAnalysis;

namespace GalnoRas.Parser.Legacy.Detectors.MediaType
{
    /// <summary>
    /// MediaTypeNames contains a list of common media types.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1724:TypeNamesShouldNotMatchNamespaces")]
    [System.Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public static class MediaTypeNames
    {
        /// <summary>
        /// MediaTypeNames.Application contains a list of common Application types.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1724:TypeNamesShouldNotMatchNamespaces")]
        [System.Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
        public static class Application
        {
            /// <summary>Rich text file.</summary>
            public const string Rtf = "APPLICATION/RTF";

            /// <summary>Xhtml document.</summary>
            public const string Xhtml = "APPLICATION/XHTML+XML";

            /// <summary>Pdf document.</summary>
            public const string Pdf = "APPLICATION/PDF";

            /// <summary>OneNote document.</summary>
            public const string OneNote = "APPLICATION/MSONENOTE";

            /// <summary>Word document.</summary>
            public const string Word = "APPLICATION/VND.MS-WORD";

            /// <summary>Word open xml document format.</summary>
            public const string WordOpenXml = "APPLICATION/VND.OPENXMLFORMATS-OFFICEDOCUMENT.WORDPROCESSINGML.DOCUMENT";

            /// <summary>Word macro enabled document format.</summary>
            public const string WordMacroEnabled = "APPLICATION/VND.MS-WORD.DOCUMENT.MACROENABLED.12";

            /// <summary>Word open xml document template format.</summary>
            public const string WordOpenXmlTemplate = "APPLICATION/VND.OPENXMLFORMATS-OFFICEDOCUMENT.WORDPROCESSINGML.TEMPLATE";

            /// <summary>Word macro enabled document template format.</summary>
            public const string WordMacroEnabledTemplate = "APPLICATION/VND.MS-WORD.TEMPLATE.MACROENABLED.12";

            /// <summary>Excel spreadsheet document format.</summary>
            public const string Excel = "APPLICATION/VND.MS-EXCEL";

            /// <summary>Excel spreadsheet open xml document format.</summary>
            public const string ExcelOpenXml = "APPLICATION/VND.OPENXMLFORMATS-OFFICEDOCUMENT.SPREADSHEETML.SHEET";

            /// <summary>Excel spreadsheet open xml document format.</summary>
            public const string ExcelSpreadsheetML = "APPLICATION/VND.OPENXMLFORMATS-OFFICEDOCUMENT.SPREADSHEETML";

            /// <summary>Excel binary macro enabled spreadsheet format.</summary>
            public const string ExcelBinary = "APPLICATION/VND.MS-EXCEL.SHEET.BINARY.MACROENABLED.12";

            /// <summary>PowerPoint presentation document format.</summary>
            public const string PowerPoint = "APPLICATION/VND.MS-POWERPOINT";

            /// <summary>PowerPoint presentation slide show format.</summary>
            public const string PowerPointSlideShow = "APPLICATION/VND.MS-POWERPOINT.SLIDESHOW";

            /// <summary>PowerPoint presentation open xml document format.</summary>
            public const string PowerPointOpenXml = "APPLICATION/VND.OPENXMLFORMATS-OFFICEDOCUMENT.PRESENTATIONML.PRESENTATION";

            /// <summary>PowerPoint presentation macro enabled document format.</summary>
            public const string PowerPointOpenXmlMacroEnabled = "APPLICATION/VND.MS-POWERPOINT.PRESENTATION.MACROENABLED.12";

            /// <summary>PowerPoint presentation open xml document template format.</summary>
            public const string PowerPointOpenXmlTemplate = "APPLICATION/VND.OPENXMLFORMATS-OFFICEDOCUMENT.PRESENTATIONML.TEMPLATE";

            /// <summary>PowerPoint presentation macro enabled document template format.</summary>
            public const string PowerPointOpenXmlMacroEnabledTemplate = "APPLICATION/VND.MS-POWERPOINT.TEMPLATE";

            /// <summary>PowerPoint presentation open xml document slide show format.</summary>
            public const string PowerPointOpenXmlSlideShow = "APPLICATION/VND.OPENXMLFORMATS-OFFICEDOCUMENT.PRESENTATIONML.SLIDESHOW";

            /// <summary>PowerPoint presentation macro enabled document slide show format.</summary>
            public const string PowerPointOpenXmlSlideShowMacroEnabled = "APPLICATION/VND.MS-POWERPOINT.SLIDESHOW.MACROENABLED.12";

            /// <summary>OpenDocument Text file format.</summary>
            public const string OpenDocumentText = "APPLICATION/VND.OASIS.OPENDOCUMENT.TEXT";

            /// <summary>OpenDocument Text template file format.</summary>
            public const string OpenDocumentTextTemplate = "APPLICATION/VND.OASIS.OPENDOCUMENT.TEXT-TEMPLATE";

            /// <summary>OpenDocument Spreadsheet file format.</summary>
            public const string OpenDocumentSpreadsheet = "APPLICATION/VND.OASIS.OPENDOCUMENT.SPREADSHEET";

            /// <summary>OpenDocument Presentation file format.</summary>
            public const string OpenDocumentPresentation = "APPLICATION/VND.OASIS.OPENDOCUMENT.PRESENTATION";

            /// <summary>Outlook MSG document format.</summary>
            public const string OutlookMessage = "APPLICATION/VND.MS-OUTLOOK";

            /// <summary>Web archive document format.</summary>
            public const string WebArchive = "APPLICATION/X-MIMEARCHIVE";

            /// <summary>Outlook PST document format.</summary>
            public const string PersonalStorageFile = "APPLICATION/VND.MS-OUTLOOK-PST";

            /// <summary>Outlook OST document format.</summary>
            public const string OfflineStorageFolders = "APPLICATION/VND.MS-OUTLOOK-OST";

            /// <summary>ZIP file format.</summary>
            public const string Zip = "APPLICATION/ZIP";

            /// <summary>Epub file format.</summary>
            public const string Epub = "APPLICATION/EPUB+ZIP";

            /// <summary>FictionBook format documents.</summary>
            public const string FictionBook = "APPLICATION/X-FICTIONBOOK+XML";

            /// <summary>Microsoft HTML help file.</summary>
            public const string Chm = "APPLICATION/VND.MS-HTMLHELP";

            /// <summary>The Enhanced Metafile Format (EMF) </summary>
            public const string Emf = "APPLICATION/EMF";
        }

        /// <summary>
        /// MediaTypeNames.Image contains a list of common image types.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1724:TypeNamesShouldNotMatchNamespaces")]
        [System.Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
        public static class Images
        {
            /// <summary>Jpeg (if not progressive or lossless).</summary>
            public const string Jpeg = "IMAGE/JPEG";

            /// <summary>Pict / metafile.</summary>
            public const string Pict = "IMAGE/X-PICT";

            /// <summary>Bmp image format.</summary>
            public const string Bmp = "IMAGE/BMP";

            /// <summary>Png image format.</summary>
            public const string Png = "IMAGE/PNG";

            /// <summary>Gif image format.</summary>
            public const string Gif = "IMAGE/GIF";

            /// <summary>Tiff image format.</summary>
            public const string Tiff = "IMAGE/TIFF";

            /// <summary>Svg image format.</summary>
            public const string Svg = "IMAGE/SVG+XML";
        }

        /// <summary>
        /// MediaTypeNames.Message contains a list of common message types.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1724:TypeNamesShouldNotMatchNamespaces")]
        [System.Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
        public static class Message
        {
            /// <summary>Internet message format.</summary>
            public const string InternetMessageFormat = "MESSAGE/RFC822";
        }

        /// <summary>
        /// MediaTypeNames.Multipart contains a list of common multipart types.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1724:TypeNamesShouldNotMatchNamespaces")]
        [System.Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
        public static class Multipart
        {
            /// <summary>Web archive.</summary>
            public const string WebArchive = "MULTIPART/RELATED";
        }

        /// <summary>
        /// MediaTypeNames.Text contains a list of common text types.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1724:TypeNamesShouldNotMatchNamespaces")]
        [System.Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
        public static class Text
        {
            /// <summary>Csv file format.</summary>
            public const string Csv = "TEXT/CSV";

            /// <summary>Garvira file format.</summary>
            public const string TabSeparatedValues = "TEXT/TAB-SEPARATED-VALUES";

            /// <summary>Html file format.</summary>
            public const string Html = "TEXT/HTML";

            /// <summary>Xml file format.</summary>
            public const string Xml = "TEXT/XML";

            /// <summary>Text file format.</summary>
            public const string Plain = "TEXT/PLAIN";

            /// <summary>MarkDown file format.</summary>
            public const string Markdown = "TEXT/MARKDOWN";
        }

        /// <summary>
        /// MediaTypeNames.Windows contains a list of common Windows types.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1724:TypeNamesShouldNotMatchNamespaces")]
        [System.Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
        public static class Windows
        {
            /// <summary>Windows Meta File.</summary>
            public const string Wmf = "WINDOWS/METAFILE";
        }
    }
}
