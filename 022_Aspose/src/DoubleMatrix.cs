internal sealed partial class DoubleMatrix
{
    readonly int rows;
    readonly int columns;
    double[][] values;
    public DoubleMatrix(int rows, int columns)
    {
        // Each of the rows slots gets its own zeroed array of columns doubles. A negative size
        // throws OverflowException before the fields are set.
        lwn(new double[rows][]);
        for (int i = 0; i < rows; i++)
        {
            lwn()[i] = new double[columns];
        }
        this.rows = rows;
        this.columns = columns;
    }
}
