/// <summary>
/// Writes an IntArrayTable as 25 Int32 values, the first five entries of each of its first five
/// rows, in row order.
/// </summary>
internal sealed class GridWriter : BinaryWritableBase
{
    internal override void WriteTo(KindedBase source, System.IO.BinaryWriter writer)
    {
        IntArrayTable table = (IntArrayTable)(object)source;
        int[][] rows = table.GetRows();
        for (int i = 0; i < 5; i++)
        {
            int[] row = rows[i];
            for (int j = 0; j < 5; j++)
            {
                writer.Write(row[j]);
            }
        }
    }
}
