using System;
using System.Collections.Generic;
namespace GalnoRas.Parser.Options;
/// <summary>
/// Represents a file type.
/// </summary>
[Serializable]
public sealed partial class FileType : IEquatable<FileType>
{
    /// <summary>Represents unknown file type.</summary>
    public static readonly FileType Unknown = new FileType("Unknown", string.Empty, GalnoRas.Parser.Options.FileFormat.Unknown);

    /// <summary>Represents MS Word DOC file type.</summary>
    public static readonly FileType DOC = new FileType("MS Word", ".doc", GalnoRas.Parser.Options.FileFormat.WordProcessing);

    /// <summary>Represents MS Word DOT file type.</summary>
    public static readonly FileType DOT = new FileType("MS Word", ".dot", GalnoRas.Parser.Options.FileFormat.WordProcessing);

    /// <summary>Represents MS Word DOCX file type.</summary>
    public static readonly FileType DOCX = new FileType("MS Word", ".docx", GalnoRas.Parser.Options.FileFormat.WordProcessing);

    /// <summary>Represents MS Word DOCM file type.</summary>
    public static readonly FileType DOCM = new FileType("MS Word", ".docm", GalnoRas.Parser.Options.FileFormat.WordProcessing);

    /// <summary>Represents MS Word DOTX file type.</summary>
    public static readonly FileType DOTX = new FileType("MS Word", ".dotx", GalnoRas.Parser.Options.FileFormat.WordProcessing);

    /// <summary>Represents MS Word DOTM file type.</summary>
    public static readonly FileType DOTM = new FileType("MS Word", ".dotm", GalnoRas.Parser.Options.FileFormat.WordProcessing);

    /// <summary>Represents TXT file type.</summary>
    public static readonly FileType TXT = new FileType("TXT", ".txt", GalnoRas.Parser.Options.FileFormat.WordProcessing);

    /// <summary>Represents text file type.</summary>
    public static readonly FileType TEXT = new FileType("TXT", ".text", GalnoRas.Parser.Options.FileFormat.WordProcessing);

    /// <summary>Represents ODT file type.</summary>
    public static readonly FileType ODT = new FileType("ODT", ".odt", GalnoRas.Parser.Options.FileFormat.WordProcessing);

    /// <summary>Represents OTT file type.</summary>
    public static readonly FileType OTT = new FileType("OTT", ".ott", GalnoRas.Parser.Options.FileFormat.WordProcessing);

    /// <summary>Represents RTF file type.</summary>
    public static readonly FileType RTF = new FileType("RTF", ".rtf", GalnoRas.Parser.Options.FileFormat.WordProcessing);

    /// <summary>Represents PDF file type.</summary>
    public static readonly FileType PDF = new FileType("PDF", ".pdf", GalnoRas.Parser.Options.FileFormat.Pdf);

    /// <summary>Represents HTM file type.</summary>
    public static readonly FileType HTM = new FileType("HTM", ".htm", GalnoRas.Parser.Options.FileFormat.Markup);

    /// <summary>Represents HTML file type.</summary>
    public static readonly FileType HTML = new FileType("HTM", ".html", GalnoRas.Parser.Options.FileFormat.Markup);

    /// <summary>Represents XHTML file type.</summary>
    public static readonly FileType XHTML = new FileType("HTM", ".xhtml", GalnoRas.Parser.Options.FileFormat.Markup);

    /// <summary>Represents MHT file type.</summary>
    public static readonly FileType MHT = new FileType("MHTML", ".mht", GalnoRas.Parser.Options.FileFormat.Markup);

    /// <summary>Represents MHTML file type.</summary>
    public static readonly FileType MHTML = new FileType("MHTML", ".mhtml", GalnoRas.Parser.Options.FileFormat.Markup);

    /// <summary>Represents XML file type.</summary>
    public static readonly FileType XML = new FileType("XML", ".xml", GalnoRas.Parser.Options.FileFormat.Markup);

    /// <summary>Represents MD file type.</summary>
    public static readonly FileType MD = new FileType("MD", ".md", GalnoRas.Parser.Options.FileFormat.Markup);

    /// <summary>Represents FB2 file type.</summary>
    public static readonly FileType FB2 = new FileType("FictionBook", ".fb2", GalnoRas.Parser.Options.FileFormat.Ebook);

