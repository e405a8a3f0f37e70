/// <summary>
/// Holds a jagged array of rows built once by a caller-supplied factory and hands out runs of
/// consecutive rows, sending range errors to an optional handler or throwing when none is set.
/// </summary>
internal sealed class JaggedRowBuffer<T0> {
    private nCn errorHandler;

    private T0[][] rows;

    internal JaggedRowBuffer(int rowCount, int rowLength, JaggedRowBuffer<T0>.RowsFactory factory) {
        errorHandler = null;

        this.rows = factory.Invoke(rowCount, rowLength);
    }

    public nCn GetErrorHandler() {
        return errorHandler;
    }

    public void SetErrorHandler(nCn handler) {
        errorHandler = handler;
    }

    public T0[][] GetRows(int start, int count) {
        // Example: with 5 rows, start 2 and count 3 passes (2+3=5), while count 4 is reported.
        if (start + count > this.rows.Length) {
            if (errorHandler != null) {
                errorHandler.K(vCn.RowRangeOutOfBounds);
            } else {
                throw new System.InvalidOperationException(sFx.O(-747042846));
            }
        }

        // The new outer array refers to the same row arrays as the buffer.
        T0[][] result = new T0[count][];

        for (int index = 0; index < count; index++) {
            result[index] = this.rows[start + index];
        }

        return result;
    }

    internal delegate T0[][] RowsFactory(int rowCount, int rowLength);
}
