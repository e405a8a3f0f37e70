using System.Runtime.CompilerServices;
/// <summary>Supports a sparse 2-dimensional array of <typeparamref name="T" />.</summary>
/// <typeparam name="T">The type of value in the array.</typeparam>
internal sealed class SparseMatrix<T> where T : class {
    private LongKeyDictionary<T> cells;
    [IndexerName("AbsoluteIndexer")]
    internal T this[int row, int column] {
        // Until the first value is stored, every read returns null.
        get => this.cells != null ? this.cells[SparseMatrix<T>.GetKey(row, column)] : default(T);
        set {
            // Assigning null is ignored, so a stored cell cannot be cleared through this indexer.
            if (value == null) {
                return;
            }

            if (this.cells == null) {
                this.cells = new LongKeyDictionary<T>();
            }

            this.cells[SparseMatrix<T>.GetKey(row, column)] = value;
        }
    }

    /// <summary>
    /// Long arithmetic avoids int overflow. Row 0, column 0 gives 1048575 * 16411 + 16383 =
    /// 17208180708. Keys stay distinct for columns 0 to 16383, because that column term is always
    /// below the row step of 16411.
    /// </summary>
    private static long GetKey(int row, int column) => ((1048575L - row) * 16411L) + (16383L - column);
}
