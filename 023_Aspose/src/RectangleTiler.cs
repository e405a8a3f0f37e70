/*
 * Splits ImageRegion rectangles into smaller ones. Tile walks the source row by row, emitting
 * tiles of the requested size offset by the source's GetLeft and GetTop, and clips the last column
 * and the last row to the source's extent. Subtract returns the parts of one region left uncovered
 * by another, picking a fixed layout of up to four pieces from how many of the subtrahend's
 * corners the minuend contains. GetCorners supplies those corners in the order that Subtract
 * indexes, and RegionCollector drops pieces without positive size.
 */
using System;
using System.Collections.Generic;

internal sealed class RectangleTiler
{
    /// <summary>
    /// Gathers Subtract's pieces, keeping one only when both its c() and t() are positive, so zero
    /// or negative sized strips from the fixed layouts are not returned.
    /// </summary>
    private sealed class RegionCollector
    {
        private readonly List<ImageRegion> regions = new List<ImageRegion>();

        /// <summary>
        /// Returns the list itself, not a copy.
        /// </summary>
        public List<ImageRegion> GetRegions()
        {
            return regions;
        }

        public void Add(ImageRegion region)
        {
            if (region.c() > 0 && region.t() > 0)
            {
                regions.Add(region);
            }
        }
    }

    /// <summary>
    /// For example, a source with c() 10 and t() 5 and a tile with c() 4 and t() 3 give a first row
    /// of tiles 4, 4 and 2 wide and 3 high, then a second row of the same widths 2 high: six tiles.
    /// A source whose c() times t() is not positive gives an empty list.
    /// </summary>
    public static List<ImageRegion> Tile(ImageRegion source, ImageRegion tile)
    {
        int x = 0;
        int y = 0;
        List<ImageRegion> tiles = new List<ImageRegion>();
        int coveredArea = 0;
        int totalWidth = source.c();
        int totalHeight = source.t();
        int totalArea = totalWidth * totalHeight;
        int tileWidth;
        // Ends once the summed area of emitted tiles reaches the source area, which happens right
        // after the last tile of the last row.
        while (coveredArea < totalArea)
        {
            // Recomputed on each pass because the previous pass may have clipped tileWidth for the
            // last column or tileHeight for the last row.
            tileWidth = Math.Min(source.c(), tile.c());
            int tileHeight = Math.Min(source.t(), tile.t());
            if (x + tileWidth > totalWidth)
            {
                tileWidth = totalWidth - x;
            }

            if (y + tileHeight > totalHeight)
            {
                tileHeight = totalHeight - y;
            }

            tiles.Add(new ImageRegion(x + source.GetLeft(), y + source.GetTop(), tileWidth, tileHeight));
            bool rowDone = false;
            // At the last column x returns to 0 and the row is done; otherwise x moves right by
            // the width of the tile just emitted.
            if (x + tileWidth >= totalWidth)
            {
                tileWidth = totalWidth - x;
                x = 0;
                rowDone = true;
            }
            else
            {
                x += tileWidth;
            }

            // y advances only after a full row, by the clipped height of that row's tiles.
            if (rowDone)
            {
                if (y + tileHeight >= totalHeight)
                {
                    tileHeight = totalHeight - y;
                }

                y += tileHeight;
            }

            // Adds the clipped area of the tile just emitted; in the example above the six tiles
            // add 12, 12, 6, 8, 8 and 4, reaching 50.
            coveredArea += tileWidth * tileHeight;
        }

        return tiles;
    }

