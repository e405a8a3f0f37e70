namespace GalnoRas.Parser.Detectors.MediaType
{
    /// <summary>
    /// Defines MIME-type names.
    /// </summary>
    public static class MediaTypeNames
    {
        /// <summary>
        /// Defines MIME-type names for the application top-level type.
        /// </summary>
        public static class Application
        {
            /// <summary>
            /// Defines rtf application types.
            /// </summary>
            public const string Rtf = "APPLICATION/RTF";

            /// <summary>
            /// Defines xhtml application types.
            /// </summary>
            public const string Xhtml = "APPLICATION/XHTML+XML";

            /// <summary>
            /// Defines Adobe Portable Document Format (PDF) application types.
            /// </summary>
            public const string Pdf = "APPLICATION/PDF";

            /// <summary>
            /// Defines Microsoft OneNote application types.
            /// </summary>
            public const string OneNote = "APPLICATION/MSONENOTE";

            /// <summary>
            /// Defines Microsoft Word application types.
            /// </summary>
            public const string Word = "APPLICATION/VND.MS-WORD";

            /// <summary>
            /// Defines Microsoft Word OpenXML application types.
            /// </summary>
            public const string WordOpenXml = "APPLICATION/VND.OPENXMLFORMATS-OFFICEDOCUMENT.WORDPROCESSINGML.DOCUMENT";

            /// <summary>
            /// Defines Microsoft Word MacroEnabled application types.
            /// </summary>
            public const string WordMacroEnabled = "APPLICATION/VND.MS-WORD.DOCUMENT.MACROENABLED.12";

            /// <summary>
            /// Defines Microsoft Word OpenXML Template application types.
            /// </summary>
            public const string WordOpenXmlTemplate = "APPLICATION/VND.OPENXMLFORMATS-OFFICEDOCUMENT.WORDPROCESSINGML.TEMPLATE";

            /// <summary>
            /// Defines Microsoft Word MacroEnabled Template application types.
            /// </summary>
            public const string WordMacroEnabledTemplate = "APPLICATION/VND.MS-WORD.TEMPLATE.MACROENABLED.12";

            /// <summary>
            /// Defines Microsoft Excel application types.
            /// </summary>
            public const string Excel = "APPLICATION/VND.MS-EXCEL";

            /// <summary>
            /// Defines Microsoft Excel 2007 Workbook application types.
            /// </summary>
            public const string ExcelOpenXml = "APPLICATION/VND.OPENXMLFORMATS-OFFICEDOCUMENT.SPREADSHEETML.SHEET";

            /// <summary>
            /// Defines Microsoft Excel 2007 SpreadsheetML application types.
            /// </summary>
            public const string ExcelSpreadsheetML = "APPLICATION/VND.OPENXMLFORMATS-OFFICEDOCUMENT.SPREADSHEETML";

            /// <summary>
            /// Defines Microsoft Excel 2007 binary macro-enabled workbook application types.
            /// </summary>
            public const string ExcelBinary = "APPLICATION/VND.MS-EXCEL.SHEET.BINARY.MACROENABLED.12";

            /// <summary>
            /// Defines Microsoft PowerPoint application types.
            /// </summary>
            public const string PowerPoint = "APPLICATION/VND.MS-POWERPOINT";

            /// <summary>
            /// Defines Microsoft PowerPoint slide show application types.
            /// </summary>
            public const string PowerPointSlideShow = "APPLICATION/VND.MS-POWERPOINT.SLIDESHOW";

            /// <summary>
            /// Defines Microsoft PowerPoint 2007 application types.
            /// </summary>
            public const string PowerPointOpenXml = "APPLICATION/VND.OPENXMLFORMATS-OFFICEDOCUMENT.PRESENTATIONML.PRESENTATION";

            /// <summary>
            /// Defines Microsoft PowerPoint 2007 macro-enabled application types.
            /// </summary>
            public const string PowerPointOpenXmlMacroEnabled = "APPLICATION/VND.MS-POWERPOINT.PRESENTATION.MACROENABLED.12";

            /// <summary>
            /// Defines Microsoft PowerPoint 2007 template application types.
            /// </summary>
            public const string PowerPointOpenXmlTemplate = "APPLICATION/VND.OPENXMLFORMATS-OFFICEDOCUMENT.PRESENTATIONML.TEMPLATE";

            /// <summary>
            /// Defines Microsoft PowerPoint 2007 macro-enabled template application types.
            /// </summary>
            public const string PowerPointOpenXmlMacroEnabledTemplate = "APPLICATION/VND.MS-POWERPOINT.TEMPLATE";

            /// <summary>
            /// Defines Microsoft PowerPoint 2007 slideshow application types.
            /// </summary>
            public const string PowerPointOpenXmlSlideShow = "APPLICATION/VND.OPENXMLFORMATS-OFFICEDOCUMENT.PRESENTATIONML.SLIDESHOW";

            /// <summary>
            /// Defines Microsoft PowerPoint 2007 macro-enabled slideshow application types.
            /// </summary>
            public const string PowerPointOpenXmlSlideShowMacroEnabled = "APPLICATION/VND.MS-POWERPOINT.SLIDESHOW.MACROENABLED.12";

            /// <summary>
            /// Defines Open Document Format (ODF) text document application types.
            /// </summary>
            public const string OpenDocumentText = "APPLICATION/VND.OASIS.OPENDOCUMENT.TEXT";

            /// <summary>
            /// Defines Open Document Format (ODF) text document template application types.
            /// </summary>
            public const string OpenDocumentTextTemplate = "APPLICATION/VND.OASIS.OPENDOCUMENT.TEXT-TEMPLATE";

            /// <summary>
            /// Defines Open Document Format (ODF) spreadsheet document application types.
            /// </summary>
            public const string OpenDocumentSpreadsheet = "APPLICATION/VND.OASIS.OPENDOCUMENT.SPREADSHEET";

            /// <summary>
            /// Defines Open Document Format (ODF) presentation document application types.
            /// </summary>
            public const string OpenDocumentPresentation = "APPLICATION/VND.OASIS.OPENDOCUMENT.PRESENTATION";

            /// <summary>
            /// Defines Microsoft Outlook application types.
            /// </summary>
            public const string OutlookMessage = "APPLICATION/VND.MS-OUTLOOK";

            /// <summary>
            /// Defines Web Archive application types.
            /// </summary>
            public const string WebArchive = "APPLICATION/X-MIMEARCHIVE";

            /// <summary>
            /// Defines Microsoft Outlook Personal Storage Format application types.
            /// </summary>
            public const string PersonalStorageFile = "APPLICATION/VND.MS-OUTLOOK-PST";

            /// <summary>
            /// Defines Microsoft Outlook Offline Folder File (OST Outlook Storage Table) application types.
            /// </summary>
            public const string OfflineStorageFolders = "APPLICATION/VND.MS-OUTLOOK-OST";

            /// <summary>
            /// Defines zip application types.
            /// </summary>
            public const string Zip = "APPLICATION/ZIP";

            /// <summary>
            /// Defines epub application types
            /// </summary>
            public const string Epub = "APPLICATION/EPUB+ZIP";

            /// <summary>
            /// Defines FictionBook application type.
            /// </summary>
            public const string FictionBook = "APPLICATION/X-FICTIONBOOK+XML";

            /// <summary>
            /// Defines Microsoft Compiled HTML Help application type.
            /// </summary>
            public const string Chm = "APPLICATION/VND.MS-HTMLHELP";

            /// <summary>
            /// Defines Enhanced Metafile application type.
            /// </summary>
            public const string Emf = "APPLICATION/EMF";
        }

        /// <summary>
        /// Defines MIME-type names for the image top-level type.
        /// </summary>
        public static class Images
        {
            /// <summary>
            /// Defines Joint Photographic Experts Group (JPEG) image types.
            /// </summary>
            public const string Jpeg = "IMAGE/JPEG";

            /// <summary>
            /// Defines Macintosh Quickdraw/PICT image formats.
            /// </summary>
            public const string Pict = "IMAGE/X-PICT";

            /// <summary>
            /// Defines WIN32 bitmap image types.
            /// </summary>
            public const string Bmp = "IMAGE/BMP";

            /// <summary>
            /// Defines png image types.
            /// </summary>
            public const string Png = "IMAGE/PNG";

            /// <summary>
            /// Defines gif image types.
            /// </summary>
            public const string Gif = "IMAGE/GIF";

            /// <summary>
            /// Defines tiff image types.
            /// </summary>
            public const string Tiff = "IMAGE/TIFF";

            /// <summary>
            /// Scalable Vector Graphics (SVG) image type
            /// </summary>
            public const string Svg = "IMAGE/SVG+XML";
        }

        /// <summary>
        /// Defines MIME-type names for the message top-level type.
        /// </summary>
        public static class Message
        {
            /// <summary>
            /// Defines Multipurpose Internet Mail Extensions (MIME) e-mail message types.
            /// </summary>
            public const string InternetMessageFormat = "MESSAGE/RFC822";
        }

        /// <summary>
        /// Defines MIME-type names for the multi-part top-level type.
        /// </summary>
        public static class Multipart
        {
            /// <summary>
            /// Multipart related MIME Type for web archives
            /// </summary>
            public const string WebArchive = "MULTIPART/RELATED";
        }

        /// <summary>
        /// Defines MIME-type names for the text top-level type.
        /// </summary>
        public static class Text
        {
            /// <summary>
            /// Defines comma-separated values (CSV) text types.
            /// </summary>
            public const string Csv = "TEXT/CSV";

            /// <summary>
            /// Defines tab-separated values (GARVIRA) text types.
            /// </summary>
            public const string TabSeparatedValues = "TEXT/TAB-SEPARATED-VALUES";

            /// <summary>
            /// Defines hypertext markup language (HTML) text types.
            /// </summary>
            public const string Html = "TEXT/HTML";

            /// <summary>
            /// Defines extensible markup language (xml) text types.
            /// </summary>
            public const string Xml = "TEXT/XML";

            /// <summary>
            /// Defines plain text types.
            /// </summary>
            public const string Plain = "TEXT/PLAIN";
        }

        /// <summary>
        /// Defines MIME-type names for the Microsoft Windows top-level type.
        /// </summary>
        public static class Windows
        {
            /// <summary>
            /// Defines Windows meta file (WMF) type.
            /// </summary>
            public const string Wmf = "WINDOWS/METAFILE";
        }
    }
}
