/*
 * Yields the tile field once per band, after LoadTile for rows 0, tileHeight, 2 × tileHeight and
 * so on.
 */
using System.Collections.Generic;

internal sealed partial class RegionSplitter
{
    private IEnumerable<int[,]> DenseRangesIterator()
    {
        region = new TiffFieldSet(0, 0, GetWidth(), tileHeight);
        for (int row = 0; row < GetHeight(); row += tileHeight)
        {
            LoadTile(row);
            yield return tile;
        }
    }
}