    /// <summary>
    /// Returns the parts of the minuend not covered by the subtrahend. The result is empty when
    /// either region is empty, when v reports no overlap, or when d holds for the subtrahend against
    /// the minuend.
    /// </summary>
    public static List<ImageRegion> Subtract(ImageRegion minuend, ImageRegion subtrahend)
    {
        RegionCollector collector = new RegionCollector();
        if (minuend.IsEmpty || subtrahend.IsEmpty || !minuend.v(subtrahend) || subtrahend.d(minuend))
        {
            return collector.GetRegions();
        }

        // Counts the subtrahend's corners that the minuend contains; the count picks the layout
        // below and the index of each contained corner picks the variant.
        Extent[] subtrahendCorners = GetCorners(subtrahend);
        int insideCount = 0;
        foreach (Extent corner in subtrahendCorners)
        {
            if (minuend.Contains(corner))
            {
                insideCount++;
            }
        }

        switch (insideCount)
        {
            // Here the test is reversed: the minuend's corners are checked against a copy of the
            // subtrahend built with c() and t() one larger, so corners at the edge of that extent
            // still count.
            case 0:
                {
                    Extent[] minuendCorners = GetCorners(minuend);
                    int coveredCount = 0;
                    ImageRegion enlarged = new ImageRegion(subtrahend.n(), subtrahend.B(), subtrahend.c() + 1, subtrahend.t() + 1);
                    foreach (Extent corner in minuendCorners)
                    {
                        if (enlarged.Contains(corner))
                        {
                            coveredCount++;
                        }
                    }

                    // With no minuend corner covered, a subtrahend.n() greater than minuend.n()
                    // gives two pieces of the minuend's full t(), from minuend.n() to
                    // subtrahend.n() and from subtrahend.b() to minuend.b(); otherwise two pieces
                    // of full c(), from minuend.B() to subtrahend.B() and from subtrahend.m() to
                    // minuend.m().
                    switch (coveredCount)
                    {
                        case 0:
                            if (subtrahend.n() > minuend.n())
                            {
                                collector.Add(new ImageRegion(minuend.n(), minuend.B(), subtrahend.n() - minuend.n(), minuend.t()));
                                collector.Add(new ImageRegion(subtrahend.b(), minuend.B(), minuend.b() - subtrahend.b(), minuend.t()));
                            }
                            else
                            {
                                collector.Add(new ImageRegion(minuend.n(), minuend.B(), minuend.c(), subtrahend.B() - minuend.B()));
                                collector.Add(new ImageRegion(minuend.n(), subtrahend.m(), minuend.c(), minuend.m() - subtrahend.m()));
                            }

                            break;
                        // Two covered minuend corners leave one piece: corners 0 and 1 both
                        // covered keep the part from subtrahend.m(), 0 alone keeps the part from
                        // subtrahend.b(), 1 alone the part up to subtrahend.n(), and neither the
                        // part up to subtrahend.B().
                        case 2:
                            if (enlarged.Contains(minuendCorners[0]))
                            {
                                if (enlarged.Contains(minuendCorners[1]))
                                {
                                    collector.Add(new ImageRegion(minuend.n(), subtrahend.m(), minuend.c(), minuend.m() - subtrahend.m()));
                                }
                                else
                                {
                                    collector.Add(new ImageRegion(subtrahend.b(), minuend.B(), minuend.b() - subtrahend.b(), minuend.t()));
                                }
                            }
                            else if (enlarged.Contains(minuendCorners[1]))
                            {
                                collector.Add(new ImageRegion(minuend.n(), minuend.B(), subtrahend.n() - minuend.n(), minuend.t()));
                            }
                            else
                            {
                                collector.Add(new ImageRegion(minuend.n(), minuend.B(), minuend.c(), subtrahend.B() - minuend.B()));
                            }

                            break;
                        // Any other number of covered minuend corners, such as 1, 3 or 4, throws.
                        default:
                            throw new Exception(ResourceStrings.GetString(-1405844929));
                    }

                    break;
                }
            // Exactly one contained subtrahend corner gives two pieces; testing corners 0, 1 and
            // 2, and otherwise taking the last one, picks a strip of the minuend's full c() plus a
            // side piece bounded by the subtrahend.
            case 1:
                if (minuend.Contains(subtrahendCorners[0]))
                {
                    collector.Add(new ImageRegion(minuend.n(), minuend.B(), minuend.c(), subtrahend.B() - minuend.B()));
                    collector.Add(new ImageRegion(minuend.n(), subtrahend.B(), subtrahend.n() - minuend.n(), minuend.m() - subtrahend.B()));
                }
                else if (minuend.Contains(subtrahendCorners[1]))
                {
                    collector.Add(new ImageRegion(minuend.n(), minuend.B(), minuend.c(), subtrahend.B() - minuend.B()));
                    collector.Add(new ImageRegion(subtrahend.b(), subtrahend.B(), minuend.b() - subtrahend.b(), minuend.m() - subtrahend.B()));
                }
                else if (minuend.Contains(subtrahendCorners[2]))
                {
                    collector.Add(new ImageRegion(subtrahend.b(), minuend.B(), minuend.b() - subtrahend.b(), subtrahend.m() - minuend.B()));
                    collector.Add(new ImageRegion(minuend.n(), subtrahend.m(), minuend.c(), minuend.m() - subtrahend.m()));
                }
                else
                {
                    collector.Add(new ImageRegion(minuend.n(), minuend.B(), subtrahend.n() - minuend.n(), subtrahend.m() - minuend.B()));
                    collector.Add(new ImageRegion(minuend.n(), subtrahend.m(), minuend.c(), minuend.m() - subtrahend.m()));
                }

                break;
            // Two contained subtrahend corners give three pieces; the pair is found by testing
            // corner 0 and then corner 1, and the last branch handles the case where neither is
            // inside.
            case 2:
                if (minuend.Contains(subtrahendCorners[0]))
                {
                    if (minuend.Contains(subtrahendCorners[1]))
                    {
                        collector.Add(new ImageRegion(minuend.n(), minuend.B(), minuend.c(), subtrahend.B() - minuend.B()));
                        collector.Add(new ImageRegion(minuend.n(), subtrahend.B(), subtrahend.n() - minuend.n(), minuend.m() - subtrahend.B()));
                        collector.Add(new ImageRegion(subtrahend.b(), subtrahend.B(), minuend.b() - subtrahend.b(), minuend.m() - subtrahend.B()));
                    }
                    else
                    {
                        collector.Add(new ImageRegion(minuend.n(), minuend.B(), minuend.c(), subtrahend.B() - minuend.B()));
                        collector.Add(new ImageRegion(minuend.n(), subtrahend.B(), subtrahend.n() - minuend.n(), subtrahend.t()));
                        collector.Add(new ImageRegion(minuend.n(), subtrahend.m(), minuend.c(), minuend.m() - subtrahend.m()));
                    }
                }
                else if (minuend.Contains(subtrahendCorners[1]))
                {
                    collector.Add(new ImageRegion(minuend.n(), minuend.B(), minuend.c(), subtrahend.B() - minuend.B()));
                    collector.Add(new ImageRegion(subtrahend.b(), subtrahend.B(), minuend.b() - subtrahend.b(), subtrahend.t()));
                    collector.Add(new ImageRegion(minuend.n(), subtrahend.m(), minuend.c(), minuend.m() - subtrahend.m()));
                }
                else
                {
                    collector.Add(new ImageRegion(minuend.n(), minuend.B(), subtrahend.n() - minuend.n(), subtrahend.m() - minuend.B()));
                    collector.Add(new ImageRegion(subtrahend.b(), minuend.B(), minuend.b() - subtrahend.b(), subtrahend.m() - minuend.B()));
                    collector.Add(new ImageRegion(minuend.n(), subtrahend.m(), minuend.c(), minuend.m() - subtrahend.m()));
                }

                break;
            // All four corners inside give four pieces: full-c() strips from minuend.B() to
            // subtrahend.B() and from subtrahend.m() to minuend.m(), plus two pieces of the
            // subtrahend's t(), from minuend.n() to subtrahend.n() and from subtrahend.b() to
            // minuend.b().
            case 4:
                collector.Add(new ImageRegion(minuend.n(), minuend.B(), minuend.c(), subtrahend.B() - minuend.B()));
                collector.Add(new ImageRegion(minuend.n(), subtrahend.B(), subtrahend.n() - minuend.n(), subtrahend.t()));
                collector.Add(new ImageRegion(subtrahend.b(), subtrahend.B(), minuend.b() - subtrahend.b(), subtrahend.t()));
                collector.Add(new ImageRegion(minuend.n(), subtrahend.m(), minuend.c(), minuend.m() - subtrahend.m()));
                break;
            // A count of 3 lands here and throws.
            default:
                throw new Exception(ResourceStrings.GetString(-1405844929));
        }

        return collector.GetRegions();
    }

    /// <summary>
    /// Corners come in the order (n, B), (b, B), (b, m), (n, m); Subtract's tests of indices 0, 1
    /// and 2 depend on that order.
    /// </summary>
    private static Extent[] GetCorners(ImageRegion region)
    {
        return new Extent[4]
        {
            new Extent(region.n(), region.B()),
            new Extent(region.b(), region.B()),
            new Extent(region.b(), region.m()),
            new Extent(region.n(), region.m())
        };
    }
}
