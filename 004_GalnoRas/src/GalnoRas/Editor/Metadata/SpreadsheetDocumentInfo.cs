using GalnoRas.Editor.Formats;
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Aspose.Cells;
using GalnoRas.Editor.HtmlCss.Resources.Images.Vector;

namespace GalnoRas.Editor.Metadata
{
    /// <summary>
    /// Information about Spreadsheet document: file format, pages number, file size, encrypted, etc.
    /// </summary>   
    [ComVisible(false)]
    public struct SpreadsheetDocumentInfo : IDocumentInfo, IEquatable<SpreadsheetDocumentInfo>
    {
        /// <summary>
        /// Built only by internal code. The workbook is kept for GeneratePreview and takes no part
        /// in Equals, so two infos with equal format, encryption, count and size compare equal even
        /// when they hold different workbooks.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
        private readonly SpreadsheetFormats format;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
        private readonly int worksheetCount;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
        private readonly long size;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
        private readonly bool isEncrypted;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
        private readonly Workbook workbook;

        /// <summary>
        /// A default instance of this struct has zero counts and a null workbook, because a
        /// struct's parameterless initialisation never runs this constructor.
        /// </summary>
        internal SpreadsheetDocumentInfo(SpreadsheetFormats format,
            int worksheetCount,
            long size,
            bool isEncrypted, 
            Workbook workbook)
        {
            this.format = format;
            this.worksheetCount = worksheetCount;
            this.size = size;
            this.isEncrypted = isEncrypted;
            this.workbook = workbook;
        }

        /// <summary>
        /// Gets document's format.
        /// </summary>
        public SpreadsheetFormats Format => format;
        /// <summary>
        /// The explicit interface member returns the same value as the typed Format property, which
        /// is widened to DocumentFormatBase.
        /// </summary>
        Formats.Abstraction.DocumentFormatBase IDocumentInfo.Format => Format;

        /// <summary>
        /// Gets number of worksheets in a document.
        /// </summary>
        public int PageCount => worksheetCount;
        
        /// <summary>
        /// Gets size of a document in bytes.
        /// </summary>
        public long Size => size;

        /// <summary>
        /// Is document encrypted and requires password to open or not.
        /// </summary>
        public bool IsEncrypted => isEncrypted;

        /// <summary>
        /// Generates preview image of a worksheet with given index (zero-based).
        /// </summary>
        /// <param name="worksheetIndex">Index of a worksheet to generate a preview for, must be 0-based.</param>
        /// <returns>Object of <see cref="SvgImage"/> type, that represents SVG code and could be used to generate PNG, JPG or TIFF preview images.</returns>
        public SvgImage GeneratePreview(int worksheetIndex)
        {
            // The range checks use worksheetCount as it was captured at construction, not the live
            // workbook's sheet count.
            if (worksheetIndex < 0)
                throw new ArgumentOutOfRangeException(nameof(worksheetIndex), worksheetIndex, "Worksheet (tab) index is 0-based and thus cannot be lesser then 0");
            if (worksheetIndex >= this.worksheetCount)
                throw new ArgumentOutOfRangeException(nameof(worksheetIndex), worksheetIndex, $"Worksheet (tab) index cannot exceed the number of worksheets in this spreadsheet ({this.worksheetCount})");
            
            // Rendering works on the workbook captured at construction, so the preview reflects
            // that workbook's state.
            return WorksheetSvgRenderer.RenderSvg(this.workbook, worksheetIndex);
        }

        /// <inheritdoc />
        public bool Equals(SpreadsheetDocumentInfo other) =>
            this.format == other.format && this.isEncrypted == other.isEncrypted && 
            this.worksheetCount == other.worksheetCount && this.size == other.size;
    }
}
