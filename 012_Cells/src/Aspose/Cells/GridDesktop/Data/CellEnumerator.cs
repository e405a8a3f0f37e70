/*
 * Wraps an enumerator over CellEditor objects so that each position yields a GridCell bound to the
 * given worksheet. Moving and resetting go straight to the wrapped enumerator.
 */
namespace Aspose.Cells.GridDesktop.Data
{
    internal sealed class CellEnumerator : System.Collections.IEnumerator
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Collections.IEnumerator inner;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Aspose.Cells.GridDesktop.Worksheet worksheet;
        internal CellEnumerator(Aspose.Cells.GridDesktop.Worksheet worksheet, System.Collections.IEnumerator inner)
        {
            this.inner = inner;
            this.worksheet = worksheet;
        }
        public object Current
        {
            // A new GridCell is built on every read, so two reads at the same position return
            // distinct objects; the cast throws if the wrapped item is not a CellEditor.
            get { return new GridCell(worksheet, (CellEditor)inner.Current); }
        }
        public bool MoveNext()
        {
            return inner.MoveNext();
        }
        public void Reset()
        {
            inner.Reset();
        }
    }
}
