using System;
using System.Collections.Generic;
#if NETFRAMEWORK
#endif

namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Represents definition of file type by its extension.
    /// There are some commonly used file types available as static members.
    /// </summary>
    [Serializable]
    public sealed partial class FileType : IEquatable<FileType>
    {
        #region Documents

        /// <summary>
        /// Word Document format.
        /// </summary>
        public static readonly FileType DOC = new FileType("doc");

        /// <summary>
        /// Word Document template format.
        /// </summary>
        public static readonly FileType DOT = new FileType("dot");

        /// <summary>
        /// Office Open XML WordprocessingML Document format.
        /// </summary>
        public static readonly FileType DOCX = new FileType("docx");

        /// <summary>
        /// Office Open XML WordprocessingML Macro-Enabled Document format.
        /// </summary>
        public static readonly FileType DOCM = new FileType("docm");

        /// <summary>
        /// Office Open XML WordprocessingML Document template format.
        /// </summary>
        public static readonly FileType DOTX = new FileType("dotx");

        /// <summary>
        /// Office Open XML WordprocessingML Macro-Enabled Document template format.
        /// </summary>
        public static readonly FileType DOTM = new FileType("dotm");

        /// <summary>
        /// Textual data format.
        /// </summary>
        public static readonly FileType TXT = new FileType("txt");

        /// <summary>
        /// OpenDocument Format for Office Applications format.
        /// </summary>
        public static readonly FileType ODT = new FileType("odt");

        /// <summary>
        /// OpenDocument Format for Office Applications template format.
        /// </summary>
        public static readonly FileType OTT = new FileType("ott");

        /// <summary>
        /// Rich Text Format.
        /// </summary>
        public static readonly FileType RTF = new FileType("rtf");
        #endregion

        #region PDF and Images

        /// <summary>
        /// PDF format.
        /// </summary>
        public static readonly FileType PDF = new FileType("pdf");

        /// <summary>
        /// HyperText Markup Language document.
        /// </summary>
        public static readonly FileType HTML = new FileType("html");

        /// <summary>
        /// Extensible HyperText Markup Language document.
        /// </summary>
        public static readonly FileType XHTML = new FileType("xhtml");

        /// <summary>
        /// MIME HTML format (HTML web-archive).
        /// </summary>
        public static readonly FileType MHTML = new FileType("mhtml");

        /// <summary>
        /// Markdown document format.
        /// </summary>
        public static readonly FileType MD = new FileType("md");

        /// <summary>
        /// Xml document format.
        /// </summary>
        public static readonly FileType XML = new FileType("xml");
        #endregion

        #region E-Books

        /// <summary>
        /// CHM e-book format.
        /// </summary>
        public static readonly FileType CHM = new FileType("chm");

        /// <summary>
        /// Electronic book format.
        /// </summary>
        public static readonly FileType EPUB = new FileType("epub");

        /// <summary>
        /// FictionBook v.2 format.
        /// </summary>
        public static readonly FileType FB2 = new FileType("fb2");

        #endregion

        #region Spreadsheets

        /// <summary>
        /// Microsoft Excel Spreadsheet format.
        /// </summary>
        public static readonly FileType XLS = new FileType("xls");

        /// <summary>
        /// Microsoft Excel Spreadsheet template format.
        /// </summary>
        public static readonly FileType XLT = new FileType("xlt");

        /// <summary>
        /// Office Open XML Workbook format.
        /// </summary>
        public static readonly FileType XLSX = new FileType("xlsx");

        /// <summary>
        /// Office Open XML Macro-Enabled Workbook format.
        /// </summary>
        public static readonly FileType XLSM = new FileType("xlsm");

        /// <summary>
        /// Excel Binary Workbook format.
        /// </summary>
        public static readonly FileType XLSB = new FileType("xlsb");

        /// <summary>
        /// Office Open XML Workbook template format.
        /// </summary>
        public static readonly FileType XLTX = new FileType("xltx");

        /// <summary>
        /// Office Open XML Macro-Enabled Workbook template format.
        /// </summary>
        public static readonly FileType XLTM = new FileType("xltm");

        /// <summary>
        /// OpenDocument Format for Office Applications format.
        /// </summary>
        public static readonly FileType ODS = new FileType("ods");

        /// <summary>
        /// OpenDocument Format for Office Applications template format.
        /// </summary>
        public static readonly FileType OTS = new FileType("ots");

        /// <summary>
        /// Comma Separated Values format.
        /// </summary>
        public static readonly FileType CSV = new FileType("csv");

        /// <summary>
        /// Microsoft Excel Add-In format.
        /// </summary>
        public static readonly FileType XLA = new FileType("xla");

        /// <summary>
        /// Office Open XML Macro-Enabled Excel Add-In format.
        /// </summary>
        public static readonly FileType XLAM = new FileType("xlam");
        #endregion

        #region Presentations

        /// <summary>
        /// Microsoft PowerPoint Presentation format.
        /// </summary>
        public static readonly FileType PPT = new FileType("ppt");

        /// <summary>
        /// Microsoft PowerPoint Show format.
        /// </summary>
        public static readonly FileType PPS = new FileType("pps");

        /// <summary>
        /// Microsoft PowerPoint Template format.
        /// </summary>
        public static readonly FileType POT = new FileType("pot");

        /// <summary>
        /// Office Open XML PresentationML Presentation format.
        /// </summary>
        public static readonly FileType PPTX = new FileType("pptx");

        /// <summary>
        /// Office Open XML PresentationML Macro-Enabled Presentation format.
        /// </summary>
        public static readonly FileType PPTM = new FileType("pptm");

        /// <summary>
        /// Office Open XML PresentationML Presentation Template format.
        /// </summary>
        public static readonly FileType POTX = new FileType("potx");

        /// <summary>
        /// Office Open XML PresentationML Macro-Enabled Presentation Template format.
        /// </summary>
        public static readonly FileType POTM = new FileType("potm");

        /// <summary>
        /// Office Open XML PresentationML Presentation Show format.
        /// </summary>
        public static readonly FileType PPSX = new FileType("ppsx");

        /// <summary>
        /// Office Open XML PresentationML Macro-Enabled Presentation Show format.
        /// </summary>
        public static readonly FileType PPSM = new FileType("ppsm");

        /// <summary>
        /// OpenDocument Format for Office Applications format.
        /// </summary>
        public static readonly FileType ODP = new FileType("odp");

        /// <summary>
        /// OpenDocument Format for Office Applications template format.
        /// </summary>
        public static readonly FileType OTP = new FileType("otp");
        #endregion

        #region E-mails

        /// <summary>
        /// Microsoft Personal Storage Table format.
        /// </summary>
        public static readonly FileType PST = new FileType("pst");

        /// <summary>
        /// Microsoft Outlook Offline Storage.
        /// </summary>
        public static readonly FileType OST = new FileType("ost");


        /// <summary>
        /// Internet Email Message format.
        /// </summary>
        public static readonly FileType EML = new FileType("eml");



        /// <summary>
        /// Apple Email Message format.
        /// </summary>
        public static readonly FileType EMLX = new FileType("emlx");

        /// <summary>
        /// Microsoft Outlook Email Message format.
        /// </summary>
        public static readonly FileType MSG = new FileType("msg");

        #endregion

        #region Notes

        /// <summary>
        /// OneNote Notebook format.
        /// </summary>
        public static readonly FileType ONE = new FileType("one");

        #endregion

        #region Archives

        /// <summary>
        /// Compressed Archive format.
        /// </summary>
        public static readonly FileType ZIP = new FileType("zip");

        #endregion

        #region Image formats

        /// <summary>
        /// Tag Image Format File.
        /// </summary>
        public static readonly FileType TIF = new FileType("tif");

        /// <summary>
        /// Tag Image Format File.
        /// </summary>
        public static readonly FileType TIFF = new FileType("tiff");

        /// <summary>
        /// The Joint Picture Experts Group image format.
        /// </summary>
        public static readonly FileType JPG = new FileType("jpg");

        /// <summary>
        /// The Joint Picture Experts Group image format.
        /// </summary>
        public static readonly FileType JPEG = new FileType("jpeg");

        /// <summary>
        ///  Portable Network Graphics image format.
        /// </summary>
        public static readonly FileType PNG = new FileType("png");

        /// <summary>
        /// Graphics Interchange Format image format.
        /// </summary>
        public static readonly FileType GIF = new FileType("gif");

        /// <summary>
        /// Standard graphics file format.
        /// </summary>
        public static readonly FileType BMP = new FileType("bmp");

        /// <summary>
        /// Image File Icon.
        /// </summary>
        public static readonly FileType ICO = new FileType("ico");

        /// <summary>
        /// JPEG2000 Core image file format.
        /// </summary>
        public static readonly FileType JP2 = new FileType("jp2");

        /// <summary>
        /// JPEG 2000 Compound image file format.
        /// </summary>
        public static readonly FileType JPF = new FileType("jpf");

        /// <summary>
        /// JPEG 2000 Extended image file format.
        /// </summary>
        public static readonly FileType JPX = new FileType("jpx");

        /// <summary>
        /// JPEG 2000 Baseline image file format.
        /// </summary>
        public static readonly FileType JPM = new FileType("jpm");

        /// <summary>
        /// JPEG 2000 code stream file format.
        /// </summary>
        public static readonly FileType J2C = new FileType("j2c");

        /// <summary>
        /// JPEG 2000 code stream file format.
        /// </summary>
        public static readonly FileType J2K = new FileType("j2k");

        /// <summary>
        /// JPEG 2000 code stream file format.
        /// </summary>
        public static readonly FileType JPC = new FileType("jpc");

        /// <summary>
        /// Microsoft Windows Bitmap format.
        /// </summary>
        public static readonly FileType DIB = new FileType("dib");

        /// <summary>
        /// Windows Metafile image file format.
        /// </summary>
        public static readonly FileType WMF = new FileType("wmf");

        /// <summary>
        /// Extended Metafile image file format.
        /// </summary>
        public static readonly FileType EMF = new FileType("emf");

        /// <summary>
        /// Image Is WEBP image format.
        /// </summary>
        public static readonly FileType WEBP = new FileType("webp");

        /// <summary>
        /// The DjVu document format.
        /// </summary>
        public static readonly FileType DJVU = new FileType("djvu");

        /// <summary>
        /// The CGM document format.
        /// </summary>
        public static readonly FileType CGM = new FileType("cgm");

        /// <summary>
        /// The PCL document format.
        /// </summary>
        public static readonly FileType PCL = new FileType("pcl");

        /// <summary>
        /// Photoshop PSD Image format.
        /// </summary>
        public static readonly FileType PSD = new FileType("psd");

        /// <summary>
        /// Dicom image file format.
        /// </summary>
        public static readonly FileType DCM = new FileType("dcm");

        /// <summary>
        /// Postscript image format.
        /// </summary>
        public static readonly FileType PS = new FileType("ps");

        /// <summary>
        /// Encapsulated PostScript image format.
        /// </summary>
        public static readonly FileType EPS = new FileType("eps");

        /// <summary>
        /// OpenDocument Format for Office Applications format.
        /// </summary>
        public static readonly FileType ODG = new FileType("odg");

        /// <summary>
        /// Scalable Vector Graphics document format.
        /// </summary>
        public static readonly FileType SVG = new FileType("svg");

        /// <summary>
        /// Mac PICT image format.
        /// </summary>
        public static readonly FileType PICT = new FileType("pict");

        #endregion

        /// <summary>
        /// Returns an enumerable list of the commonly used file types known to the parser.
        /// </summary>
        public static IEnumerable<FileType> FileTypes
        {
            get
            {
                yield return DOC;
                yield return DOT;
                yield return DOCX;
                yield return DOCM;
                yield return DOTX;
                yield return DOTM;
                yield return TXT;
                yield return ODT;
                yield return OTT;
                yield return RTF;

                yield return PDF;
                yield return HTML;
                yield return XHTML;
                yield return MHTML;
                yield return MD;
                yield return XML;

                yield return CHM;
                yield return EPUB;
                yield return FB2;

                yield return XLS;
                yield return XLT;
                yield return XLSX;
                yield return XLSM;
                yield return XLSB;
                yield return XLTX;
                yield return XLTM;
                yield return ODS;
                yield return OTS;
                yield return CSV;
                yield return XLA;
                yield return XLAM;

                yield return PPT;
                yield return PPS;
                yield return POT;
                yield return PPTX;
                yield return PPTM;
                yield return POTX;
                yield return POTM;
                yield return PPSX;
                yield return PPSM;
                yield return ODP;
                yield return OTP;

                yield return PST;
                yield return OST;
                yield return EML;
                yield return EMLX;
                yield return MSG;

                yield return ONE;

                yield return ZIP;

                yield return TIF;
                yield return TIFF;
                yield return JPG;
                yield return JPEG;
                yield return PNG;
                yield return GIF;
                yield return BMP;
                yield return ICO;
                yield return JP2;
                yield return JPF;
                yield return JPX;
                yield return JPM;
                yield return J2C;
                yield return J2K;
                yield return JPC;
                yield return DIB;
                yield return WMF;
                yield return EMF;
                yield return WEBP;
                yield return DJVU;
                yield return CGM;
                yield return PCL;
                yield return PSD;
                yield return DCM;
                yield return PS;
                yield return EPS;
                yield return ODG;
                yield return SVG;
                yield return PICT;
            }
        }
    }
}