    /// <summary>Represents CHM file type.</summary>
    public static readonly FileType CHM = new FileType("CHM", ".chm", GalnoRas.Parser.Options.FileFormat.Ebook);

    /// <summary>Represents EPUB file type.</summary>
    public static readonly FileType EPUB = new FileType("EPUB", ".epub", GalnoRas.Parser.Options.FileFormat.Ebook);

    /// <summary>Represents AZW3 file type.</summary>
    public static readonly FileType AZW3 = new FileType("AZW3", ".azw3", GalnoRas.Parser.Options.FileFormat.Ebook);

    /// <summary>Represents Mobi file type.</summary>
    public static readonly FileType MOBI = new FileType("FictionBook", ".mobi", GalnoRas.Parser.Options.FileFormat.Ebook);

    /// <summary>Represents XLS file type.</summary>
    public static readonly FileType XLS = new FileType("MS Excel", ".xls", GalnoRas.Parser.Options.FileFormat.Spreadsheet);

    /// <summary>Represents XLSX file type.</summary>
    public static readonly FileType XLSX = new FileType("MS Excel", ".xlsx", GalnoRas.Parser.Options.FileFormat.Spreadsheet);

    /// <summary>Represents XLSM file type.</summary>
    public static readonly FileType XLSM = new FileType("MS Excel", ".xlsm", GalnoRas.Parser.Options.FileFormat.Spreadsheet);

    /// <summary>Represents XLSB file type.</summary>
    public static readonly FileType XLSB = new FileType("MS Excel", ".xlsb", GalnoRas.Parser.Options.FileFormat.Spreadsheet);

    /// <summary>Represents XLT file type.</summary>
    public static readonly FileType XLT = new FileType("MS Excel", ".xlt", GalnoRas.Parser.Options.FileFormat.Spreadsheet);

    /// <summary>Represents XLTX file type.</summary>
    public static readonly FileType XLTX = new FileType("MS Excel", ".xltx", GalnoRas.Parser.Options.FileFormat.Spreadsheet);

    /// <summary>Represents XLTM file type.</summary>
    public static readonly FileType XLTM = new FileType("MS Excel", ".xltm", GalnoRas.Parser.Options.FileFormat.Spreadsheet);

    /// <summary>Represents XLA file type.</summary>
    public static readonly FileType XLA = new FileType("MS Excel", ".xla", GalnoRas.Parser.Options.FileFormat.Spreadsheet);

    /// <summary>Represents XLAM file type.</summary>
    public static readonly FileType XLAM = new FileType("MS Excel", ".xlam", GalnoRas.Parser.Options.FileFormat.Spreadsheet);

    /// <summary>Represents CSV file type.</summary>
    public static readonly FileType CSV = new FileType("CSV", ".csv", GalnoRas.Parser.Options.FileFormat.Spreadsheet);

    /// <summary>Represents GARVIRA file type.</summary>
    public static readonly FileType GARVIRA = new FileType("GARVIRA", ".garvira", GalnoRas.Parser.Options.FileFormat.Spreadsheet);

    /// <summary>Represents ODS file type.</summary>
    public static readonly FileType ODS = new FileType("ODS", ".ods", GalnoRas.Parser.Options.FileFormat.Spreadsheet);

    /// <summary>Represents OTS file type.</summary>
    public static readonly FileType OTS = new FileType("OTS", ".ots", GalnoRas.Parser.Options.FileFormat.Spreadsheet);

    /// <summary>Represents Numbers file type.</summary>
    public static readonly FileType NUMBERS = new FileType("Numbers", ".numbers", GalnoRas.Parser.Options.FileFormat.Spreadsheet);

    /// <summary>Represents MS Powerpoint PPT file type.</summary>
    public static readonly FileType PPT = new FileType("MS PowerPoint", ".ppt", GalnoRas.Parser.Options.FileFormat.Presentation);

    /// <summary>Represents MS Powerpoint PPTX file type.</summary>
    public static readonly FileType PPTX = new FileType("MS PowerPoint", ".pptx", GalnoRas.Parser.Options.FileFormat.Presentation);

    /// <summary>Represents MS Powerpoint PPS file type.</summary>
    public static readonly FileType PPS = new FileType("MS PowerPoint", ".pps", GalnoRas.Parser.Options.FileFormat.Presentation);

