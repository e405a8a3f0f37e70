/*
 * Row and column pair that round-trips through binary streams as two 32-bit integers, row first,
 * so Write and the reading constructor must keep that order.
 */
using System.IO;

internal sealed class CellIndex
{
	internal int Row;

	internal int Column;

	internal CellIndex(int A_0, int A_1)
	{
		Row = A_0;
		Column = A_1;
	}

	internal CellIndex(BinaryReader A_0)
	{
		Row = A_0.ReadInt32();
		Column = A_0.ReadInt32();
	}

	internal void Write(BinaryWriter A_0)
	{
		A_0.Write(Row);
		A_0.Write(Column);
	}
}
