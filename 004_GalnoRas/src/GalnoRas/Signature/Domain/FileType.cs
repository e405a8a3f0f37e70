using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Represents a file type by its format and extension. This class cannot be inherited.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public sealed class FileType : IEquatable<FileType>
    {
        /// <summary>
        /// Both fields are readonly and set only by the private constructor, so an instance never
        /// changes after creation. Equality and hashing rely on that.
        /// </summary>
        private readonly string format;

        private readonly string extension;

        /// <summary>
        /// The constructor is private, so the only instances are the static fields below. Every
        /// call passes non-null literals, which GetHashCode depends on.
        /// </summary>
        private FileType(string format, string extension)
        {
            this.format = format;
            this.extension = extension;
        }

        /// <summary>
        /// Gets the asposeFileType format.
        /// </summary>
        public string FileFormat
        {
            get { return format; }
        }

        /// <summary>
        /// Gets the asposeFileType extension.
        /// </summary>
        public string Extension
        {
            get { return extension; }
        }

        /// <summary>
        /// Gets asposeFileType by file extension.
        /// </summary>
        /// <param name="extension">File extension.</param>
        /// <returns>File type object.</returns>
        public static FileType FromExtension(string extension)
        {
            // Null and empty are rejected here rather than looked up, so an empty extension throws
            // instead of matching Unknown, whose extension is empty.
            if (string.IsNullOrEmpty(extension))
            {
                throw new ArgumentException("Not null or empty value expected", "extension");
            }

            // This is a linear, first-match scan over GetSupportedFileTypes, so list order decides
            // which entry wins. Unknown is not in that list, and any type declared above but not
            // yielded there can never be found by extension.
            foreach (FileType fileType in FileType.GetSupportedFileTypes())
            {
                // Matching ignores case but needs the leading dot: ".PDF" finds PDF, but "pdf"
                // matches nothing and falls through to Unknown.
                if (fileType.Extension.Equals(extension, StringComparison.InvariantCultureIgnoreCase))
                {
                    return fileType;
                }
            }

            // Unrecognised extensions return this shared instance rather than null or an
            // exception, so callers test with == Unknown.
            return Unknown;
        }
        
        /// <summary>
        /// Represents unknown file type.
        /// </summary>
        public static readonly FileType Unknown = new FileType("Unknown", string.Empty);

        /// <summary>
        /// Represents Tagged Image File type (.tif).
        /// </summary>
        public static readonly FileType TIF = new FileType("Tagged Image File", ".tif");

        /// <summary>
        /// Represents Tagged Image File Format type (.tiff).
        /// </summary>
        public static readonly FileType TIFF = new FileType("Tagged Image File Format", ".tiff");

        /// <summary>
        /// Represents JPEG Image type (*.jpg)
        /// </summary>
        public static readonly FileType JPG = new FileType("JPEG Image", ".jpg");

        /// <summary>
        /// Represents JPEG Image type (*.jpeg)
        /// </summary>
        public static readonly FileType JPEG = new FileType("JPEG Image", ".jpeg");

        /// <summary>
        /// Represents Portable Network Graphic type (*.png).
        /// </summary>
        public static readonly FileType PNG = new FileType("Portable Network Graphic", ".png");

        /// <summary>
        /// Represents Graphical Interchange Format type (*.gif).
        /// </summary>
        public static readonly FileType GIF = new FileType("Graphical Interchange Format File", ".gif");

        /// <summary>
        /// Represents Bitmap Image type (*.bmp).
        /// </summary>
        public static readonly FileType BMP = new FileType("Bitmap Image File", ".bmp");

        /// <summary>
        /// Represents Windows Metafile type (*.wmf).
        /// </summary>
        public static readonly FileType WMF = new FileType("Windows Metafile", ".wmf");

        /// <summary>
        /// Represents Enhanced Windows Metafile type (*.emf).
        /// </summary>
        public static readonly FileType EMF = new FileType("Enhanced Windows Metafile", ".emf");

        /// <summary>
        /// Represents WebP Image type (*.webp).
        /// </summary>
        public static readonly FileType WEBP = new FileType("WebP Image", ".webp");

        /// <summary>
        /// Represents DjVu Image type (*.djvu).
        /// </summary>
        public static readonly FileType DJVU = new FileType("DjVu Image", ".djvu");

        /// <summary>
        /// Represents Computer Graphics Metafile type (*.cgm).
        /// </summary>
        public static readonly FileType CGM = new FileType("Computer Graphics Metafile", ".cgm");

        /// <summary>
        /// Represents CorelDRAW Metafile type (*.cdr).
        /// </summary>
        public static readonly FileType CDR = new FileType("CorelDRAW Image File", ".cdr");

        /// <summary>
        /// Represents CorelDRAW Metafile type (*.cmx).
        /// </summary>
        public static readonly FileType CMX = new FileType("CorelDRAW Metafile Exchange Image File", ".cmx");

        /// <summary>
        /// Represents Printer Command Language Document (*.pcl).
        /// </summary>
        public static readonly FileType PCL = new FileType("Printer Command Language Document", ".pcl");

        /// <summary>
        /// Represents Photoshop Document (*.psd).
        /// </summary>
        public static readonly FileType PSD = new FileType("Adobe Photoshop Document", ".psd");

        /// <summary>
        /// Represents DICOM Image (*.dcm).
        /// </summary>
        public static readonly FileType DCM = new FileType("DICOM Image", ".dcm");

        /// <summary>
        /// Represents PostScript Document (*.ps).
        /// </summary>
        public static readonly FileType PS = new FileType("PostScript File", ".ps");

        /// <summary>
        /// Represents Encapsulated PostScript Document (*.eps).
        /// </summary>
        public static readonly FileType EPS = new FileType("Encapsulated PostScript File", ".eps");

        /// <summary>
        /// Represents OpenDocument Graphic (*.odg).
        /// </summary>
        public static readonly FileType ODG = new FileType("OpenDocument Graphic File", ".odg");

        /// <summary>
        /// Represents Scalable Vector Graphics Image (*.svg).
        /// </summary>
        public static readonly FileType SVG = new FileType("Scalable Vector Graphics File", ".svg");

        /// <summary>
        /// Represents Portable Document Format (*.pdf).
        /// </summary>
        public static readonly FileType PDF = new FileType("Portable Document Format File", ".pdf");
        
        /// <summary>
        /// Represents Power Point 97 – 2003 Presentation file (.ppt) 
        /// </summary>
        public static readonly FileType PPT = new FileType("PowerPoint Presentation", ".ppt");

        /// <summary>
        /// Represents Power Point Open XML Presentation file (.pptx) 
        /// </summary>
        public static readonly FileType PPTX = new FileType("PowerPoint Open XML Presentation", ".pptx");

        /// <summary>
        /// Represents Power Point 97 – 2003 Show file (.pps) 
        /// </summary>
        public static readonly FileType PPS = new FileType("PowerPoint Slide Show", ".pps");

        /// <summary>
        /// Represents Power Point Open XML Open XML Show file (.ppsx) 
        /// </summary>
        public static readonly FileType PPSX = new FileType("PowerPoint Open XML Slide Show", ".ppsx");

        /// <summary>
        /// Represents Open Document Presentation file (.odp) 
        /// </summary>
        public static readonly FileType ODP = new FileType("OpenDocument Presentation", ".odp");
        
        /// <summary>
        /// Represents Power Point 97 – 2003 Template file (.pot) 
        /// </summary>
        public static readonly FileType POT = new FileType("PowerPoint Template", ".pot");

        /// <summary>
        /// Represents Power Point 97 – 2003 Macro Open XML Presentation file (.pptm) 
        /// </summary>
        public static readonly FileType PPTM = new FileType("PowerPoint Open XML Macro-Enabled Presentation", ".pptm");
        
        /// <summary>
        /// Represents Power Point Open XML Template file (.potx) 
        /// </summary>
        public static readonly FileType POTX = new FileType("PowerPoint Open XML Presentation Template", ".potx");
        
        /// <summary>
        /// Represents Power Point Open XML Macro Template file (.potm) 
        /// </summary>
        public static readonly FileType POTM = new FileType("PowerPoint Open XML Macro-Enabled Presentation Template", ".potm");
        
        /// <summary>
        /// Represents Power Point Open XML Macro Show file (.ppsm) 
        /// </summary>
        public static readonly FileType PPSM = new FileType("PowerPoint Open XML Macro-Enabled Slide", ".ppsm");

        /// <summary>
        /// Represents Open Document Template file (.otp) 
        /// </summary>
        public static readonly FileType OTP = new FileType("OpenDocument Presentation Template", ".otp");
        
        /// <summary>
        /// Represents Excel 97 – 2007 Spreadsheet file (.xls) 
        /// </summary>
        public static readonly FileType XLS = new FileType("Excel Spreadsheet", ".xls");

        /// <summary>
        /// Represents Excel Open XML Spreadsheet file (.xlsx) 
        /// </summary>
        public static readonly FileType XLSX = new FileType("Microsoft Excel Open XML Spreadsheet", ".xlsx");

        /// <summary>
        /// Represents Excel open XML macro enabled spreadsheet file (.xlsm)
        /// </summary>
        public static readonly FileType XLSM = new FileType("Excel Open XML Macro-Enabled Spreadsheet", ".xlsm");
        
        /// <summary>
        /// Represents Excel Open XML Template file (.xlt) 
        /// </summary>
        public static readonly FileType XLT = new FileType("Excel Template file", ".xlt");

        /// <summary>
        /// Represents Excel macro Open XML Template file (.xltm) 
        /// </summary>
        public static readonly FileType XLTM = new FileType("Excel Template file", ".xltm");
        
        /// <summary>
        /// Represents Excel 97 – 2007 Binary Spreadsheet file (.xlsb) 
        /// </summary>
        public static readonly FileType XLSB = new FileType("Excel Binary Spreadsheet", ".xlsb");

        /// <summary>
        /// Represents Comma-separated values file (.csv) 
        /// </summary>
        public static readonly FileType CSV = new FileType("Comma Separated Values File", ".csv");

        /// <summary>
        /// Represents Tab-separated  Values file (.garvira) 
        /// </summary>
        public static readonly FileType GARVIRA = new FileType("Tab Separated Values File", ".garvira");

        /// <summary>
        /// Represents Open Document Spreadsheet file (.ods) 
        /// </summary>
        public static readonly FileType ODS = new FileType("OpenDocument Spreadsheet", ".ods");

        /// <summary>
        /// Represents Open Document Template file (.ots) 
        /// </summary>
        public static readonly FileType OTS = new FileType("OpenDocument Spreadsheet Template", ".ots");

        /// <summary>
        /// Represents Microsoft Word 97 – 2007 Document file (.doc) 
        /// </summary>
        public static readonly FileType DOC = new FileType("Microsoft Word Document", ".doc");
        
        /// <summary>
        /// Represents Microsoft Word Open XML Document file (.docx) 
        /// </summary>
        public static readonly FileType DOCX = new FileType("Microsoft Word Open XML Document", ".docx");
       
        /// <summary>
        /// Represents Microsoft Word Open XML Document file (.docm) 
        /// </summary>
        public static readonly FileType DOCM = new FileType("Word Open XML Macro-Enabled Document", ".docm");

        /// <summary>
        /// Represents Microsoft Word 97 – 2007 Template file (.dot) 
        /// </summary>
        public static readonly FileType DOT = new FileType("Word Document Template", ".dot");

        /// <summary>
        /// Represents Microsoft Word Open XML Template file (.dotx) 
        /// </summary>
        public static readonly FileType DOTX = new FileType("Word Open XML Document Template", ".dotx");

        /// <summary>
        /// Represents Microsoft Word Open XML Template file (.dotm) 
        /// </summary>
        public static readonly FileType DOTM = new FileType("Word Open XML Macro-Enabled Document Template", ".dotm");
        
        /// <summary>
        /// Represents Rich Text Format Document (.rtf) 
        /// </summary>
        public static readonly FileType RTF = new FileType("Rich Text Format File", ".rtf");
        
        /// <summary>
        /// Represents Plain text Document file (.txt) 
        /// </summary>
        public static readonly FileType TXT = new FileType("Plain Text File", ".txt");

        /// <summary>
        /// Represents Open Document Text file (.odt) 
        /// </summary>
        public static readonly FileType ODT = new FileType("OpenDocument Text Document", ".odt");

        /// <summary>
        /// Represents Open Document Template file (.ott) 
        /// </summary>
        public static readonly FileType OTT = new FileType("OpenDocument Document Template", ".ott");

        /// <summary>
        /// Represents Contact business card format file (.vcf) 
        /// </summary>
        public static readonly FileType VCF = new FileType("vCard File", ".vcf");

        /// <summary>
        /// Represents Corel WordPerfect Template file (.wpd) 
        /// </summary>
        public static readonly FileType WPD = new FileType("WordPerfect Document", ".wpd");

        /// <summary>
        /// Represents Amazon E-Books file (.azw3) 
        /// </summary>
        public static readonly FileType AZW3 = new FileType("Amazon Kindles eBooks", ".azw3");

        /// <summary>
        /// Represents PKCS 12 file (.pfx) 
        /// </summary>
        public static readonly FileType PFX = new FileType("Public-Key Cryptography Standards PKCS 12", ".pfx");

        /// <summary>
        /// Represents ZIP Archive file (.zip)
        /// </summary>
        public static readonly FileType ZIP = new FileType("Document ZIP archive", ".zip");

        /// <summary>
        /// Represents TAR Archive file (.tar) 
        /// </summary>
        public static readonly FileType TAR = new FileType("Unix based archive file", ".tar");

        /// <summary>
        /// Represents 7Zip Archive file (.7zip
        /// </summary>
        public static readonly FileType SevenZip = new FileType("Open Source archive document", ".7z");

        /// <summary>
        /// Represents GZip file (.gz) 
        /// </summary>
        public static readonly FileType GZip = new FileType("GZip compressed archive", ".gz");

        /// <summary>
        /// Represents LZip file (.lz) 
        /// </summary>
        public static readonly FileType LZip = new FileType("LZip compressed archive", ".lz");

        /// <summary>
        /// Gets the list of all supported file types.
        /// </summary>
        /// <returns>List of all supported file types.</returns>
        public static IEnumerable<FileType> GetSupportedFileTypes()
        {
            // This yields lazily, so each enumeration walks the list again. The order here is the
            // search order of FromExtension, and a duplicated extension would only ever resolve to
            // the earlier entry.
            yield return TIF;
            yield return TIFF;
            yield return JPG;
            yield return JPEG;
            yield return PNG;
            yield return GIF;
            yield return BMP;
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
            yield return PDF;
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
            yield return XLS;
            yield return XLSX;
            yield return XLSM;
            yield return XLSB;
            yield return XLT;
            yield return XLTM;
            yield return CSV;
            yield return GARVIRA;
            yield return ODS;
            yield return OTS;
            yield return DOC;
            yield return DOCX;
            yield return DOCM;
            yield return DOT;
            yield return DOTX;
            yield return DOTM;
            yield return RTF;
            yield return TXT;
            yield return ODT;
            yield return OTT;
            yield return VCF;
            yield return WPD;
            yield return AZW3;
            yield return PFX;
            yield return ZIP;
            yield return TAR;
            yield return SevenZip;
            yield return GZip;
            yield return LZip;
        }

        #region Equality Members

        /// <summary>
        /// Indicates whether the specified <see cref="GalnoRas.Signature.Domain.FileType"/>  object is equal to the current <see cref="GalnoRas.Signature.Domain.FileType"/> object.
        /// </summary>
        /// <param name="other">A <see cref="GalnoRas.Signature.Domain.FileType"/>  object to compare to the current <see cref="GalnoRas.Signature.Domain.FileType"/> object.</param>
        /// <returns>true if <paramref name="other"/> is an instance of <see cref="GalnoRas.Signature.Domain.FileType"/> and equals the value of the current <see cref="GalnoRas.Signature.Domain.FileType"/>  object; otherwise, false.</returns>
        public bool Equals(FileType other)
        {
            // A null argument is never equal, which keeps the comparison below from dereferencing
            // null.
            if (ReferenceEquals(other, null))
            {
                return false;    
            }

            // An identity check short-circuits the common case, since callers usually compare the
            // shared static instances.
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // string.Equals is ordinal and case-sensitive, unlike the lookup in FromExtension.
            // Both parts must match: JPG and JPEG share the format "JPEG Image" but differ in
            // extension, so they are not equal. XLT and XLTM differ the same way.
            return string.Equals(FileFormat, other.FileFormat) && string.Equals(Extension, other.Extension);
        }

        /// <summary>
        /// Indicates whether this instance and a specified object are equal.
        /// </summary>
        /// <param name="obj">The object to compare with the current instance.</param>
        /// <returns>true if <paramref name="obj"/> and this instance are the same type and represent the same value; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The as cast yields null for other types, so an object of another class compares
            // unequal instead of throwing.
            FileType otherFileType = obj as FileType;
            if (!ReferenceEquals(otherFileType, null))
            {
                return Equals(otherFileType);
            }

            return false;
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns>A 32-bit signed integer that is the hash code for this instance.</returns>
        public override int GetHashCode()
        {
            // Multiplication may overflow, and unchecked keeps it wrapping silently even in a
            // checked build.
            unchecked
            {
                // The hash uses the same two members as Equals, so equal instances always hash
                // alike. Multiplying by 397 before the XOR keeps two types with swapped format and
                // extension strings from hashing the same.
                return (FileFormat.GetHashCode() * 397) ^ Extension.GetHashCode();
            }
        }

        /// <summary>
        /// Determines whether the specified instances are considered equal.
        /// </summary>
        /// <param name="left">The first  <see cref="GalnoRas.Signature.Domain.FileType"/> object to compare.</param>
        /// <param name="right">The second  <see cref="GalnoRas.Signature.Domain.FileType"/> object to compare. </param>
        /// <returns>true if the value of <paramref name="left"/> is the same as the value of <paramref name="right"/>; otherwise, false.</returns>
        public static bool operator ==(FileType left, FileType right)
        {
            // This calls the static object.Equals, which handles null on either side and then
            // calls the virtual Equals. Using == here would call this operator again and recurse.
            return Equals(left, right);
        }

        /// <summary>
        /// Determines whether the specified instances are not considered equal.
        /// </summary>
        /// <param name="left">The first  <see cref="GalnoRas.Signature.Domain.FileType"/> object to compare.</param>
        /// <param name="right">The second  <see cref="GalnoRas.Signature.Domain.FileType"/> object to compare. </param>
        /// <returns>true if the value of <paramref name="left"/> is not the same as the value of <paramref name="right"/>; otherwise, false.</returns>
        public static bool operator !=(FileType left, FileType right)
        {
            // This is the exact negation of ==, so the two operators can never disagree.
            return !Equals(left, right);
        }

        #endregion // Equality Members

        /// <summary>
        /// Converts file asposeFileType to string value.
        /// </summary>
        /// <returns>String that represents current file asposeFileType.</returns>
        public override string ToString()
        {
            // This uses the overloaded operator, so the test is by value rather than by reference.
            if (this == Unknown)
            {
                // Unknown has an empty extension, so only its format is printed, avoiding a
                // trailing " ()".
                return FileFormat ?? "";
            }

            // For example, PDF prints as "Portable Document Format File (.pdf)".
            return FileFormat + " (" + Extension + ")";
        }
    }
}