    /// <summary>Represents MS Powerpoint PPSX file type.</summary>
    public static readonly FileType PPSX = new FileType("MS PowerPoint", ".ppsx", GalnoRas.Parser.Options.FileFormat.Presentation);

    /// <summary>Represents ODP file type.</summary>
    public static readonly FileType ODP = new FileType("ODP", ".odp", GalnoRas.Parser.Options.FileFormat.Presentation);

    /// <summary>Represents MS Powerpoint POT file type.</summary>
    public static readonly FileType POT = new FileType("MS PowerPoint", ".pot", GalnoRas.Parser.Options.FileFormat.Presentation);

    /// <summary>Represents MS Powerpoint PPTM file type.</summary>
    public static readonly FileType PPTM = new FileType("MS PowerPoint", ".pptm", GalnoRas.Parser.Options.FileFormat.Presentation);

    /// <summary>Represents MS Powerpoint POTX file type.</summary>
    public static readonly FileType POTX = new FileType("MS PowerPoint", ".potx", GalnoRas.Parser.Options.FileFormat.Presentation);

    /// <summary>Represents MS Powerpoint POTM file type.</summary>
    public static readonly FileType POTM = new FileType("MS PowerPoint", ".potm", GalnoRas.Parser.Options.FileFormat.Presentation);

    /// <summary>Represents MS Powerpoint PPSM file type.</summary>
    public static readonly FileType PPSM = new FileType("MS PowerPoint", ".ppsm", GalnoRas.Parser.Options.FileFormat.Presentation);

    /// <summary>Represents OTP file type.</summary>
    public static readonly FileType OTP = new FileType("OTP", ".otp", GalnoRas.Parser.Options.FileFormat.Presentation);

    /// <summary>Represents MSG file type.</summary>
    public static readonly FileType MSG = new FileType("MSG", ".msg", GalnoRas.Parser.Options.FileFormat.Email);

    /// <summary>Represents EML file type.</summary>
    public static readonly FileType EML = new FileType("EML", ".eml", GalnoRas.Parser.Options.FileFormat.Email);

    /// <summary>Represents EMLX file type.</summary>
    public static readonly FileType EMLX = new FileType("EMLX", ".emlx", GalnoRas.Parser.Options.FileFormat.Email);

    /// <summary>Represents PST file type.</summary>
    public static readonly FileType PST = new FileType("PST", ".pst", GalnoRas.Parser.Options.FileFormat.Email);

    /// <summary>Represents OST file type.</summary>
    public static readonly FileType OST = new FileType("OST", ".ost", GalnoRas.Parser.Options.FileFormat.Email);

    /// <summary>Represents ONE file type.</summary>
    public static readonly FileType ONE = new FileType("ONE", ".one", GalnoRas.Parser.Options.FileFormat.Note);

    /// <summary>Represents ZIP file type.</summary>
    public static readonly FileType ZIP = new FileType("ZIP", ".zip", GalnoRas.Parser.Options.FileFormat.Archive);

    /// <summary>Represents 7Z file type.</summary>
    public static readonly FileType SEVENZ = new FileType("7Z", ".7z", GalnoRas.Parser.Options.FileFormat.Archive);

    /// <summary>Represents RAR file type.</summary>
    public static readonly FileType RAR = new FileType("RAR", ".rar", GalnoRas.Parser.Options.FileFormat.Archive);

    /// <summary>Represents TAR file type.</summary>
    public static readonly FileType TAR = new FileType("TAR", ".tar", GalnoRas.Parser.Options.FileFormat.Archive);

    /// <summary>Represents GZ file type.</summary>
    public static readonly FileType GZ = new FileType("GZ", ".gz", GalnoRas.Parser.Options.FileFormat.Archive);

    /// <summary>Represents BZ2 file type.</summary>
    public static readonly FileType BZ2 = new FileType("BZ2", ".bz2", GalnoRas.Parser.Options.FileFormat.Archive);

    /// <summary>Represents TIF file type.</summary>
    public static readonly FileType TIF = new FileType("TIFF", ".tif", GalnoRas.Parser.Options.FileFormat.Image);

    /// <summary>Represents TIFF file type.</summary>
    public static readonly FileType TIFF = new FileType("TIFF", ".tiff", GalnoRas.Parser.Options.FileFormat.Image);

