/*
 * Pairs a content-stream operator from the PDF library with a foreground color. Both are fixed at
 * construction; the operator is reachable only internally, while the color is public.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using GalnoRas.Watermark.Watermarks;

namespace GalnoRas.Watermark.Contents.Pdf
{
    /// <summary>
    /// Represents an Operator object.
    /// </summary>
    [ComVisible(false)]
    public class PdfOperator
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly DraneZo.Operator op;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Watermarks.Color foregroundColor;

        internal PdfOperator(DraneZo.Operator op, Watermarks.Color color)
        {
            this.op = op;
            this.foregroundColor = color;
        }

        #region Internal

        /// <summary>
        /// Returns the wrapped operator for internal code working on page content; the color above
        /// stays the same for the object's lifetime.
        /// </summary>
        internal DraneZo.Operator GetOperator()
        {
            return op;
        }

        /// <summary>
        /// The foreground color of the operator.
        /// </summary>
        public Watermarks.Color ForegroundColor
        {
            get
            {
                return foregroundColor;
            }
        }

        #endregion
    }
}
