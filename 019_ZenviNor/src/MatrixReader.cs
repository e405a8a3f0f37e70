/*
 * Reads 25 Int32 values and stores them row by row as a 5x5 jagged array in a new IntArrayTable;
 * if the stream runs short, ReadInt32 throws EndOfStreamException.
 */
using System.IO;

internal sealed class MatrixReader : RecordParserBase
{
    internal override KindedBase ReadPayload(BinaryReader reader)
    {
        int row, column;
        IntArrayTable table = new IntArrayTable();
        int[][] matrix = new int[5][];
        for (row = 0; row < 5; row++)
        {
            int[] array = new int[5];
            for (column = 0; column < 5; column++)
            {
                array[column] = reader.ReadInt32();
            }

            matrix[row] = array;
        }

        table.SetRows(matrix);
        return table;
    }
}