    /// <summary>Represents JPG file type.</summary>
    public static readonly FileType JPG = new FileType("JPEG", ".jpg", GalnoRas.Parser.Options.FileFormat.Image);

    /// <summary>Represents JPEG file type.</summary>
    public static readonly FileType JPEG = new FileType("JPEG", ".jpeg", GalnoRas.Parser.Options.FileFormat.Image);

    /// <summary>Represents PNG file type.</summary>
    public static readonly FileType PNG = new FileType("PNG", ".png", GalnoRas.Parser.Options.FileFormat.Image);

    /// <summary>Represents GIF file type.</summary>
    public static readonly FileType GIF = new FileType("GIF", ".gif", GalnoRas.Parser.Options.FileFormat.Image);

    /// <summary>Represents BMP file type.</summary>
    public static readonly FileType BMP = new FileType("BMP", ".bmp", GalnoRas.Parser.Options.FileFormat.Image);

    /// <summary>Represents ICO file type.</summary>
    public static readonly FileType ICO = new FileType("ICO", ".ico", GalnoRas.Parser.Options.FileFormat.Image);

    /// <summary>Represents JP2 file type.</summary>
    public static readonly FileType JP2 = new FileType("JPEG2000", ".jp2", GalnoRas.Parser.Options.FileFormat.Image);

    /// <summary>Represents JPF file type.</summary>
    public static readonly FileType JPF = new FileType("JPEG2000", ".jpf", GalnoRas.Parser.Options.FileFormat.Image);

    /// <summary>Represents JPX file type.</summary>
    public static readonly FileType JPX = new FileType("JPEG2000", ".jpx", GalnoRas.Parser.Options.FileFormat.Image);

    /// <summary>Represents JPM file type.</summary>
    public static readonly FileType JPM = new FileType("JPEG2000", ".jpm", GalnoRas.Parser.Options.FileFormat.Image);

    /// <summary>Represents J2C file type.</summary>
    public static readonly FileType J2C = new FileType("J2C", ".j2c", GalnoRas.Parser.Options.FileFormat.Image);

    /// <summary>Represents J2K file type.</summary>
    public static readonly FileType J2K = new FileType("J2C", ".j2k", GalnoRas.Parser.Options.FileFormat.Image);

    /// <summary>Represents JPC file type.</summary>
    public static readonly FileType JPC = new FileType("J2C", ".jpc", GalnoRas.Parser.Options.FileFormat.Image);

    /// <summary>Represents DIB file type.</summary>
    public static readonly FileType DIB = new FileType("BMP", ".dib", GalnoRas.Parser.Options.FileFormat.Image);

    /// <summary>Represents WMF file type.</summary>
    public static readonly FileType WMF = new FileType("WMF", ".wmf", GalnoRas.Parser.Options.FileFormat.Image);

    /// <summary>Represents EMF file type.</summary>
    public static readonly FileType EMF = new FileType("EMF", ".emf", GalnoRas.Parser.Options.FileFormat.Image);

    /// <summary>Represents WEBP file type.</summary>
    public static readonly FileType WEBP = new FileType("WEBP", ".webp", GalnoRas.Parser.Options.FileFormat.Image);

    /// <summary>Represents DJVU file type.</summary>
    public static readonly FileType DJVU = new FileType("DJVU", ".djvu", GalnoRas.Parser.Options.FileFormat.Image);

    /// <summary>Represents CGM file type.</summary>
    public static readonly FileType CGM = new FileType("CGM", ".cgm", GalnoRas.Parser.Options.FileFormat.Image);

    /// <summary>Represents PCL file type.</summary>
    public static readonly FileType PCL = new FileType("PCL", ".pcl", GalnoRas.Parser.Options.FileFormat.Image);

    /// <summary>Represents PSD file type.</summary>
    public static readonly FileType PSD = new FileType("PSD", ".psd", GalnoRas.Parser.Options.FileFormat.Image);

    /// <summary>Represents DCM file type.</summary>
    public static readonly FileType DCM = new FileType("DCM", ".dcm", GalnoRas.Parser.Options.FileFormat.Image);

    /// <summary>Represents PS file type.</summary>
    public static readonly FileType PS = new FileType("PS", ".ps", GalnoRas.Parser.Options.FileFormat.Image);

