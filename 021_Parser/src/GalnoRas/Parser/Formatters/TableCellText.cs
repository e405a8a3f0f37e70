using System;

namespace GalnoRas.Parser.Formatters
{
    /// <summary>
    /// TableCellText: table cell text representation.
    /// </summary>
    /// <internal>Does not support escape.</internal>
    public sealed class TableCellText
    {
        /// <summary>
        /// Lines are handed out in order by ReadLine; index is the next line to return.
        /// </summary>
        private readonly string[] data;
        private int index;

        /// <summary>
        /// TableCellText constructor.
        /// </summary>
        /// <param name="text">Text data.</param>
        /// <param name="maxLineLength">Lines max length or null if max length is infinity.</param>
        public TableCellText(string text, int? maxLineLength)
        {
            this.data = DocumentUtilities.SplitLines(text, maxLineLength);
        }
        /// <summary>
        /// TableCellText constructor.
        /// </summary>
        /// <param name="sourceLines">Pre-splitted data.</param>
        public TableCellText(string[] sourceLines)
        {
            if (sourceLines == null ||
                sourceLines.Length == 0)
            {
                // Null or empty input gives zero lines, and ReadLine then returns null at once.
                this.data = new string[] { };
            }
            else
            {
                this.data = new string[sourceLines.Length];
                // Copied so later changes to the caller's array do not affect the lines read.
                Array.Copy(sourceLines, this.data, sourceLines.Length);
            }
            this.index = 0;
        }

        /// <summary>
        /// Gets number of lines.
        /// </summary>
        public int Count { get { return this.data.Length; } }

        /// <summary>
        /// Reads next line from data.
        /// </summary>
        /// <returns>Line or null if no more lines.</returns>
        public string ReadLine()
        {
            string s;
            if (this.index < this.data.Length)
            {
                s = this.data[this.index];
                index++;
            }
            else
            {
                // Null marks exhaustion; repeated calls keep returning null because index is never
                // reset.
                s = null;
            }
            return s;
        }
    }
}
