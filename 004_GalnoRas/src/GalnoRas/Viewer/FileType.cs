/*
 * Describes a file type as a pair of a format description and a filename extension, and holds a
 * static catalog of predefined instances plus resolvers that map an extension, a path, a media
 * type or a stream content to one of them. FromExtension and FromFilePath scan the array built by
 * GetSupportedFileTypes for the first case-insensitive extension match, and FromFilePath first
 * rebuilds double extensions such as .tar.gz. FromMediaType goes through MimeTypes. The FromStream
 * overloads run a format detector whose result ViewerFileTypes maps back to a FileType. These
 * resolvers return Unknown on null or empty input and when no match or detection result is found.
 * Equality, hashing and the operators compare both strings by value, so separately constructed
 * instances with equal text count as the same type.
 */
using GalnoRas.Viewer.Logging;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Linq;
using System;
using System.IO;

namespace GalnoRas.Viewer
{
    /// <summary>
    /// Represents supported file types for particular file format.
    /// </summary>
    [Serializable, ComVisible(false)]
    public sealed class FileType : IEquatable<FileType>
    {
        /// <summary>
        /// Gets or sets file format.
        /// </summary>
        public string FileFormat { get; set; }

        /// <summary>
        /// Gets or sets file extension.
        /// </summary>
        public string Extension { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="FileType"/> class.
        /// </summary>
        /// <param name="fileFormat">File format (Example: <see cref="DOC"/>)</param>
        /// <param name="extension">Filename extension</param>
        public FileType(string fileFormat, string extension)
        {
            // Both values are stored exactly as given, with no dot added and no case change. Only
            // instances listed in GetSupportedFileTypes can ever be returned by the
            // extension-based resolvers.
            FileFormat = fileFormat;
            Extension = extension;
        }

        /// <summary>
        /// Sentinel returned by the resolvers when nothing matches. Its empty extension never
        /// equals the dot-prefixed string FromExtension compares against, and it is left out of
        /// GetSupportedFileTypes, so the lookup loop cannot return it by a match. ToString prints
        /// only its format text.
        /// </summary>
        public static readonly FileType Unknown = new FileType("Unknown", string.Empty);
        public static readonly FileType ZIP = new FileType("Zipped File", ".zip");
        public static readonly FileType TAR = new FileType("Consolidated Unix File Archive", ".tar");
        public static readonly FileType XZ = new FileType("XZipped", ".xz");
        /// <summary>
        /// Shares its format text with TARXZ but not its extension, so the two are distinct under
        /// Equals. FromExtension("txz") returns this instance, while a path ending in .tar.xz
        /// returns TARXZ.
        /// </summary>
        public static readonly FileType TXZ = new FileType("Tar XZipped", ".txz");
        /// <summary>
        /// A two-part extension that Path.GetExtension never returns on its own. It is reached
        /// through FromFilePath, which joins ".tar" with the last extension, or through
        /// FromExtension called with ".tar.xz" directly.
        /// </summary>
        public static readonly FileType TARXZ = new FileType("Tar XZipped", ".tar.xz");
        public static readonly FileType TGZ = new FileType("Tar GZipped", ".tgz");
        /// <summary>
        /// Reached the same way as TARXZ: for "archive.tar.gz", FromFilePath builds ".tar.gz" and
        /// returns this instance, not GZ.
        /// </summary>
        public static readonly FileType TARGZ = new FileType("Tar GZipped", ".tar.gz");
        public static readonly FileType BZ2 = new FileType("Bzip2 Compressed File", ".bz2");
        public static readonly FileType RAR = new FileType("Rar Compressed File", ".rar");
        public static readonly FileType GZ = new FileType("Gnu Zipped File", ".gz");
        public static readonly FileType GZIP = new FileType("Gnu Zipped File", ".gzip");
        public static readonly FileType SevenZip = new FileType("7Zip", ".7z");
        public static readonly FileType CPIO = new FileType("Unix CPIO Archive", ".cpio");
        public static readonly FileType Zstandard = new FileType("Zstandard", ".zst");
        public static readonly FileType Tzst = new FileType("Tar Zstandard", ".tzst");
        /// <summary>
        /// Like the other .tar.* entries, this is matched through the rebuilt two-part extension
        /// that FromFilePath produces.
        /// </summary>
        public static readonly FileType TarZst = new FileType("Tar Zstandard", ".tar.zst");
        public static readonly FileType Iso = new FileType("ISO", ".iso");
        public static readonly FileType DXF = new FileType("Drawing Exchange Format File", ".dxf");
        public static readonly FileType DWG = new FileType("AutoCAD Drawing Database File", ".dwg");
        public static readonly FileType DWT = new FileType("AutoCAD Drawing Template", ".dwt");
        public static readonly FileType STL = new FileType("Stereolithography File", ".stl");
        public static readonly FileType IFC = new FileType("Industry Foundation Classes File", ".ifc");
        public static readonly FileType DWF = new FileType("Design Web Format File", ".dwf");
        public static readonly FileType FBX = new FileType("(FilmBoX)", ".fbx");
        public static readonly FileType DWFX = new FileType("Design Web Format File XPS", ".dwfx");
        public static readonly FileType DGN = new FileType("MicroStation Design File", ".dgn");
        public static readonly FileType PLT = new FileType("PLT (HPGL)", ".plt");
        public static readonly FileType CF2 = new FileType("Common File Format File", ".cf2");
        public static readonly FileType OBJ = new FileType("Wavefront 3D Object File", ".obj");
        /// <summary>
        /// Shares the format text of PLT with a different extension, so the two compare unequal.
        /// </summary>
        public static readonly FileType HPG = new FileType("PLT (HPGL)", ".hpg");
        public static readonly FileType IGS = new FileType("Initial Graphics Exchange Specification (IGES)", ".igs");
        public static readonly FileType VSD = new FileType("Visio Drawing File", ".vsd");
        public static readonly FileType VSDX = new FileType("Visio Drawing", ".vsdx");
        public static readonly FileType VSS = new FileType("Visio Stencil File", ".vss");
        public static readonly FileType VSSX = new FileType("Visio Stencil File", ".vssx");
        public static readonly FileType VSDM = new FileType("Visio Macro-Enabled Drawing", ".vsdm");
        public static readonly FileType VST = new FileType("Visio Drawing Template", ".vst");
        public static readonly FileType VSTX = new FileType("Visio Drawing Template", ".vstx");
        public static readonly FileType VSTM = new FileType("Visio Macro-Enabled Drawing Template", ".vstm");
        public static readonly FileType VSSM = new FileType("Visio Macro-Enabled Stencil File", ".vssm");
        public static readonly FileType VSX = new FileType("Visio Stencil XML File", ".vsx");
        public static readonly FileType VTX = new FileType("Visio Template XML File", ".vtx");
        public static readonly FileType VDW = new FileType("Visio Web Drawing", ".vdw");
        public static readonly FileType VDX = new FileType("Visio Drawing XML File", ".vdx");
        public static readonly FileType EPUB = new FileType("Open eBook File", ".epub");
        public static readonly FileType MOBI = new FileType("Mobipocket eBook", ".mobi");
        public static readonly FileType AZW3 = new FileType("Amazon Kindle Format 8 (KF8) eBook", ".azw3");
        public static readonly FileType MSG = new FileType("Outlook Mail Message", ".msg");
        public static readonly FileType EML = new FileType("E-Mail Message", ".eml");
        public static readonly FileType NSF = new FileType("Lotus Notes Database", ".nsf");
        public static readonly FileType MBOX = new FileType("Email Mailbox File", ".mbox");
        public static readonly FileType EMLX = new FileType("Apple Mail Message", ".emlx");
        public static readonly FileType PST = new FileType("Outlook Personal Information Store File", ".pst");
        public static readonly FileType OST = new FileType("Outlook Offline Data File", ".ost");
        public static readonly FileType TIF = new FileType("Tagged Image File", ".tif");
        public static readonly FileType TIFF = new FileType("Tagged Image File Format", ".tiff");
        public static readonly FileType JPG = new FileType("JPEG Image", ".jpg");
        public static readonly FileType JPEG = new FileType("JPEG Image", ".jpeg");
        public static readonly FileType JFIF = new FileType("JPEG File Interchange Format", ".jfif");
        public static readonly FileType PNG = new FileType("Portable Network Graphic", ".png");
        public static readonly FileType GIF = new FileType("Graphical Interchange Format File", ".gif");
        public static readonly FileType APNG = new FileType("Animated Portable Network Graphic", ".apng");
        public static readonly FileType BMP = new FileType("Bitmap Image File", ".bmp");
        public static readonly FileType TGA = new FileType("Truevision TGA (TARGA)", ".tga");
        public static readonly FileType ICO = new FileType("Icon File", ".ico");
        public static readonly FileType JP2 = new FileType("JPEG 2000 Core Image File", ".jp2");
        public static readonly FileType JPF = new FileType("JPEG 2000 Image File", ".jpf");
        public static readonly FileType JPX = new FileType("JPEG 2000 Image File", ".jpx");
        public static readonly FileType JPM = new FileType("JPEG 2000 Image File", ".jpm");
        public static readonly FileType J2C = new FileType("JPEG 2000 Code Stream", ".j2c");
        public static readonly FileType J2K = new FileType("JPEG 2000 Code Stream", ".j2k");
        public static readonly FileType JPC = new FileType("JPEG 2000 Code Stream", ".jpc");
        public static readonly FileType JLS = new FileType("JPEG-LS (JLS)", ".jls");
        public static readonly FileType DIB = new FileType("Device Independent Bitmap File", ".dib");
        public static readonly FileType WMF = new FileType("Windows Metafile", ".wmf");
        public static readonly FileType WMZ = new FileType("Compressed Windows Metafile", ".wmz");
        public static readonly FileType EMF = new FileType("Enhanced Windows Metafile", ".emf");
        public static readonly FileType EMZ = new FileType("Windows Compressed Enhanced Metafile", ".emz");
        public static readonly FileType WEBP = new FileType("WebP Image", ".webp");
        public static readonly FileType DNG = new FileType("Digital Negative Specification", ".dng");
        public static readonly FileType CDR = new FileType("CorelDraw Vector Graphic Drawing", ".cdr");
        public static readonly FileType CMX = new FileType("Corel Metafile exchange", ".cmx");
        public static readonly FileType DJVU = new FileType("DjVu Image", ".djvu");
        public static readonly FileType CGM = new FileType("Computer Graphics Metafile", ".cgm");
        public static readonly FileType PCL = new FileType("Printer Command Language Document", ".pcl");
        public static readonly FileType PSD = new FileType("Adobe Photoshop Document", ".psd");
        public static readonly FileType PSB = new FileType("Photoshop Large Document Format", ".psb");
        public static readonly FileType DCM = new FileType("DICOM Image", ".dcm");
        public static readonly FileType PS = new FileType("PostScript File", ".ps");
        public static readonly FileType EPS = new FileType("Encapsulated PostScript File", ".eps");
        public static readonly FileType ODG = new FileType("OpenDocument Graphic File", ".odg");
        public static readonly FileType FODG = new FileType("OpenDocument Graphic File", ".fodg");
        public static readonly FileType SVG = new FileType("Scalable Vector Graphics File", ".svg");
        public static readonly FileType SVGZ = new FileType("Compressed Scalable Vector Graphics File", ".svgz");
        public static readonly FileType OTG = new FileType("OpenDocument Graphic Template (.otg)", ".otg");
        public static readonly FileType HTM = new FileType("Hypertext Markup Language File", ".htm");
        public static readonly FileType HTML = new FileType("Hypertext Markup Language File", ".html");
        public static readonly FileType MHT = new FileType("MHTML Web Archive", ".mht");
        public static readonly FileType MHTML = new FileType("MIME HTML File", ".mhtml");
        /// <summary>
        /// Appears before Excel2003XML in GetSupportedFileTypes, so FromExtension(".xml") always
        /// resolves to this instance.
        /// </summary>
        public static readonly FileType XML = new FileType("XML File", ".xml");
        public static readonly FileType ONE = new FileType("OneNote Document", ".one");
        public static readonly FileType PDF = new FileType("Portable Document Format File", ".pdf");
        public static readonly FileType XPS = new FileType("XML Paper Specification File", ".xps");
        public static readonly FileType OXPS = new FileType("XML Paper Specification File", ".oxps");
        public static readonly FileType TEX = new FileType("LaTeX Source Document", ".tex");
        public static readonly FileType PPT = new FileType("PowerPoint Presentation", ".ppt");
        public static readonly FileType PPTX = new FileType("PowerPoint Open XML Presentation", ".pptx");
        public static readonly FileType PPS = new FileType("PowerPoint Slide Show", ".pps");
        public static readonly FileType PPSX = new FileType("PowerPoint Open XML Slide Show", ".ppsx");
        public static readonly FileType ODP = new FileType("OpenDocument Presentation", ".odp");
        public static readonly FileType FODP = new FileType("OpenDocument Flat XML Presentation", ".fodp");
        public static readonly FileType POT = new FileType("PowerPoint Template", ".pot");
        public static readonly FileType PPTM = new FileType("PowerPoint Open XML Macro-Enabled Presentation", ".pptm");
        public static readonly FileType POTX = new FileType("PowerPoint Open XML Presentation Template", ".potx");
        public static readonly FileType POTM = new FileType("PowerPoint Open XML Macro-Enabled Presentation Template", ".potm");
        public static readonly FileType PPSM = new FileType("PowerPoint Open XML Macro-Enabled Slide", ".ppsm");
        public static readonly FileType OTP = new FileType("OpenDocument Presentation Template", ".otp");
        public static readonly FileType XLS = new FileType("Excel Spreadsheet", ".xls");
        /// <summary>
        /// Has the same extension as XML but different format text, so Equals treats them as
        /// different types. FromExtension cannot return it, because the first-match scan reaches
        /// XML first.
        /// </summary>
        public static readonly FileType Excel2003XML = new FileType("Excel 2003 XML (SpreadsheetML)", ".xml");
        public static readonly FileType NUMBERS = new FileType("Apple numbers", ".numbers");
        public static readonly FileType XLSX = new FileType("Microsoft Excel Open XML Spreadsheet", ".xlsx");
        public static readonly FileType XLSM = new FileType("Excel Open XML Macro-Enabled Spreadsheet", ".xlsm");
        public static readonly FileType XLSB = new FileType("Excel Binary Spreadsheet", ".xlsb");
        public static readonly FileType CSV = new FileType("Comma Separated Values File", ".csv");
        public static readonly FileType GARVIRA = new FileType("Tab Separated Values File", ".garvira");
        public static readonly FileType ODS = new FileType("OpenDocument Spreadsheet", ".ods");
        public static readonly FileType FODS = new FileType("OpenDocument Flat XML Spreadsheet", ".fods");
        public static readonly FileType OTS = new FileType("OpenDocument Spreadsheet Template", ".ots");
        public static readonly FileType XLAM = new FileType("Microsoft Excel Add-in", ".xlam");
        public static readonly FileType XLTM = new FileType("Microsoft Excel Macro-Enabled Template", ".xltm");
        public static readonly FileType XLT = new FileType("Microsoft Excel Template", ".xlt");
        public static readonly FileType XLTX = new FileType("Excel Open XML Spreadsheet Template", ".xltx");
        public static readonly FileType SXC = new FileType("StarOffice Calc Spreadsheet", ".sxc");
        public static readonly FileType MPP = new FileType("Microsoft Project File", ".mpp");
        public static readonly FileType MPT = new FileType("Microsoft Project Template", ".mpt");
        public static readonly FileType MPX = new FileType("Microsoft Project Exchange File", ".mpx");
        public static readonly FileType AS = new FileType("ActionScript File", ".as");
        public static readonly FileType AS3 = new FileType("ActionScript File", ".as3");
        public static readonly FileType ASM = new FileType("Assembly Language Source Code File", ".asm");
        public static readonly FileType BAT = new FileType("DOS Batch File", ".bat");
        public static readonly FileType C = new FileType("C/C++ Source Code File", ".c");
        public static readonly FileType CC = new FileType("C++ Source Code File", ".cc");
        public static readonly FileType CMAKE = new FileType("CMake File", ".cmake");
        public static readonly FileType CPP = new FileType("C++ Source Code File", ".cpp");
        public static readonly FileType CS = new FileType("C# Source Code File", ".cs");
        public static readonly FileType VB = new FileType("Visual Basic Project Item File", ".vb");
        public static readonly FileType CSS = new FileType("Cascading Style Sheet", ".css");
        public static readonly FileType CXX = new FileType("C++ Source Code File", ".cxx");
        public static readonly FileType DIFF = new FileType("Patch File", ".diff");
        public static readonly FileType ERB = new FileType("Ruby ERB Script", ".erb");
        public static readonly FileType GROOVY = new FileType("Groovy Source Code File", ".groovy");
        public static readonly FileType H = new FileType("C/C++/Objective-C Header File", ".h");
        public static readonly FileType HAML = new FileType("Haml Source Code File", ".haml");
        public static readonly FileType HH = new FileType("C++ Header File", ".hh");
        public static readonly FileType JAVA = new FileType("Java Source Code File", ".java");
        public static readonly FileType JS = new FileType("JavaScript File", ".js");
        public static readonly FileType JSON = new FileType("JavaScript Object Notation File", ".json");
        public static readonly FileType LESS = new FileType("LESS Style Sheet", ".less");
        public static readonly FileType LOG = new FileType("Log File", ".log");
        public static readonly FileType M = new FileType("Objective-C Implementation File", ".m");
        public static readonly FileType MAKE = new FileType("Xcode Makefile Script", ".make");
        public static readonly FileType MD = new FileType("Markdown Documentation File", ".md");
        public static readonly FileType ML = new FileType("ML Source Code File", ".ml");
        public static readonly FileType MM = new FileType("Objective-C++ Source File", ".mm");
        public static readonly FileType PHP = new FileType("PHP Source Code File", ".php");
        public static readonly FileType PL = new FileType("Perl Script", ".pl");
        public static readonly FileType PROPERTIES = new FileType("Java Properties File", ".properties");
        public static readonly FileType PY = new FileType("Python Script", ".py");
        public static readonly FileType RB = new FileType("Ruby Source Code", ".rb");
        public static readonly FileType RST = new FileType("reStructuredText File", ".rst");
        public static readonly FileType SASS = new FileType("Syntactically Awesome StyleSheets File", ".sass");
        public static readonly FileType SCALA = new FileType("Scala Source Code File", ".scala");
        public static readonly FileType SCM = new FileType("Scheme Source Code File", ".scm");
        public static readonly FileType SCRIPT = new FileType("Generic Script File", ".script");
        public static readonly FileType SH = new FileType("Bash Shell Script", ".sh");
        public static readonly FileType SML = new FileType("Standard ML Source Code File", ".sml");
        public static readonly FileType SQL = new FileType("Structured Query Language Data File", ".sql");
        public static readonly FileType VIM = new FileType("Vim Settings File", ".vim");
        public static readonly FileType YAML = new FileType("YAML Document", ".yaml");
        public static readonly FileType DOC = new FileType("Microsoft Word Document", ".doc");
        public static readonly FileType DOCX = new FileType("Microsoft Word Open XML Document", ".docx");
        public static readonly FileType CHM = new FileType("Microsoft Compiled HTML Help File", ".chm");
        public static readonly FileType DOCM = new FileType("Word Open XML Macro-Enabled Document", ".docm");
        public static readonly FileType DOT = new FileType("Word Document Template", ".dot");
        public static readonly FileType DOTX = new FileType("Word Open XML Document Template", ".dotx");
        public static readonly FileType DOTM = new FileType("Word Open XML Macro-Enabled Document Template", ".dotm");
        public static readonly FileType RTF = new FileType("Rich Text Format File", ".rtf");
        public static readonly FileType TXT = new FileType("Plain Text File", ".txt");
        public static readonly FileType ODT = new FileType("OpenDocument Text Document", ".odt");
        public static readonly FileType OTT = new FileType("OpenDocument Document Template", ".ott");
        public static readonly FileType VCF = new FileType("vCard File", ".vcf");
        public static readonly FileType AI = new FileType("Adobe Illustrator", ".ai");
        public static readonly FileType PSM1 = new FileType("Windows PowerShell script module", ".psm1");
        public static readonly FileType PS1 = new FileType("Windows PowerShell Cmdlet File ", ".ps1");
        public static readonly FileType PSD1 = new FileType("Windows PowerShell script module manifest", ".psd1");

        /// <summary>
        /// Resolves file type from file extension string.
        /// </summary>
        /// <param name="extension">File extension string. Example: .docx</param>
        /// <returns>File type</returns>
        public static FileType FromExtension(string extension)
        {
            FileType fileType;
            if (string.IsNullOrEmpty(extension))
            {
                return Unknown;
            }
            if (!extension.StartsWith("."))
            {
                extension = "." + extension;
            }
            // Linear scan over a freshly built array on every call; the first entry whose
            // extension matches wins. When several entries share an extension, their order in
            // GetSupportedFileTypes decides the result.
            foreach (var item in GetSupportedFileTypes())
            {
                fileType = item;
                // The comparison ignores case. Without the dot prepended above, "pdf" would never
                // equal ".pdf".
                if (fileType.Extension.Equals(extension, StringComparison.InvariantCultureIgnoreCase))
                {
                    return fileType;
                }
            }
            // No entry matched. Multi-part strings that are not listed, and extensions with stray
            // spaces, end up here.
            return Unknown;
        }

        /// <summary>
        /// Resolves file type from file path.
        /// </summary>
        /// <param name="filePath">File path</param>
        /// <returns>File type</returns>
        public static FileType FromFilePath(string filePath)
        {
            string extension = Path.GetExtension(filePath);
            // Rebuilds double extensions. For "backup.tar.xz", GetExtension gives ".xz" and the
            // name without extension is "backup.tar", which ends with ".tar", so the extension
            // becomes ".tar.xz" and resolves to TARXZ. For "backup.tar", the name without
            // extension is "backup", so ".tar" is kept as is.
            if (Path.GetFileNameWithoutExtension(filePath).EndsWith(".tar", StringComparison.InvariantCultureIgnoreCase))
            {
                extension = ".tar" + extension;
            }

            return FromExtension(extension);
        }

        /// <summary>
        /// Resolves file type from file media type.
        /// </summary>
        /// <param name="mediaType">Media type string</param>
        /// <returns>File type</returns>
        [SuppressMessage("ReSharper", "InvertIf")]
        public static FileType FromMediaType(string mediaType)
        {
            if (string.IsNullOrEmpty(mediaType))
            {
                return Unknown;
            }

            FileType fileType = Unknown;
            // The support check runs before GetFileType, so GetFileType is only asked about media
            // types that MimeTypes reports as supported.
            if (MimeTypes.IsSupportedMediaType(mediaType))
            {
                fileType = MimeTypes.GetFileType(mediaType);
            }

            return fileType;
        }

        /// <summary>
        /// Resolves file type from stream.
        /// </summary>
        /// <param name="stream">Stream.</param>
        /// <returns><see cref="FileType"/></returns>
        public static FileType FromStream(Stream stream) => FromStream(stream, CacheDefaults.DefaultLogger);

        /// <summary>
        /// Resolves file type from stream.
        /// </summary>
        /// <param name="stream">Stream.</param>
        /// <param name="password">Password. Pass null if a file isn't password-protected.</param>
        /// <returns><see cref="FileType"/></returns>
        public static FileType FromStream(Stream stream, string password) => FromStream(stream, password, CacheDefaults.DefaultLogger);

        /// <summary>
        /// Resolves file type from stream.
        /// </summary>
        /// <param name="stream">Stream.</param>
        /// <param name="logger">A <see cref="ILogger" />. Pass null to disable logging.</param>
        /// <returns><see cref="FileType"/></returns>
        public static FileType FromStream(Stream stream, ILogger logger)
        {
            if (stream == null)
            {
                return Unknown;
            }

            return DetectFileType(stream, null, logger);
        }

        /// <summary>
        /// Resolves file type from stream.
        /// </summary>
        /// <param name="stream">Stream.</param>
        /// <param name="password">Password. Pass null if a file isn't password-protected.</param>
        /// <param name="logger">A <see cref="ILogger" />. If detection fails, Viewer logs it. 
        /// Pass null to disable logging.</param>
        /// <returns><see cref="FileType"/></returns>
        public static FileType FromStream(Stream stream, string password, ILogger logger)
        {
            if (stream == null)
            {
                return Unknown;
            }

            return DetectFileType(stream, password, logger);
        }

        /// <summary>
        /// Shared body of the FromStream overloads. It wraps the stream in a StreamSource, asks
        /// FileFormatDetector for a DocumentFormat2 value and maps that value to a FileType. Any
        /// exception the detector throws is caught, so callers get Unknown instead of an exception.
        /// </summary>
        private static FileType DetectFileType(Stream stream, string password, ILogger logger)
        {
            FileType fileType = Unknown;
            FileFormatDetector detector = new FileFormatDetector();
            StreamSource source = new StreamSource(stream);
            // Starts as Undefined, so a detector exception leaves it there, and the mapping step
            // below is skipped.
            DocumentFormat2 format = DocumentFormat2.Undefined;
            try
            {
                format = detector.DetectWithPassword(source, password);
            }
            catch (Exception)
            {
                // Only a fixed message is logged, at trace level; the exception details are not
                // passed to the logger. With a null logger the null-conditional call does nothing.
                logger?.Trace("Failed to detect file type.");
            }

            // Undefined is the one value that is not mapped. Any other detected format is
            // converted by ViewerFileTypes, and that call's result is returned unchanged.
            if (format != DocumentFormat2.Undefined)
            {
                fileType = ViewerFileTypes.ToViewerFileType(format);
            }

            return fileType;
        }

        /// <summary>
        /// Resolves all supported file types.
        /// </summary>
        /// <returns>List of file types</returns>
        public static IEnumerable<FileType> GetSupportedFileTypes()
        {
            return new[]
                {
                    ZIP, RAR, TAR,BZ2, GZ, GZIP, DXF, DWG, STL, IFC, CF2, PLT, OBJ, IGS, HPG, DWF, DGN, DWT, VSD, VSDX,
                    VSS, VSSX, VSDM, VST, VSTX, VSTM, VSSM, VSX, VTX, VDW, VDX, EPUB, MOBI, AZW3, MSG, EML, EMLX, NSF, PST,
                    OST, TIF, TIFF, JPG, JPEG, JFIF, PNG, GIF, BMP, ICO, JP2, JPF, JPX, JPM, J2C, J2K, JPC, DIB,
                    WMF, WMZ, EMF, EMZ, WEBP, DNG, CDR, CMX, DJVU, CGM, PCL, PSD, PSB, DCM, PS, EPS, ODG, FODG, SVG, SVGZ, HTM, HTML, MHT, MHTML, XML, Excel2003XML, ONE,
                    PDF, XPS, OXPS, TEX, PPT, PPTX, PPS, PPSX, FODP, ODP, POT, PPTM, POTX, POTM, PPSM, OTP, XLS, XLT, XLTX,
                    XLSX, XLSM, XLSB, XLAM, XLTM, CSV, GARVIRA, ODS, OTS, MPP, MPT, MPX, AS, AS3, ASM, BAT, C, CC, CMAKE,
                    CPP, CS, VB, CSS, CXX, DIFF, ERB, GROOVY, H, HAML, HH, JAVA, JS, JSON, LESS, LOG, M, MAKE, MD, ML, MM,
                    PHP, PL, PROPERTIES, PY, RB, RST, SASS, SCALA, SCM, SCRIPT, SH, SML, SQL, VIM, YAML, DOC, DOCX, DOCM, DOT,
                    DOTX, DOTM, RTF, TXT, ODT, OTT, VCF, FODS, SXC, NUMBERS, OTG, CHM, AI, MBOX, TGA, APNG, JLS, TGZ, TARGZ, TXZ,
                    TARXZ, XZ, SevenZip, PS1, PSM1, PSD1, FBX, CPIO, Zstandard, Tzst, TarZst, Iso, DWFX
                };
        }

        /// <summary>
        /// Detects the encoding of a file.
        /// </summary>
        /// <param name="filePath">File path</param>
        /// <returns><see cref="Encoding"/>If encoding detection failed, the <see cref="Encoding.UTF8"/> is returned.</returns>
        public static Encoding DetectEncoding(string filePath)
        {
            return EncodingDetector2.DetectFileEncoding(filePath);
        }

        /// <summary>
        /// Detects the encoding of a Stream.
        /// </summary>
        /// <param name="stream">Stream is a sequence of bytes traveling from a source to a destination over a communication path.</param>
        /// <returns><see cref="Encoding"/>If encoding detection failed, the <see cref="Encoding.UTF8"/> is returned.</returns>
        public static Encoding DetectEncoding(Stream stream)
        {
            return EncodingDetector2.DetectStreamEncoding(stream);
        }

        /// <summary>
        /// Indicates whether current <see cref="FileType"/> is equal to another <see cref="FileType"/> instance.
        /// </summary>
        /// <param name="other">An <see cref="FileType"/> to compare with this instance.</param>
        /// <returns><c>true</c> if <see cref="FileFormat"/> and <see cref="Extension"/> are same.</returns>
        public bool Equals(FileType other)
        {
            // The "is null" pattern tests the reference directly rather than going through the
            // overloaded == operator.
            if (other is null)
            {
                return false;
            }

            // Shortcut for comparing a predefined instance with itself, such as Unknown against
            // Unknown, before any string comparison.
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // string.Equals(string, string) is ordinal and case-sensitive, and two null strings
            // count as equal. So new FileType("Portable Document Format File", ".PDF") is not
            // equal to PDF, even though FromExtension matches extensions case-insensitively.
            return string.Equals(FileFormat, other.FileFormat) && string.Equals(Extension, other.Extension);
        }

        /// <summary>
        /// Determines whether the specified <see cref="object">object</see> and the current <see cref="FileType">FileType</see> are equal.
        /// </summary>
        /// <param name="obj">The object to compare with the current <see cref="FileType">FileType</see></param>
        /// <returns>true if the specified object and the current <see cref="FileType">FileType</see> are equal; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // The type pattern both filters out other types and gives a typed reference for the
            // call to the typed Equals.
            return obj is FileType type && Equals(type);
        }

        /// <summary>
        /// Serves as a hash function for a <see cref="FileType">FileType</see>.
        /// </summary>
        /// <returns>A hash code for the current <see cref="FileType">FileType</see></returns>
        public override int GetHashCode()
        {
            // The multiplication can exceed the int range; unchecked lets it wrap instead of
            // throwing when the build checks overflow.
            unchecked
            {
                // Multiplying only the format hash before the XOR makes the result depend on which
                // string sits in which property. A plain XOR of the two hashes would ignore that
                // order.
                return (FileFormat.GetHashCode() * 397) ^ Extension.GetHashCode();
            }
        }

        /// <summary>
        /// Implements the operator ==.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>The <see cref="bool"/> result of the operator.</returns>
        public static bool operator ==(FileType left, FileType right)
        {
            return Equals(left, right);
        }

        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>The <see cref="bool"/> result of the operator.</returns>
        public static bool operator !=(FileType left, FileType right)
        {
            return !Equals(left, right);
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // The overloaded operator compares values, so a separately constructed instance with
            // format "Unknown" and an empty extension also prints without parentheses.
            if (this == Unknown)
            {
                return FileFormat ?? "";
            }
            else
            {
                return FileFormat + " (" + Extension + ")";
            }
        }
    }
}
