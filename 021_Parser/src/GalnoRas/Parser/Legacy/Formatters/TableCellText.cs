/*
 * Holds a cell's text as an array of lines and hands them out one at a time through a forward-only
 * read cursor. The lines come either from DocumentUtilities.SplitLines, with an optional length
 * limit, or from a copy of a caller's array.
 */
using System;
using GalnoRas.Parser.Legacy.Formatters.Plain;

namespace GalnoRas.Parser.Legacy.Formatters
{
    #pragma warning disable 1591
	[Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class TableCellText
    {
        private readonly string[] _lines;

		private int _readIndex;

		/// <summary>
		/// Total number of lines, not the number left to read.
		/// </summary>
		public int Count
        {
            get
            {
                return this._lines.Length;
            }
        }

		public TableCellText(string text, int? maxLineLength)
        {
            this._lines = DocumentUtilities.SplitLines(text, maxLineLength);
        }

		public TableCellText(string[] sourceLines)
        {
            if (sourceLines == null || sourceLines.Length == 0)
            {
                this._lines = new string[0];
            }
            else
            {
                this._lines = new string[sourceLines.Length];
                // Copied so later changes to the caller's array do not reach the stored lines.
                Array.Copy(sourceLines, this._lines, sourceLines.Length);
            }

            this._readIndex = 0;
        }

		public string ReadLine()
		{
			string result;
			if (this._readIndex < this._lines.Length)
			{
				result = this._lines[this._readIndex];
				this._readIndex++;
			}
			else
			{
				// Past the last line every call returns null; nothing rewinds the cursor.
				result = null;
			}

			return result;
		}
	}
    #pragma warning restore 1591
}
