/*
 * Splits a Tensor into a grid of tiles. Each tile is the block that euzr returns for an x range, a
 * y range and a third range. Tile positions step by bncc, span bncd and start bnce before the
 * edge, and are clamped to the data bounds. GetTile reads the grid, so PartitionTiles must run
 * first.
 */
using System;

internal sealed class TileGrid2<T> : FilterBase3<T> where T : struct
{
	private T[,][] tiles;

	internal TileGrid2(int width, int height) : this(width, height, 0)
	{
	}

	internal TileGrid2(int width, int height, int overlap) : base(width, height, overlap)
	{
	}

	internal override void Compute(Tensor<T> binder)
	{
		if (binder == null)
			throw new ArgumentNullException(StringTable2.Lookup(-2076919209));

		// The third range covers every index from 0 to ecvi − 1.
		PartitionTiles(binder, new rrg(0, binder.ecvi() - 1));
	}

	internal void PartitionTiles(Tensor<T> binder, rrg range)
	{
		if (binder == null)
			throw new ArgumentNullException(StringTable2.Lookup(-2076919220));

		if (binder.ecvl() == 0)
			throw new ArgumentException(StringTable2.Lookup(-2076919175));

		// Both range ends must be non-negative and below ecvi, and dtjz must also be below ecvi.
		if (range.dtjx() < 0 || range.dtjy() < 0)
			throw new ArgumentException(StringTable2.Lookup(-2076919153));

		if (range.dtjz() >= binder.ecvi())
			throw new ArgumentException(StringTable2.Lookup(-2076919073));

		if (range.dtjx() >= binder.ecvi() || range.dtjy() >= binder.ecvi())
			throw new ArgumentException(StringTable2.Lookup(-2076918520));

		// For example, ecvh 11, bncd 4, bnce 1 and bncc 3 give (11 − 4 + 2) / 3 + 1 = 4 tiles.
		// They start at −1, 2, 5 and 8, which gives the column ranges 0–2, 2–5, 5–8 and 8–10.
		int xTileCount = (binder.ecvh() - bncd() + 2 * bnce()) / bncc() + 1;
		int yTileCount = (binder.ecvj() - bncd() + 2 * bnce()) / bncc() + 1;
		tiles = new T[xTileCount, yTileCount][];

		for (int i = 0; i < xTileCount; i++)
		{
			int column = i * bncc() - bnce();
			// Clamping keeps the edge tiles inside the data, so those tiles can be smaller than
			// bncd.
			rrg x = new rrg(Math.Max(0, column), Math.Min(binder.ecvh(), column + bncd()) - 1);
			for (int j = 0; j < yTileCount; j++)
			{
				int row = j * bncc() - bnce();
				rrg y = new rrg(Math.Max(0, row), Math.Min(binder.ecvj(), row + bncd()) - 1);
				tiles[i, j] = binder.euzr(x, y, range);
			}
		}
	}

	internal T[] GetTile(int x, int y)
	{
		try
		{
			// Before PartitionTiles the grid is null, and the access is reported as a
			// MemberAccessException. Out-of-range indexes are rethrown with a looked-up message.
			return tiles[x, y];
		}
		catch (NullReferenceException)
		{
			throw new System.MemberAccessException(StringTable2.Lookup(-2076918452));
		}
		catch (IndexOutOfRangeException)
		{
			throw new IndexOutOfRangeException(StringTable2.Lookup(-2076918351));
		}
	}
}