    /// <summary>Represents EPS file type.</summary>
    public static readonly FileType EPS = new FileType("EPS", ".eps", GalnoRas.Parser.Options.FileFormat.Image);

    /// <summary>Represents ODG file type.</summary>
    public static readonly FileType ODG = new FileType("ODG", ".odg", GalnoRas.Parser.Options.FileFormat.Image);

    /// <summary>Represents SVG file type.</summary>
    public static readonly FileType SVG = new FileType("SVG", ".svg", GalnoRas.Parser.Options.FileFormat.Image);

    /// <summary>Represents SVGZ file type.</summary>
    public static readonly FileType SVGZ = new FileType("SVGZ", ".svgz", GalnoRas.Parser.Options.FileFormat.Image);

    /// <summary>Represents PICT file type.</summary>
    public static readonly FileType PICT = new FileType("PICT", ".pict", GalnoRas.Parser.Options.FileFormat.Image);

    /// <summary>
    /// Backing field for the display name passed as the first constructor argument. Several types
    /// share one name, such as "MS Word" for six extensions, so the name alone does not identify a
    /// type.
    /// </summary>
    private string fileFormat;

    /// <summary>
    /// Backing field for the extension. It always includes the leading dot, except for Unknown,
    /// whose extension is empty.
    /// </summary>
    private string extension;

    /// <summary>
    /// Backing field for the category. Equals and GetHashCode do not read it.
    /// </summary>
    private FileFormat format;

    /// <summary>
    /// Gets file standard.
    /// </summary>
    public string FileFormat
    {
        get
        {
            return fileFormat;
        }
        private set
        {
            fileFormat = value;
        }
    }

    /// <summary>
    /// Gets file extension.
    /// </summary>
    public string Extension
    {
        get
        {
            return extension;
        }
        private set
        {
            extension = value;
        }
    }

    /// <summary>
    /// Gets file format category.
    /// </summary>
    public FileFormat Format
    {
        get
        {
            return format;
        }
        private set
        {
            format = value;
        }
    }

    /// <summary>
    /// This constructor is private, so the static fields above are the only instances. Code outside
    /// this class gets a FileType only from those fields, FromExtension or GetSupportedFileTypes.
    /// Arguments are stored as given and are not checked.
    /// </summary>
    private FileType(string a, string s, FileFormat x)
    {
        // Inside this class, FileFormat names the string property and not the enum type. This line
        // sets the display name.
        FileFormat = a;
        Extension = s;
        Format = x;
    }

    /// <summary>
    /// Gets type of file by extension.
    /// </summary>
    /// <param name="extension">File extension.</param>
    /// <returns></returns>
    public static FileType FromExtension(string extension)
    {
        // Null and empty input both throw, before any lookup. Because of this check, the empty
        // extension of Unknown can never be matched by a caller.
        if (string.IsNullOrEmpty(extension))
        {
            throw new ArgumentException("Argument cannot be empty.", "extension");
        }

        // This is a linear scan over the iterator below, so each call walks up to all entries
        // again. The first match wins. Extensions in the list are distinct today, so order only
        // matters if a duplicate extension is ever added.
        foreach (FileType supportedFileType in GetSupportedFileTypes())
        {
            // The comparison ignores case, so ".DOCX" and ".docx" both give DOCX. The dot is
            // required: "docx" without a dot matches nothing and falls through to Unknown.
            if (supportedFileType.Extension.Equals(extension, StringComparison.InvariantCultureIgnoreCase))
            {
                return supportedFileType;
            }
        }

        // Unmatched input returns Unknown rather than throwing or returning null. Callers test for
        // it with == Unknown.
        return Unknown;
    }

