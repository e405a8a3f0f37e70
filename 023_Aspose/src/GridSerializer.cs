/*
 * Serializes a matrix record as 25 Int32 values, five rows of five, written row by row.
 */
using System.Runtime.CompilerServices;
using System.IO;

internal sealed class GridSerializer : RecordWriterBase2 
{
    public GridSerializer() 
    {
    }

    internal override void Write(Record3 record, BinaryWriter writer) 
    {
        int[][] rows = ((MatrixData)record).lky();
        // The bounds are fixed at five, so every row must hold at least five entries.
        for (int rowIndex = 0; rowIndex < 5; rowIndex++) 
        {
            int[] row = rows[rowIndex];
            for (int column = 0; column < 5; column++) 
            {
                writer.Write(row[column]);
            }
        }
    }
}
