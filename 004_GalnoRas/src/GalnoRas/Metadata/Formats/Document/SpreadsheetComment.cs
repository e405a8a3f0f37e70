using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

#pragma warning disable CS1591

namespace GalnoRas.Metadata.Formats.Document
{
    /// <summary>
    /// Represents a spreadsheet document comment.
    /// </summary>
    [ComVisible(false)]
    public class SpreadsheetComment : CustomPackage
    {
        /// <summary>
        /// Gets a value of the document comment author.
        /// </summary>
        public string Author => GetValue("CommentAuthor").ToClass<string>();

        /// <summary>
        /// Must use the same key that Author reads, or the setter and getter refer to different
        /// entries.
        /// </summary>
        internal void SetAuthor(string value)
        {
            SetValue("CommentAuthor", (object)value);
        }

        /// <summary>
        /// Gets a value of the document comment text.
        /// </summary>
        public string Text => GetValue("CommentText").ToClass<string>();

        internal void SetText(string value)
        {
            SetValue("CommentText", (object)value);
        }

        /// <summary>
        /// Gets the sheet number.
        /// </summary>
        public int SheetNumber => GetValue("CommentSheetNumber").ToStruct(0);

        /// <summary>
        /// SheetNumber reads this same key back.
        /// </summary>
        internal void SetSheetNumber(int value)
        {
            SetValue("CommentSheetNumber", (object)value);
        }

        /// <summary>
        /// Gets the row number (zero-based) of the comment target. 
        /// <para>Returns <c>-1</c> if comment target is a sheet.</para>
        /// </summary>
        public int Row => GetValue("CommentRow").ToStruct(0);

        /// <summary>
        /// Pass -1 when the comment belongs to the whole sheet rather than a cell, as Row
        /// documents.
        /// </summary>
        internal void SetRow(int value)
        {
            SetValue("CommentRow", (object)value);
        }

        /// <summary>
        /// Gets the column number (zero-based) of the comment target. 
        /// <para>Returns <c>-1</c> if comment target is a sheet.</para>
        /// </summary>
        public int Column => GetValue("CommentColumn").ToStruct(0);

        internal void SetColumn(int value)
        {
            // Row and Column must both be -1 together for a sheet-level comment.
            SetValue("CommentColumn", (object)value);
        }
    }
}
