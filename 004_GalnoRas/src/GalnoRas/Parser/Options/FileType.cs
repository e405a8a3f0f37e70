using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Specifies file type.
    /// </summary>
    /// <remarks>
    /// You can use <see cref="Extension"/> to determine file format and to pass it to 
    /// <see cref="Parser(string)"/> constructor.
    /// </remarks>
    [Serializable]
    [ComVisible(false)]
    public sealed class FileType : IEquatable<FileType>
    {
        /// <summary>
        /// The constructor is private, so the only instances are the static fields declared in this
        /// class. Callers pick one of them or get one back from FromExtension. Each field passes a
        /// display description, an extension with its leading dot, and a FileFormat category.
        /// </summary>
        private FileType(string description, string extension, FileFormat format)
        {
            // The string property FileFormat receives the description, not the category; the
            // category goes to Format. Equals, GetHashCode and ToString all read this description,
            // so changing a description's text changes equality and the ToString output.
            this.FileFormat = description;
            // Extensions are stored in lower case with a leading dot, for example ".docx".
            // FromExtension compares against this value ignoring case.
            this.Extension = extension;
            this.Format = format;
        }

        /// <summary>
        /// Unknown file type. Returned by <see cref="FromExtension"/> method when file type is not recognized.
        /// </summary>
        public static readonly FileType Unknown = new FileType("Unknown", string.Empty, GalnoRas.Parser.Options.FileFormat.Unknown);

        /// <summary>
        /// Word document format (Microsoft Word 97-2003).
        /// </summary>
        public static readonly FileType DOC = new FileType("Microsoft Word Document", ".doc", GalnoRas.Parser.Options.FileFormat.WordProcessing);

        /// <summary>
        /// Word document template.
        /// </summary>
        public static readonly FileType DOT = new FileType("Word Document Template", ".dot", GalnoRas.Parser.Options.FileFormat.WordProcessing);

        /// <summary>
        /// Word Open XML document format.
        /// </summary>
        public static readonly FileType DOCX = new FileType("Microsoft Word Open XML Document", ".docx", GalnoRas.Parser.Options.FileFormat.WordProcessing);

        /// <summary>
        /// Macro-enabled Word Open XML document format.
        /// </summary>
        public static readonly FileType DOCM = new FileType("Word Open XML Macro-Enabled Document", ".docm", GalnoRas.Parser.Options.FileFormat.WordProcessing);

        /// <summary>
        /// Word Open XML document template.
        /// </summary>
        public static readonly FileType DOTX = new FileType("Word Open XML Document Template", ".dotx", GalnoRas.Parser.Options.FileFormat.WordProcessing);

        /// <summary>
        /// Macro-enabled Word Open XML document template.
        /// </summary>
        public static readonly FileType DOTM = new FileType("Word Open XML Macro-Enabled Document Template", ".dotm", GalnoRas.Parser.Options.FileFormat.WordProcessing);

        /// <summary>
        /// Plain text file.
        /// </summary>
        public static readonly FileType TXT = new FileType("Plain Text File", ".txt", GalnoRas.Parser.Options.FileFormat.WordProcessing);

        /// <summary>
        /// Plain text file.
        /// </summary>
        public static readonly FileType TEXT = new FileType("Plain Text File", ".text", GalnoRas.Parser.Options.FileFormat.WordProcessing);

        /// <summary>
        /// OpenDocument (Writer) document format.
        /// </summary>
        public static readonly FileType ODT = new FileType("OpenDocument Text Document", ".odt", GalnoRas.Parser.Options.FileFormat.WordProcessing);

        /// <summary>
        /// OpenDocument (Writer) document template format.
        /// </summary>
        public static readonly FileType OTT = new FileType("OpenDocument Document Template", ".ott", GalnoRas.Parser.Options.FileFormat.WordProcessing);

        /// <summary>
        /// Rich text format document format.
        /// </summary>
        public static readonly FileType RTF = new FileType("Rich Text Format File", ".rtf", GalnoRas.Parser.Options.FileFormat.WordProcessing);

        /// <summary>
        /// Portable document format (Adobe PDF 1.7).
        /// </summary>
        public static readonly FileType PDF = new FileType("Portable Document Format File", ".pdf", GalnoRas.Parser.Options.FileFormat.Pdf);

        /// <summary>
        /// Hypertext markup document format.
        /// </summary>
        public static readonly FileType HTM = new FileType("Hypertext Markup Language File", ".htm", GalnoRas.Parser.Options.FileFormat.Markup);

        /// <summary>
        /// Hypertext markup document format.
        /// </summary>
        public static readonly FileType HTML = new FileType("Hypertext Markup Language File", ".html", GalnoRas.Parser.Options.FileFormat.Markup);

        /// <summary>
        /// Extensible Hypertext markup document format.
        /// </summary>
        public static readonly FileType XHTML = new FileType("Hypertext Markup Language File", ".xhtml", GalnoRas.Parser.Options.FileFormat.Markup);

        /// <summary>
        /// MIME encapsulated archive format.
        /// </summary>
        public static readonly FileType MHT = new FileType("MHTML Web Archive", ".mht", GalnoRas.Parser.Options.FileFormat.Markup);

        /// <summary>
        /// MIME encapsulated archive format.
        /// </summary>
        public static readonly FileType MHTML = new FileType("MIME HTML File", ".mhtml", GalnoRas.Parser.Options.FileFormat.Markup);

        /// <summary>
        /// Extensible markup language data file.
        /// </summary>
        public static readonly FileType XML = new FileType("XML File", ".xml", GalnoRas.Parser.Options.FileFormat.Markup);

        /// <summary>
        /// Markdown documents format.
        /// </summary>
        public static readonly FileType MD = new FileType("Markdown Files", ".md", GalnoRas.Parser.Options.FileFormat.Markup);

        /// <summary>
        /// FictionBook XML document format.
        /// </summary>
        public static readonly FileType FB2 = new FileType("FictionBook", ".fb2", GalnoRas.Parser.Options.FileFormat.Ebook);

        /// <summary>
        /// Compiled HTML Help.
        /// </summary>
        public static readonly FileType CHM = new FileType("Compiled HTML Help File", ".chm", GalnoRas.Parser.Options.FileFormat.Ebook);

        /// <summary>
        /// Open eBook file.
        /// </summary>
        public static readonly FileType EPUB = new FileType("Open eBook File", ".epub", GalnoRas.Parser.Options.FileFormat.Ebook);

        /// <summary>
        /// AZW3 file.
        /// </summary>
        public static readonly FileType AZW3 = new FileType("AZW3", ".azw3", GalnoRas.Parser.Options.FileFormat.Ebook);

        /// <summary>
        /// MOBI file.
        /// </summary>
        public static readonly FileType MOBI = new FileType("FictionBook", ".mobi", GalnoRas.Parser.Options.FileFormat.Ebook);

        /// <summary>
        /// Excel spreadsheet format (Excel 97-2003).
        /// </summary>
        public static readonly FileType XLS = new FileType("Excel Spreadsheet", ".xls", GalnoRas.Parser.Options.FileFormat.Spreadsheet);

        /// <summary>
        /// Excel Open XML spreadsheet.
        /// </summary>
        public static readonly FileType XLSX = new FileType("Microsoft Excel Open XML Spreadsheet", ".xlsx", GalnoRas.Parser.Options.FileFormat.Spreadsheet);

        /// <summary>
        /// Excel Open XML macro-enabled spreadsheet.
        /// </summary>
        public static readonly FileType XLSM = new FileType("Excel Open XML Macro-Enabled Spreadsheet", ".xlsm", GalnoRas.Parser.Options.FileFormat.Spreadsheet);

        /// <summary>
        /// Excel Binary Format spreadsheet.
        /// </summary>
        public static readonly FileType XLSB = new FileType("Excel Binary Spreadsheet", ".xlsb", GalnoRas.Parser.Options.FileFormat.Spreadsheet);

        /// <summary>
        /// Excel spreadsheet template (Excel 97-2003).
        /// </summary>
        public static readonly FileType XLT = new FileType("Microsoft Excel Template", ".xlt", GalnoRas.Parser.Options.FileFormat.Spreadsheet);

        /// <summary>
        /// Excel Open XML spreadsheet template.
        /// </summary>
        public static readonly FileType XLTX = new FileType("Excel Open XML Spreadsheet Template", ".xltx", GalnoRas.Parser.Options.FileFormat.Spreadsheet);

        /// <summary>
        /// Excel Open XML macro-enabled spreadsheet template.
        /// </summary>
        public static readonly FileType XLTM = new FileType("Excel Open XML Macro-Enabled Spreadsheet Template", ".xltm", GalnoRas.Parser.Options.FileFormat.Spreadsheet);

        /// <summary>
        /// Excel add-in file.
        /// </summary>
        public static readonly FileType XLA = new FileType("Excel Add-In File", ".xla", GalnoRas.Parser.Options.FileFormat.Spreadsheet);

        /// <summary>
        /// Excel Open XML macro-enabled add-in file.
        /// </summary>
        public static readonly FileType XLAM = new FileType("Excel Open XML Macro-Enabled Add-In", ".xlam", GalnoRas.Parser.Options.FileFormat.Spreadsheet);

        /// <summary>
        /// Comma separated values text file.
        /// </summary>
        public static readonly FileType CSV = new FileType("Comma Separated Values File", ".csv", GalnoRas.Parser.Options.FileFormat.Spreadsheet);

        /// <summary>
        /// Tab separated values text file.
        /// </summary>
        public static readonly FileType GARVIRA = new FileType("Tab Separated Values File", ".garvira", GalnoRas.Parser.Options.FileFormat.Spreadsheet);

        /// <summary>
        /// OpenDocument (Calc) spreadsheet format.
        /// </summary>
        public static readonly FileType ODS = new FileType("OpenDocument Spreadsheet", ".ods", GalnoRas.Parser.Options.FileFormat.Spreadsheet);

        /// <summary>
        /// OpenDocument (Calc) spreadsheet template format.
        /// </summary>
        public static readonly FileType OTS = new FileType("OpenDocument Spreadsheet Template", ".ots", GalnoRas.Parser.Options.FileFormat.Spreadsheet);

        /// <summary>
        /// Apple iWork Numbers document.
        /// </summary>
        public static readonly FileType NUMBERS = new FileType("Apple iWork Numbers", ".numbers", GalnoRas.Parser.Options.FileFormat.Spreadsheet);

        /// <summary>
        /// PowerPoint presentation format (PowerPoint 97-2003).
        /// </summary>
        public static readonly FileType PPT = new FileType("PowerPoint Presentation", ".ppt", GalnoRas.Parser.Options.FileFormat.Presentation);

        /// <summary>
        /// PowerPoint Open XML presentation format.
        /// </summary>
        public static readonly FileType PPTX = new FileType("PowerPoint Open XML Presentation", ".pptx", GalnoRas.Parser.Options.FileFormat.Presentation);

        /// <summary>
        /// PowerPoint presentation auto-play format.
        /// </summary>
        public static readonly FileType PPS = new FileType("PowerPoint Slide Show", ".pps", GalnoRas.Parser.Options.FileFormat.Presentation);

        /// <summary>
        /// PowerPoint Open XML presentation auto-play format.
        /// </summary>
        public static readonly FileType PPSX = new FileType("PowerPoint Open XML Slide Show", ".ppsx", GalnoRas.Parser.Options.FileFormat.Presentation);

        /// <summary>
        /// OpenDocument (Impress) presentation format.
        /// </summary>
        public static readonly FileType ODP = new FileType("OpenDocument Presentation", ".odp", GalnoRas.Parser.Options.FileFormat.Presentation);

        /// <summary>
        /// PowerPoint presentation template format (PowerPoint 97-2003).
        /// </summary>
        public static readonly FileType POT = new FileType("PowerPoint Template", ".pot", GalnoRas.Parser.Options.FileFormat.Presentation);

        /// <summary>
        /// PowerPoint Open XML macro-enabled presentation file.
        /// </summary>
        public static readonly FileType PPTM = new FileType("PowerPoint Open XML Macro-Enabled Presentation", ".pptm", GalnoRas.Parser.Options.FileFormat.Presentation);

        /// <summary>
        /// PowerPoint Open XML presentation file.
        /// </summary>
        public static readonly FileType POTX = new FileType("PowerPoint Open XML Presentation Template", ".potx", GalnoRas.Parser.Options.FileFormat.Presentation);

        /// <summary>
        /// PowerPoint Open XML macro-enabled presentation file.
        /// </summary>
        public static readonly FileType POTM = new FileType("PowerPoint Open XML Macro-Enabled Presentation Template", ".potm", GalnoRas.Parser.Options.FileFormat.Presentation);

        /// <summary>
        /// PowerPoint Open XML macro-enabled slide file.
        /// </summary>
        public static readonly FileType PPSM = new FileType("PowerPoint Open XML Macro-Enabled Slide", ".ppsm", GalnoRas.Parser.Options.FileFormat.Presentation);

        /// <summary>
        /// OpenDocument (Impress) presentation template format.
        /// </summary>
        public static readonly FileType OTP = new FileType("OpenDocument Presentation Template", ".otp", GalnoRas.Parser.Options.FileFormat.Presentation);

        /// <summary>
        /// MS Outlook mail message file format.
        /// </summary>
        public static readonly FileType MSG = new FileType("Outlook Mail Message", ".msg", GalnoRas.Parser.Options.FileFormat.Email);

        /// <summary>
        ///  Internet MIME e-mail message file format.
        /// </summary>
        public static readonly FileType EML = new FileType("E-Mail Message", ".eml", GalnoRas.Parser.Options.FileFormat.Email);

        /// <summary>
        ///  E-mail messages with Apple Mail.
        /// </summary>
        public static readonly FileType EMLX = new FileType("Apple Mail Message", ".emlx", GalnoRas.Parser.Options.FileFormat.Email);

        /// <summary>
        /// MS Outlook data file format.
        /// </summary>
        public static readonly FileType PST = new FileType("Outlook Personal Information Store File", ".pst", GalnoRas.Parser.Options.FileFormat.Email);

        /// <summary>
        /// Old MS Outlook data file format.
        /// </summary>
        public static readonly FileType OST = new FileType("Outlook Offline Data File", ".ost", GalnoRas.Parser.Options.FileFormat.Email);

        /// <summary>
        /// MS OneNote file.
        /// </summary>
        public static readonly FileType ONE = new FileType("OneNote Document", ".one", GalnoRas.Parser.Options.FileFormat.Note);

        /// <summary>
        /// ZIP archive file.
        /// </summary>
        public static readonly FileType ZIP = new FileType("Zipped File", ".zip", GalnoRas.Parser.Options.FileFormat.Archive);

        /// <summary>
        /// 7-Zip archive file.
        /// </summary>
        public static readonly FileType SEVENZ = new FileType("7z Archive File", ".7z", GalnoRas.Parser.Options.FileFormat.Archive);

        /// <summary>
        /// RAR archive file.
        /// </summary>
        public static readonly FileType RAR = new FileType("RAR Archive File", ".rar", GalnoRas.Parser.Options.FileFormat.Archive);

        /// <summary>
        /// Tar archive file.
        /// </summary>
        public static readonly FileType TAR = new FileType("Tar Archive File", ".tar", GalnoRas.Parser.Options.FileFormat.Archive);

        /// <summary>
        /// Gzip archive file.
        /// </summary>
        public static readonly FileType GZ = new FileType("Gzip Archive File", ".gz", GalnoRas.Parser.Options.FileFormat.Archive);

        /// <summary>
        /// Bzip2 archive file.
        /// </summary>
        public static readonly FileType BZ2 = new FileType("Bzip2 Archive File", ".bz2", GalnoRas.Parser.Options.FileFormat.Archive);

        /// <summary>
        /// Tagged image file.
        /// </summary>
        public static readonly FileType TIF = new FileType("Tagged Image File", ".tif", GalnoRas.Parser.Options.FileFormat.Image);

        /// <summary>
        /// Tagged image file format.
        /// </summary>
        public static readonly FileType TIFF = new FileType("Tagged Image File Format", ".tiff", GalnoRas.Parser.Options.FileFormat.Image);

        /// <summary>
        /// JPEG image.
        /// </summary>
        public static readonly FileType JPG = new FileType("JPEG Image", ".jpg", GalnoRas.Parser.Options.FileFormat.Image);

        /// <summary>
        /// JPEG image.
        /// </summary>
        public static readonly FileType JPEG = new FileType("JPEG Image", ".jpeg", GalnoRas.Parser.Options.FileFormat.Image);

        /// <summary>
        /// Portable network graphics image.
        /// </summary>
        public static readonly FileType PNG = new FileType("Portable Network Graphic", ".png", GalnoRas.Parser.Options.FileFormat.Image);

        /// <summary>
        /// GIF image.
        /// </summary>
        public static readonly FileType GIF = new FileType("Graphical Interchange Format File", ".gif", GalnoRas.Parser.Options.FileFormat.Image);

        /// <summary>
        /// Bitmap image file.
        /// </summary>
        public static readonly FileType BMP = new FileType("Bitmap Image File", ".bmp", GalnoRas.Parser.Options.FileFormat.Image);

        /// <summary>
        /// Icon file.
        /// </summary>
        public static readonly FileType ICO = new FileType("Icon File", ".ico", GalnoRas.Parser.Options.FileFormat.Image);

        /// <summary>
        /// JPEG 2000 core image file format.
        /// </summary>
        public static readonly FileType JP2 = new FileType("JPEG 2000 Core Image File", ".jp2", GalnoRas.Parser.Options.FileFormat.Image);

        /// <summary>
        /// JPEG 2000 image file format.
        /// </summary>
        public static readonly FileType JPF = new FileType("JPEG 2000 Image File", ".jpf", GalnoRas.Parser.Options.FileFormat.Image);

        /// <summary>
        /// JPEG 2000 image file format.
        /// </summary>
        public static readonly FileType JPX = new FileType("JPEG 2000 Image File", ".jpx", GalnoRas.Parser.Options.FileFormat.Image);

        /// <summary>
        /// JPEG 2000 file format.
        /// </summary>
        public static readonly FileType JPM = new FileType("JPEG 2000 Image File", ".jpm", GalnoRas.Parser.Options.FileFormat.Image);

        /// <summary>
        /// JPEG 2000 file format.
        /// </summary>
        public static readonly FileType J2C = new FileType("JPEG 2000 Code Stream", ".j2c", GalnoRas.Parser.Options.FileFormat.Image);

        /// <summary>
        /// JPEG 2000 file format.
        /// </summary>
        public static readonly FileType J2K = new FileType("JPEG 2000 Code Stream", ".j2k", GalnoRas.Parser.Options.FileFormat.Image);

        /// <summary>
        /// JPEG 2000 file format.
        /// </summary>
        public static readonly FileType JPC = new FileType("JPEG 2000 Code Stream", ".jpc", GalnoRas.Parser.Options.FileFormat.Image);

        /// <summary>
        /// Device independent bitmap file format.
        /// </summary>
        public static readonly FileType DIB = new FileType("Device Independent Bitmap File", ".dib", GalnoRas.Parser.Options.FileFormat.Image);

        /// <summary>
        /// Windows metafile.
        /// </summary>
        public static readonly FileType WMF = new FileType("Windows Metafile", ".wmf", GalnoRas.Parser.Options.FileFormat.Image);

        /// <summary>
        /// Enhanced windows metafile.
        /// </summary>
        public static readonly FileType EMF = new FileType("Enhanced Windows Metafile", ".emf", GalnoRas.Parser.Options.FileFormat.Image);

        /// <summary>
        /// WebP file format.
        /// </summary>
        public static readonly FileType WEBP = new FileType("WebP Image", ".webp", GalnoRas.Parser.Options.FileFormat.Image);

        /// <summary>
        /// DjVu file format.
        /// </summary>
        public static readonly FileType DJVU = new FileType("DjVu Image", ".djvu", GalnoRas.Parser.Options.FileFormat.Image);

        /// <summary>
        /// Computer graphics metafile file format.
        /// </summary>
        public static readonly FileType CGM = new FileType("Computer Graphics Metafile", ".cgm", GalnoRas.Parser.Options.FileFormat.Image);

        /// <summary>
        /// Printer Command Language file format.
        /// </summary>
        public static readonly FileType PCL = new FileType("Printer Command Language Document", ".pcl", GalnoRas.Parser.Options.FileFormat.Image);

        /// <summary>
        /// Adobe Photoshop document format.
        /// </summary>
        public static readonly FileType PSD = new FileType("Adobe Photoshop Document", ".psd", GalnoRas.Parser.Options.FileFormat.Image);

        /// <summary>
        /// Medical imaging file format.
        /// </summary>
        public static readonly FileType DCM = new FileType("DICOM Image", ".dcm", GalnoRas.Parser.Options.FileFormat.Image);

        /// <summary>
        /// Adobe PostScript file format.
        /// </summary>
        public static readonly FileType PS = new FileType("PostScript File", ".ps", GalnoRas.Parser.Options.FileFormat.Image);

        /// <summary>
        /// Adobe encapsulated PostScript file format.
        /// </summary>
        public static readonly FileType EPS = new FileType("Encapsulated PostScript File", ".eps", GalnoRas.Parser.Options.FileFormat.Image);

        /// <summary>
        /// OpenDocument graphic file format.
        /// </summary>
        public static readonly FileType ODG = new FileType("OpenDocument Graphic File", ".odg", GalnoRas.Parser.Options.FileFormat.Image);

        /// <summary>
        /// Scalable Vector Graphics image, in the Image category.
        /// </summary>
        public static readonly FileType SVG = new FileType("Scalable Vector Graphics File", ".svg", GalnoRas.Parser.Options.FileFormat.Image);

        /// <summary>
        /// Macintosh PICT image, in the Image category.
        /// </summary>
        public static readonly FileType PICT = new FileType("Macintosh PICT", ".pict", GalnoRas.Parser.Options.FileFormat.Image);

        /// <summary>
        /// Gets encoded file format.
        /// </summary>
        public string FileFormat { get; private set; }

        /// <summary>
        /// Gets file extension.
        /// </summary>
        public string Extension { get; private set; }

        /// <summary>
        /// Gets type of document.
        /// </summary>
        public FileFormat Format { get; private set; }

        /// <summary>
        /// Gets the file type by specified <paramref name="extension"/>.
        /// </summary>
        /// <param name="extension">File extension.</param>
        /// <returns>Returns file type.</returns>
        /// <remarks>
        /// File extension must be specified with decimal point. For example, <b>.doc</b> or <b>.DOCX</b>.
        /// </remarks>
        public static FileType FromExtension(string extension)
        {
            // Null and empty input throw ArgumentException rather than returning Unknown. Because
            // of this, Unknown, whose Extension is empty, can never be found by lookup. Whitespace
            // is not trimmed, so " .doc" matches nothing and yields Unknown.
            if (string.IsNullOrEmpty(extension))
                throw new ArgumentException("Not null or empty value expected", "extension");

            // Only types yielded by GetSupportedFileTypes are searched. A static field that is not
            // yielded there resolves to Unknown, even if its extension matches. The scan is linear
            // and restarts the iterator on every call.
            foreach (FileType fileType in GetSupportedFileTypes())
            {
                // The match is culture-invariant and case-insensitive, so ".DOCX" and ".docx" both
                // give DOCX. The leading dot is required: "docx" matches nothing. The first match
                // wins, so the yield order decides the result if two yielded types ever share an
                // extension.
                if (fileType.Extension.Equals(extension, StringComparison.InvariantCultureIgnoreCase))
                    return fileType;
            }

            // Unrecognized extensions return the Unknown instance rather than null, so callers can
            // compare the result with FileType.Unknown.
            return Unknown;
        }

        /// <summary>
        /// Enumerates file types form <see cref="FileType"/> class.
        /// </summary>
        /// <returns>Returns supported file types.</returns>
        public static IEnumerable<FileType> GetSupportedFileTypes()
        {
            // Iterator method: the sequence is produced lazily, and each enumeration starts over
            // from the first entry. This order is the order callers see when listing supported
            // types, and it is also the search order of FromExtension. Unknown is not part of the
            // list.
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
            yield return AZW3;
            yield return MOBI;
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
            yield return RAR;
            yield return TAR;
            yield return BZ2;
            yield return GZ;
            yield return SEVENZ;
            yield return BMP;
            yield return GIF;
            yield return JP2;
            yield return JPG;
            yield return JPEG;
            yield return PNG;
            yield return TIF;
            yield return TIFF;
        }
        /// <summary>
        /// Two file types are equal when both the description and the extension match; the Format
        /// category is not compared. TXT and TEXT share a description but differ in extension, so
        /// they are not equal. Strings are compared ordinally and case-sensitively here, unlike the
        /// case-insensitive lookup in FromExtension.
        /// </summary>
        public bool Equals(FileType other)
        {
            // The cast to object makes this a reference null check. Writing other == null would go
            // through the overloaded == operator, which calls back into equality.
            if ((object)other == null)
                return false;

            // ReferenceEquals is the fast path for the static instances. The value comparison
            // covers equal instances that are not the same reference, such as copies produced by
            // deserializing this Serializable type.
            return (ReferenceEquals(this, other)) ||
                (string.Equals(this.FileFormat, other.FileFormat) && string.Equals(this.Extension, other.Extension));
        }

        /// <summary>
        /// Overrides object.Equals so that collections, and the static object.Equals used by ==,
        /// share the typed comparison above.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // Objects of any other type are never equal to a FileType.
            FileType fileType = obj as FileType;
            if ((Object)fileType != null)
                return Equals(fileType);

            return false;
        }

        /// <summary>
        /// Hashes the same two fields that Equals compares, so equal file types always hash alike,
        /// as Dictionary and HashSet require.
        /// </summary>
        public override int GetHashCode()
        {
            // unchecked lets the multiplication wrap on overflow instead of throwing when the
            // project compiles with overflow checking.
            unchecked
            {
                // The description hash is multiplied by the prime 397 before the XOR, so swapping
                // description and extension is unlikely to give the same hash. A null string
                // contributes 0. String hash codes are not guaranteed stable across runtimes, so
                // this value is not meant to be stored.
                return ((this.FileFormat != null ? this.FileFormat.GetHashCode() : 0) * 397) ^
                    (this.Extension != null ? this.Extension.GetHashCode() : 0);
            }
        }

        /// <summary>
        /// The static Equals called here is object.Equals(object, object). Two nulls compare equal,
        /// a single null compares unequal, and otherwise the virtual Equals above decides.
        /// </summary>
        public static bool operator ==(FileType left, FileType right)
        {
            return Equals(left, right);
        }

        /// <summary>
        /// Defined as the exact negation of ==, keeping the two operators consistent.
        /// </summary>
        public static bool operator !=(FileType left, FileType right)
        {
            return !Equals(left, right);
        }

        /// <summary>
        /// Unknown prints as its bare description. Every other type prints its description followed
        /// by the extension in parentheses with no space, for example "Microsoft Word
        /// Document(.doc)".
        /// </summary>
        public override string ToString()
        {
            // this == Unknown uses value equality, so any instance equal to Unknown, including a
            // deserialized copy, also prints without parentheses.
            return this == Unknown ? this.FileFormat : this.FileFormat + "(" + this.Extension + ")";
        }
    }
}
