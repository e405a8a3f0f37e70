using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Common
{
    /// <summary>
    /// Represents document or system file format.
    /// This is a supported set of file types as known by GalnoRas.Watermark 
    /// some of the file types may also have subtypes.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public sealed class FileType : IEquatable<FileType>
    {
        /// <summary> Unknown file type </summary>
        public static readonly FileType Unknown = new FileType("Unknown", string.Empty, ValidationCode.Unknown, FormatFamily.Unknown);

        // Other

        /// <summary>Office Open XML file</summary>
        public static readonly FileType OOXML = new FileType("Office open xml file", ".ooxml", ValidationCode.OfficeOpenXml, FormatFamily.Unknown);

        // Diagram

        /// <summary>Visio Drawing</summary>
        public static readonly FileType VSD = new FileType("Visio Drawing File", ".vsd", ValidationCode.Vsd, FormatFamily.Diagram);

        /// <summary>Visio Drawing</summary>
        public static readonly FileType VSDX = new FileType("Visio Drawing", ".vsdx", ValidationCode.Vsdx, FormatFamily.Diagram);

        /// <summary>Visio Stencil Document</summary>
        public static readonly FileType VSS = new FileType("Visio Stencil File", ".vss", ValidationCode.Vss, FormatFamily.Diagram);

        /// <summary>Visio Stencil Document</summary>
        public static readonly FileType VSSX = new FileType("Visio Stencil File", ".vssx", ValidationCode.Vssx, FormatFamily.Diagram);

        /// <summary>Visio Drawing Macro-enabled Document</summary>
        public static readonly FileType VSDM = new FileType("Visio Macro-Enabled Drawing", ".vsdm", ValidationCode.Vsdm, FormatFamily.Diagram);

        /// <summary>Visio Drawing Template</summary>
        public static readonly FileType VST = new FileType("Visio Drawing Template", ".vst", ValidationCode.Vst, FormatFamily.Diagram);

        /// <summary>Visio Drawing Template</summary>
        public static readonly FileType VSTX = new FileType("Visio Drawing Template", ".vstx", ValidationCode.Vstx, FormatFamily.Diagram);

        /// <summary>Visio Drawing Macro-enabled Document Template</summary>
        public static readonly FileType VSTM = new FileType("Visio Macro-Enabled Drawing Template", ".vstm", ValidationCode.Vstm, FormatFamily.Diagram);

        /// <summary>Visio Drawing Macro-enabled Stencil Document</summary>
        public static readonly FileType VSSM = new FileType("Visio Macro-Enabled Stencil File", ".vssm", ValidationCode.Vssm, FormatFamily.Diagram);

        /// <summary>Visio Stencil Document XML</summary>
        public static readonly FileType VSX = new FileType("Visio Stencil XML File", ".vsx", ValidationCode.Vsx, FormatFamily.Diagram);

        /// <summary>Visio Drawing Template XML</summary>
        public static readonly FileType VTX = new FileType("Visio Template XML File", ".vtx", ValidationCode.Vtx, FormatFamily.Diagram);

        /// <summary>Visio Web Drawing</summary>
        public static readonly FileType VDW = new FileType("Visio Web Drawing", ".vdw", ValidationCode.Vdw, FormatFamily.Diagram);

        /// <summary>Visio Drawing XML</summary>
        public static readonly FileType VDX = new FileType("Visio Drawing XML File", ".vdx", ValidationCode.Vdx, FormatFamily.Diagram);

        // Email

        /// <summary>Outlook Mail Message</summary>
        public static readonly FileType MSG = new FileType("Outlook Mail Message", ".msg", ValidationCode.Msg, FormatFamily.Email);

        /// <summary>RFC822 E-mail Message</summary>
        public static readonly FileType EML = new FileType("E-Mail Message", ".eml", ValidationCode.Eml, FormatFamily.Email);

        /// <summary>Apple Mail Message</summary>
        public static readonly FileType EMLX = new FileType("Apple Mail Message", ".emlx", ValidationCode.Emlx, FormatFamily.Email);

        /// <summary>Outlook email message template</summary>
        public static readonly FileType OFT = new FileType("Outlook email message template", ".oft", ValidationCode.Oft, FormatFamily.Email);

        // Image

        /// <summary>Tagged Image File</summary>
        public static readonly FileType TIF = new FileType("Tagged Image File", ".tif", ValidationCode.Tiff, FormatFamily.Image);

        /// <summary>Tagged Image File Format</summary>
        public static readonly FileType TIFF = new FileType("Tagged Image File Format", ".tiff", ValidationCode.Tiff, FormatFamily.Image);

        /// <summary>JPEG Image</summary>
        public static readonly FileType JPG = new FileType("JPEG Image", ".jpg", ValidationCode.Jpeg, FormatFamily.Image);

        /// <summary>JPEG Image</summary>
        public static readonly FileType JPEG = new FileType("JPEG Image", ".jpeg", ValidationCode.Jpeg, FormatFamily.Image);

        /// <summary>Portable Network Graphic</summary>
        public static readonly FileType PNG = new FileType("Portable Network Graphic", ".png", ValidationCode.Png, FormatFamily.Image);

        /// <summary>Graphical Interchange Format File</summary>
        public static readonly FileType GIF = new FileType("Graphical Interchange Format File", ".gif", ValidationCode.Gif, FormatFamily.Image);

        /// <summary>Bitmap Image File</summary>
        public static readonly FileType BMP = new FileType("Bitmap Image File", ".bmp", ValidationCode.Bmp, FormatFamily.Image);

        /// <summary>JPEG 2000 Image File</summary>
        public static readonly FileType JPF = new FileType("JPEG 2000 Image File", ".jpf", ValidationCode.Jpeg2000, FormatFamily.Image);

        /// <summary>JPEG 2000 Image File</summary>
        public static readonly FileType JPX = new FileType("JPEG 2000 Image File", ".jpx", ValidationCode.Jpeg2000, FormatFamily.Image);

        /// <summary>JPEG 2000 Image File</summary>
        public static readonly FileType JPM = new FileType("JPEG 2000 Image File", ".jpm", ValidationCode.Jpeg2000, FormatFamily.Image);

        /// <summary>WebP Image</summary>
        public static readonly FileType WEBP = new FileType("WebP Image", ".webp", ValidationCode.WebP, FormatFamily.Image);

        // Pdf

        /// <summary> Portable Document Format File </summary>
        public static readonly FileType PDF = new FileType("Portable Document Format File", ".pdf", ValidationCode.Pdf, FormatFamily.Pdf);

        // Presentation

        /// <summary> PowerPoint Presentation </summary>
        public static readonly FileType PPT = new FileType("PowerPoint Presentation", ".ppt", ValidationCode.Ppt, FormatFamily.Presentation);

        /// <summary> PowerPoint Open XML Format </summary>
        public static readonly FileType PPTX = new FileType("PowerPoint Open XML Presentation", ".pptx", ValidationCode.Pptx, FormatFamily.Presentation);

        /// <summary> PowerPoint Presentation </summary>
        public static readonly FileType PPS = new FileType("PowerPoint Presentation Show", ".pps", ValidationCode.Pps, FormatFamily.Presentation);

        /// <summary> PowerPoint Open XML Format </summary>
        public static readonly FileType PPSX = new FileType("PowerPoint Open XML Presentation Show", ".ppsx", ValidationCode.Ppsx, FormatFamily.Presentation);

        /// <summary> PowerPoint Open XML Macro Enabled Format </summary>
        public static readonly FileType PPTM = new FileType("PowerPoint Open XML Macro-Enabled Presentation", ".pptm", ValidationCode.Pptm, FormatFamily.Presentation);

        /// <summary> PowerPoint Open XML Template </summary>
        public static readonly FileType POTX = new FileType("PowerPoint Open XML Presentation Template", ".potx", ValidationCode.Potx, FormatFamily.Presentation);

        /// <summary> PowerPoint Open XML Template Macro Enabled Format </summary>
        public static readonly FileType POTM = new FileType("PowerPoint Open XML Macro-Enabled Presentation Template", ".potm", ValidationCode.Potm, FormatFamily.Presentation);

        /// <summary> PowerPoint Open XML Show Macro Enabled Format </summary>
        public static readonly FileType PPSM = new FileType("PowerPoint Open XML Macro-Enabled Presentation", ".ppsm", ValidationCode.Ppsm, FormatFamily.Presentation);

        // Spreadsheet

        /// <summary> Excel Spreadsheet </summary>
        public static readonly FileType XLS = new FileType("Excel Spreadsheet", ".xls", ValidationCode.Xls, FormatFamily.Spreadsheet);

        /// <summary> Microsoft Excel Open XML Spreadsheet </summary>
        public static readonly FileType XLSX = new FileType("Microsoft Excel Open XML Spreadsheet", ".xlsx", ValidationCode.Xlsx, FormatFamily.Spreadsheet);

        /// <summary> Excel Open XML Macro-Enabled Spreadsheet </summary>
        public static readonly FileType XLSM = new FileType("Excel Open XML Macro-Enabled Spreadsheet", ".xlsm", ValidationCode.Xlsm, FormatFamily.Spreadsheet);

        /// <summary> Excel Open XML workbook template </summary>
        public static readonly FileType XLTX = new FileType("Excel Open XML workbook template", ".xltx", ValidationCode.Xltx, FormatFamily.Spreadsheet);

        /// <summary> Excel Open XML workbook template </summary>
        public static readonly FileType XLTM = new FileType("Excel Open XML workbook template", ".xltm", ValidationCode.Xltm, FormatFamily.Spreadsheet);

        /// <summary> Excel Binary Spreadsheet </summary>
        public static readonly FileType XLSB = new FileType("Excel Binary Spreadsheet", ".xlsb", ValidationCode.Xlsb, FormatFamily.Spreadsheet);

        /// <summary> Excel 97-2003 workbook template </summary>
        public static readonly FileType XLT = new FileType("Excel 97-2003 workbook template", ".xlt", ValidationCode.Xlt, FormatFamily.Spreadsheet);

        // Text

        /// <summary> Microsoft Word Document </summary>
        public static readonly FileType DOC = new FileType("Microsoft Word Document", ".doc", ValidationCode.Doc, FormatFamily.WordProcessing);

        /// <summary> Microsoft Word Open XML Document </summary>
        public static readonly FileType DOCX = new FileType("Microsoft Word Open XML Document", ".docx", ValidationCode.Docx, FormatFamily.WordProcessing);

        /// <summary> Word Open XML Macro-Enabled Document </summary>
        public static readonly FileType DOCM = new FileType("Word Open XML Macro-Enabled Document", ".docm", ValidationCode.Docm, FormatFamily.WordProcessing);

        /// <summary> Word Document Template </summary>
        public static readonly FileType DOT = new FileType("Word Document Template", ".dot", ValidationCode.Dot, FormatFamily.WordProcessing);

        /// <summary> Word Open XML Document Template </summary>
        public static readonly FileType DOTX = new FileType("Word Open XML Document Template", ".dotx", ValidationCode.Dotx, FormatFamily.WordProcessing);

        /// <summary> Word Open XML Macro-Enabled Document Template </summary>
        public static readonly FileType DOTM = new FileType("Word Open XML Macro-Enabled Document Template", ".dotm", ValidationCode.Dotm, FormatFamily.WordProcessing);

        /// <summary> Rich Text Format File </summary>
        public static readonly FileType RTF = new FileType("Rich Text Format File", ".rtf", ValidationCode.Rtf, FormatFamily.WordProcessing);

        /// <summary> OpenDocument Text Document </summary>
        public static readonly FileType ODT = new FileType("OpenDocument Text Document", ".odt", ValidationCode.Odt, FormatFamily.WordProcessing);

        /// <summary> Office Open XML WordprocessingML stored in a flat XML file instead of a ZIP package </summary>
        public static readonly FileType FlatOpc = new FileType("Office Open XML WordprocessingML stored in a flat XML file instead of a ZIP package", ".xml", ValidationCode.FlatOpc, FormatFamily.WordProcessing);

        /// <summary> Office Open XML WordprocessingML Macro-Enabled Document stored in a flat XML file instead of a ZIP package </summary>
        public static readonly FileType FlatOpcMacroEnabled = new FileType("Office Open XML WordprocessingML Macro-Enabled Document stored in a flat XML file instead of a ZIP package", ".xml", ValidationCode.FlatOpcMacroEnabled, FormatFamily.WordProcessing);

        /// <summary> Office Open XML WordprocessingML Template (macro-free) stored in a flat XML file instead of a ZIP package </summary>
        public static readonly FileType FlatOpcTemplate = new FileType("Office Open XML WordprocessingML Template (macro-free) stored in a flat XML file instead of a ZIP package", ".xml", ValidationCode.FlatOpcTemplate, FormatFamily.WordProcessing);

        /// <summary> Office Open XML WordprocessingML Macro-Enabled Template stored in a flat XML file instead of a ZIP package </summary>
        public static readonly FileType FlatOpcTemplateMacroEnabled = new FileType("Office Open XML WordprocessingML Macro-Enabled Template stored in a flat XML file instead of a ZIP package", ".xml", ValidationCode.FlatOpcTemplateMacroEnabled, FormatFamily.WordProcessing);

        /// <summary>
        /// Static fields initialise in textual order, so this array must stay below every entry it
        /// lists; placed above them it would hold nulls. Unknown is left out, so lookups return it
        /// only when nothing matches. Lookups take the first match, so for entries that share an
        /// extension or type code the earliest one listed wins.
        /// </summary>
        static readonly FileType[] fileTypes = new[]
        {
            VSD, VSDX, VSS, VSSX, VSDM, VST, VSTX, VSTM, VSSM, VSX, VTX, VDW, VDX, MSG, EML, EMLX, OFT, TIF, TIFF,
            JPG, JPEG, PNG, GIF, BMP, JPF, JPX, JPM, WEBP, PDF, PPT, PPTX, PPS, PPSX, PPTM, POTX, POTM, PPSM, XLS,
            XLSX, XLSM, XLTX, XLTM, XLSB, XLT, DOC, DOCX, DOCM, DOT, DOTX, DOTM, RTF, ODT, FlatOpc, FlatOpcMacroEnabled,
            FlatOpcTemplate, FlatOpcTemplateMacroEnabled, OOXML
        };

        /// <summary>
        /// The constructor and setters are private, so entries cannot be changed or added from
        /// outside. A deserialized instance is a new object; == and Equals still match it to its
        /// catalogue entry because they compare values, not references.
        /// </summary>
        private string fileFormatName;
        private string extension;
        private FormatFamily formatFamily;
        private ValidationCode typeCode;

        private FileType(string fileFormatName, string extension, ValidationCode typeCode, FormatFamily formatFamily)
        {
            FileFormatName = fileFormatName;
            Extension = extension;
            this.typeCode = typeCode;
            FormatFamily = formatFamily;
        }

        /// <summary>
        /// File format name
        /// </summary>
        public string FileFormatName
        {
            get { return fileFormatName; }
            private set { fileFormatName = value; }
        }

        /// <summary>
        /// Gets the file extension of this file type.
        /// </summary>
        public string Extension
        {
            get { return extension; }
            private set { extension = value; }
        }

        /// <summary>
        /// Gets the family of this file type.
        /// </summary>
        public FormatFamily FormatFamily
        {
            get { return formatFamily; }
            private set { formatFamily = value; }
        }

        internal ValidationCode GetTypeCode()
        {
            return typeCode;
        }

        /// <inheritdoc/>
        public bool Equals(FileType other)
        {
            // ReferenceEquals is used instead of == because the operator calls back into Equals
            // and would recurse.
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Only name and extension take part; type code and family do not. Every catalogue
            // entry differs from the others in one of the two. JPG and JPEG share "JPEG Image" but
            // not the extension, and the flat XML entries share ".xml" but not the name.
            return string.Equals(FileFormatName, other.FileFormatName) &&
                   string.Equals(Extension, other.Extension);
        }

        /// <summary>
        /// Gets the file type by its file extension.
        /// </summary>
        /// <param name="extension">
        /// The file extension for which we need to retrieve the FileType object.
        /// </param>
        /// <returns>
        /// The <see cref="FileType"/>.
        /// </returns>
        public static FileType FromExtension(string extension)
        {
            ArgumentGuard2.RequireNotNullOrEmpty("extension", extension);

            // Returned when no listed type has the given extension.
            FileType retVal = Unknown;

            foreach (var currentFormat in GetSupportedFileTypes())
            {
                // The match ignores case under the invariant culture, and stored extensions carry
                // a leading dot. So ".PDF" finds PDF, while "pdf" matches nothing and gives
                // Unknown.
                if (!currentFormat.Extension.Equals(extension, StringComparison.InvariantCultureIgnoreCase))
                {
                    continue;
                }

                // First match wins, so ".xml" always resolves to FlatOpc, never to the other flat
                // XML variants.
                retVal = currentFormat;
                break;
            }

            return retVal;
        }

        /// <summary>
        /// Gets a collection of the supported file types.
        /// </summary>
        /// <returns>
        /// Collection of FileType objects.
        /// </returns>
        public static IEnumerable<FileType> GetSupportedFileTypes()
        {
            // Returns the catalogue array in its declared order; the first-match results of
            // FromExtension and FromTypeCode depend on that order.
            return fileTypes;
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            // obj is typed as object here, so == is a plain reference check and does not reach the
            // overloaded operator.
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj is FileType fileType)
            {
                return Equals(fileType);
            }

            return false;
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // unchecked lets the multiplications wrap on overflow instead of throwing in a checked
            // build.
            unchecked
            {
                // FileFormatName and Extension are non-null for every static entry, with Unknown
                // using string.Empty, so these calls do not throw for them.
                var hashCode = FileFormatName.GetHashCode();
                hashCode = (hashCode * 397) ^ Extension.GetHashCode();
                hashCode = (hashCode * 397) ^ (int)GetTypeCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Compares two FileType objects.
        /// </summary>
        /// <param name="left">Source operand</param>
        /// <param name="right">Destination operand</param>
        /// <returns>
        /// <b>True</b> if all properties are same and properties are equal; otherwise <b>False</b>.
        /// </returns>
        public static bool operator ==(FileType left, FileType right)
        {
            // This resolves to the static object.Equals, which gives true for two nulls and false
            // when only one side is null, then calls Equals(object). That keeps the operator from
            // calling itself.
            return Equals(left, right);
        }

        /// <summary>
        /// Compares two FileType objects.
        /// </summary>
        /// <param name="left">Source operand</param>
        /// <param name="right">Destination operand</param>
        /// <returns>
        /// <b>True</b> if any of the properties are not same or correspondingly properties are not equal; otherwise <b>False</b>.
        /// </returns>
        public static bool operator !=(FileType left, FileType right)
        {
            return !Equals(left, right);
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            string retVal = GetTypeCode().ToString();
            // Compares by name and extension, so any instance equal to Unknown prints only its
            // type code name, "Unknown".
            if (this != Unknown)
            {
                // For example, TIF gives "Tiff (.tif) - Image" and PDF gives "Pdf (.pdf) - Pdf".
                retVal = $"{retVal} ({Extension}) - {FormatFamily.ToString()}";
            }

            return retVal;
        }

        internal static FileType FromTypeCode(ValidationCode typeCode)
        {
            FileType retVal = Unknown;

            foreach (var currentFormat in GetSupportedFileTypes())
            {
                if (currentFormat.GetTypeCode() != typeCode)
                {
                    continue;
                }

                // Several entries share a code, so the first one listed wins: Tiff gives TIF, Jpeg
                // gives JPG, Jpeg2000 gives JPF. A code with no entry gives Unknown.
                retVal = currentFormat;
                break;
            }

            return retVal;
        }

        internal bool IsLegacyFormat()
        {
            // Depends on the numeric values of ValidationCode: only codes whose values lie
            // strictly between Unknown and OfficeOpenXml count, so renumbering that enum changes
            // the result.
            return GetTypeCode() > ValidationCode.Unknown && GetTypeCode() < ValidationCode.OfficeOpenXml;
        }
    }
}
