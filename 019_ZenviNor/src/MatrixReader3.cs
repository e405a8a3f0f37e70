/*
 * Reads a 5 by 5 grid of 32-bit integers from the stream, one row at a time. That is 25 values, or
 * 100 bytes. The grid is wrapped in a new section table.
 */
using System.IO;

internal sealed class MatrixReader3
{
    public static SectionTable2 ReadMatrix(BinaryReader reader)
    {
        SectionTable2 table = new SectionTable2();
        int[][] sections = new int[5][];
        for (int i = 0; i < 5; i++)
        {
            int[] row = new int[5];
            for (int j = 0; j < 5; j++)
            {
                row[j] = reader.ReadInt32();
            }
            sections[i] = row;
        }
        table.SetSections(sections);
        return table;
    }
}
