/*
 * Defines a fixed set of file types, each a shared instance that pairs a format description with a
 * dot-prefixed extension. FromExtension maps an extension string to one of these instances by
 * scanning GetSupportedFileTypes in order, and falls back to Unknown. Equality is by value over
 * both fields, and the == and != operators, GetHashCode and ToString all build on that equality.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace GalnoRas.Redaction
{
    [Serializable]
    [ComVisible(false)]
    public sealed class FileType : IEquatable<FileType>
    {
        /// <summary>
        /// Private, so the static properties below are the only instances; each is created once
        /// when the type is initialized and then shared by every caller.
        /// </summary>
        private FileType(string fileFormat, string extension)
        {
            FileFormat = fileFormat;
            Extension = extension;
        }

        /// <summary>
        /// Gets the file format.
        /// </summary>
        public string FileFormat { get; }

        /// <summary>
        /// Gets the file extension.
        /// </summary>
        public string Extension { get; }

        /// <summary>
        /// Unknown is the fallback result of FromExtension and is deliberately absent from
        /// GetSupportedFileTypes, so it is never returned by a successful match.
        /// </summary>
        public static FileType Unknown { get; } = new FileType("Unknown", string.Empty);

        public static FileType TIF { get; } = new FileType("Tagged Image File", ".tif");

        public static FileType TIFF { get; } = new FileType("Tagged Image File Format", ".tiff");

        public static FileType JPG { get; } = new FileType("JPEG Image", ".jpg");

        public static FileType JPEG { get; } = new FileType("JPEG Image", ".jpeg");

        public static FileType PNG { get; } = new FileType("Portable Network Graphic", ".png");

        public static FileType GIF { get; } = new FileType("Graphical Interchange Format File", ".gif");

        public static FileType BMP { get; } = new FileType("Bitmap Image File", ".bmp");

        public static FileType JP2 { get; } = new FileType("JPEG 2000 Core Image File", ".jp2");

        public static FileType HTM { get; } = new FileType("Hypertext Markup Language File", ".htm");

        public static FileType HTML { get; } = new FileType("Hypertext Markup Language File", ".html");

        public static FileType PDF { get; } = new FileType("Portable Document Format File", ".pdf");

        public static FileType PPT { get; } = new FileType("PowerPoint Presentation", ".ppt");

        public static FileType PPTX { get; } = new FileType("PowerPoint Open XML Presentation", ".pptx");

        public static FileType ODP { get; } = new FileType("OpenDocument Presentation", ".odp");

        public static FileType XLS { get; } = new FileType("Excel Spreadsheet", ".xls");

        public static FileType XLSX { get; } = new FileType("Microsoft Excel Open XML Spreadsheet", ".xlsx");

        public static FileType XLSM { get; } = new FileType("Excel Open XML Macro-Enabled Spreadsheet", ".xlsm");

        public static FileType XLSB { get; } = new FileType("Excel Binary Spreadsheet", ".xlsb");

        public static FileType CSV { get; } = new FileType("Comma Separated Values File", ".csv");

        public static FileType GARVIRA { get; } = new FileType("Tab Separated Values File", ".garvira");

        public static FileType ODS { get; } = new FileType("OpenDocument Spreadsheet", ".ods");

        public static FileType OTS { get; } = new FileType("OpenDocument Spreadsheet Template", ".ots");

        public static FileType NUMBERS { get; } = new FileType("Apple Numbers Spreadsheet", ".numbers");

        public static FileType MD { get; } = new FileType("Markdown Documentation File", ".md");

        public static FileType DOC { get; } = new FileType("Microsoft Word Document", ".doc");

        public static FileType DOCX { get; } = new FileType("Microsoft Word Open XML Document", ".docx");

        public static FileType DOCM { get; } = new FileType("Word Open XML Macro-Enabled Document", ".docm");

        public static FileType DOT { get; } = new FileType("Word Document Template", ".dot");

        public static FileType DOTX { get; } = new FileType("Word Open XML Document Template", ".dotx");

        public static FileType DOTM { get; } = new FileType("Word Open XML Macro-Enabled Document Template", ".dotm");

        public static FileType RTF { get; } = new FileType("Rich Text Format File", ".rtf");

        public static FileType TXT { get; } = new FileType("Plain Text File", ".txt");

        public static FileType ODT { get; } = new FileType("OpenDocument Text Document", ".odt");

        public static FileType OTT { get; } = new FileType("OpenDocument Document Template", ".ott");

        /// <summary>
        /// Null or empty input throws ArgumentException instead of returning Unknown; any other
        /// string with no match yields Unknown.
        /// </summary>
        public static FileType FromExtension(string extension)
        {
            if (string.IsNullOrEmpty(extension))
            {
                throw new ArgumentException("Not null or empty value expected", nameof(extension));
            }

            // The comparison is invariant-culture and case-insensitive but includes the dot:
            // ".PDF" returns PDF, while "pdf" returns Unknown. Because all listed extensions
            // differ, FirstOrDefault finds at most one candidate, and the list order only affects
            // how far the scan runs.
            var fileType =
                GetSupportedFileTypes().FirstOrDefault(
                    ft => ft.Extension.Equals(extension, StringComparison.InvariantCultureIgnoreCase));

            return fileType ?? Unknown;
        }

        /// <summary>
        /// An iterator that yields values lazily on each enumeration, 34 entries in all. A new type
        /// needs both a static property and a yield line here, or FromExtension will never return
        /// it.
        /// </summary>
        public static IEnumerable<FileType> GetSupportedFileTypes()
        {
            yield return TIF;
            yield return TIFF;
            yield return JPG;
            yield return JPEG;
            yield return PNG;
            yield return GIF;
            yield return BMP;
            yield return JP2;
            yield return HTM;
            yield return HTML;
            yield return PDF;
            yield return PPT;
            yield return PPTX;
            yield return ODP;
            yield return XLS;
            yield return XLSX;
            yield return XLSM;
            yield return XLSB;
            yield return CSV;
            yield return GARVIRA;
            yield return ODS;
            yield return OTS;
            yield return NUMBERS;
            yield return MD;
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
        }

        #region IEquatable<FileType>, object

        public bool Equals(FileType other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Ordinal, case-sensitive comparison of both fields, so JPG and JPEG are not equal
            // even though they share the format "JPEG Image"; HTM and HTML differ in the same way.
            return string.Equals(FileFormat, other.FileFormat) && string.Equals(Extension, other.Extension);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // A non-FileType argument becomes null through the as cast, so the typed overload
            // returns false for it.
            return Equals(obj as FileType);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Uses the same two fields as Equals, so equal instances hash equally. Unchecked
                // lets the multiply by 397 wrap on overflow instead of throwing.
                return (FileFormat.GetHashCode() * 397) ^ Extension.GetHashCode();
            }
        }

        public static bool operator ==(FileType left, FileType right)
        {
            // With two arguments this resolves to the static object.Equals, which returns true
            // when both sides are null, false when only one is, and otherwise calls the overridden
            // Equals.
            return Equals(left, right);
        }

        public static bool operator !=(FileType left, FileType right)
        {
            return !Equals(left, right);
        }

        public override string ToString()
        {
            // Unknown prints only its format ("Unknown") because its extension is empty; other
            // types print both, for example "Portable Document Format File (.pdf)".
            return this == Unknown ? FileFormat : string.Format("{0} ({1})", FileFormat, Extension);
        }

        #endregion
    }
}