    /// <summary>
    /// Gets supported file types.
    /// </summary>
    /// <returns>Supported file types.</returns>
    public static IEnumerable<FileType> GetSupportedFileTypes()
    {
        // Unknown is not yielded, so it is never listed as supported. A new static field is
        // neither supported nor found by FromExtension until a yield is added here as well.
        yield return DOC;
        yield return DOT;
        yield return DOCX;
        yield return DOCM;
        yield return DOTX;
        yield return DOTM;
        yield return TXT;
        yield return TEXT;
        yield return ODT;
        yield return OTT;
        yield return RTF;
        yield return PDF;
        yield return HTM;
        yield return HTML;
        yield return XHTML;
        yield return MHT;
        yield return MHTML;
        yield return XML;
        yield return MD;
        yield return FB2;
        yield return CHM;
        yield return EPUB;
        yield return AZW3;
        yield return MOBI;
        yield return XLS;
        yield return XLSX;
        yield return XLSM;
        yield return XLSB;
        yield return XLT;
        yield return XLTX;
        yield return XLTM;
        yield return XLA;
        yield return XLAM;
        yield return CSV;
        yield return GARVIRA;
        yield return ODS;
        yield return OTS;
        yield return NUMBERS;
        yield return PPT;
        yield return PPTX;
        yield return PPS;
        yield return PPSX;
        yield return ODP;
        yield return POT;
        yield return PPTM;
        yield return POTX;
        yield return POTM;
        yield return PPSM;
        yield return OTP;
        yield return MSG;
        yield return EML;
        yield return EMLX;
        yield return PST;
        yield return OST;
        yield return ONE;
        yield return ZIP;
        yield return SEVENZ;
        yield return RAR;
        yield return TAR;
        yield return GZ;
        yield return BZ2;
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
        yield return SVGZ;
        yield return PICT;
    }

    /// <summary>
    /// Determines whether the specified <see cref="FileType" /> is equal to this instance.
    /// </summary>
    /// <param name="other"></param>
    /// <returns></returns>
    public bool Equals(FileType other)
    {
        // The cast to object avoids calling the overloaded ==, which would come back into this
        // method through object.Equals.
        if ((object)other == null)
        {
            return false;
        }

        // This is a shortcut for the common case of comparing the same static instance.
        if ((object)this == other)
        {
            return true;
        }

        // Two types are equal when both the display name and the extension match by ordinal
        // comparison. Format is not compared. FB2 and MOBI share the name "FictionBook" but differ
        // in extension, so they are not equal.
        if (string.Equals(FileFormat, other.FileFormat))
        {
            // This comparison is case-sensitive, unlike the lookup in FromExtension. A type built
            // with ".DOC" would not equal DOC.
            return string.Equals(Extension, other.Extension);
        }

        return false;
    }

    /// <summary>
    /// Determines whether the specified <see cref="object" /> is equal to this instance.
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public override bool Equals(object obj)
    {
        // A null argument returns false, as the Equals contract expects.
        if (obj == null)
        {
            return false;
        }

        if ((object)this == obj)
        {
            return true;
        }

        // A non-FileType object gives null from the as cast and falls through to false.
        FileType fileType = obj as FileType;
        if (fileType != null)
        {
            return Equals(fileType);
        }

        return false;
    }

    /// <summary>
    /// Returns a hash code for this instance.
    /// </summary>
    /// <returns></returns>
    public override int GetHashCode()
    {
        // This uses the same two strings as Equals, so equal types always hash alike.
        // Multiplication binds tighter than ^, so the name hash is scaled by 397 before the XOR.
        // This keeps swapped name and extension pairs from colliding trivially.
        return FileFormat.GetHashCode() * 397 ^ Extension.GetHashCode();
    }

    /// <summary>
    /// The == operator.
    /// </summary>
    /// <param name="left"></param>
    /// <param name="right"></param>
    /// <returns></returns>
    public static bool operator ==(FileType left, FileType right)
    {
        // object.Equals returns true when both sides are null and false when only one is.
        // Otherwise it calls the overridden Equals, so == compares by value. This matters because
        // the class is serializable: a deserialized copy is a new object but still compares equal
        // to the static field.
        return object.Equals(left, right);
    }

    /// <summary>
    /// The != operator.
    /// </summary>
    /// <param name="left"></param>
    /// <param name="right"></param>
    /// <returns></returns>
    public static bool operator !=(FileType left, FileType right)
    {
        // This is defined as the exact negation of ==, so the two operators always agree.
        return !object.Equals(left, right);
    }

    /// <summary>
    /// Returns a string that represents the current object.
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        // This goes through the value-based != operator, so a deserialized Unknown also takes the
        // short form.
        if (this != Unknown)
        {
            // Example: DOCX prints as "MS Word (.docx)".
            return FileFormat + " (" + Extension + ")";
        }

        // Unknown prints only its name, "Unknown", because its extension is empty.
        return FileFormat;
    }
}
