/*
 * Holds a binary image as one byte per pixel in row-major order, and only a value of 1 counts as
 * set. FindNext scans for the next set pixel. FindPath walks an outline from a start point and
 * records its vertices, bounding box, length and area in a TracePath, with Majority settling
 * ambiguous turns when the policy asks for it. XorPath then toggles pixels row by row from those
 * vertices. At treats anything outside the map as unset, and the scans and turns rely on that near
 * the edges.
 */
using System;
using System.Runtime.InteropServices;
using ZenviNor.Vectorization.Common;

namespace ZenviNor.Vectorization
{
    [ComVisible(false)]
    public class PixelMap
    {
        public int Width = 0;
        public int Height = 0;
        public byte[] Data = null;
        public PixelMap(int w, int h)
        {
            this.Width = w;
            this.Height = h;
            this.Data = new byte[this.Width * this.Height];
        }

        public PixelMap Copy()
        {
            PixelMap pm = new PixelMap(this.Width, this.Height);
            for (int i = 0; i < this.Size; i++)
            {
                pm.Data[i] = this.Data[i];
            }
            return pm;
        }

        public int Size
        {
            get
            {
                int size = this.Width * this.Height;
                return size;
            }
        }

        public bool At(int x, int y)
        {
            // Out-of-range coordinates yield false rather than throwing, and any byte other than 1
            // reads as unset.
            bool result = x >= 0 && x < this.Width && y >= 0 && y < this.Height && this.Data[this.Width * y + x] == 1;
            return result;
        }

        public Point2I Index(int i)
        {
            // Inverse of Width * y + x: with Width 5, index 13 gives y 2 and x 3.
            int y = i / this.Width;
            Point2I result = new Point2I(i - y * this.Width, y);
            return result;
        }

        public void Flip(int x, int y)
        {
            // Coordinates must lie inside the map, since the index below is written without a
            // bounds check.
            if (this.At(x, y))
            {
                this.Data[this.Width * y + x] = 0;
                return;
            }
            this.Data[this.Width * y + x] = 1;
        }

        public bool Majority(int x, int y)
        {
            // Samples square rings of growing size (i = 2, 3, 4) around (x, y), adding 1 for each
            // set pixel and subtracting 1 for each unset or outside pixel. The first ring with a
            // nonzero balance decides, and a tie on all three rings returns false.
            for (int i = 2; i < 5; i++)
            {
                int ct = 0;
                // For i = 2, a runs from -1 to 1, so the ring casts 12 votes, and their sum can be
                // 0.
                for (int a = -i + 1; a <= i - 1; a++)
                {
                    ct += (this.At(x + a, y + i - 1) ? 1 : -1);
                    ct += (this.At(x + i - 1, y + a - 1) ? 1 : -1);
                    ct += (this.At(x + a - 1, y - i) ? 1 : -1);
                    ct += (this.At(x - i, y + a) ? 1 : -1);
                }
                if (ct > 0)
                {
                    return true;
                }
                if (ct < 0)
                {
                    return false;
                }
            }
            return false;
        }

        public bool FindNext(Point2I point, ref Point2I result)
        {
            // Starts at the point's own index, so a set pixel at the point itself is returned, and
            // the scan wraps across row ends.
            int i = this.Width * point.y + point.x;
            while (i < this.Size && this.Data[i] != 1)
            {
                i++;
            }
            bool result2;
            // On failure result is left untouched.
            if (i >= this.Size)
            {
                result2 = false;
            }
            else
            {
                result = this.Index(i);
                result2 = true;
            }
            return result2;
        }

        public TracePath FindPath(TurnPolicy turnPolicy, Point2I point)
        {
            TracePath retValue = new TracePath();
            int x = point.x;
            int y = point.y;
            int dirX = 0;
            int dirY = 1;
            // The sign depends only on whether the start pixel is set; the Black and White
            // policies compare against it below.
            retValue.sign = (this.At(point.x, point.y) ? StringTable.GetString(-934068077) : StringTable.GetString(-934207921));
            for (; ; )
            {
                retValue.pt.Add(new Point2I(x, y));
                if (x > retValue.maxX)
                {
                    retValue.maxX = x;
                }
                if (x < retValue.minX)
                {
                    retValue.minX = x;
                }
                if (y > retValue.maxY)
                {
                    retValue.maxY = y;
                }
                if (y < retValue.minY)
                {
                    retValue.minY = y;
                }
                retValue.len++;
                x += dirX;
                y += dirY;
                // Only vertical steps change area: stepping from (2, 0) with direction (0, 1)
                // lands on (2, 1) and subtracts 2.
                retValue.area -= x * dirY;
                // The loop ends only on returning to the starting vertex.
                if (x == point.x && y == point.y)
                {
                    break;
                }
                // l and r flank the next step; with direction (0, 1) they are (x, y) and (x - 1,
                // y), because C# integer division truncates toward zero.
                bool l = this.At(x + (dirX + dirY - 1) / 2, y + (dirY - dirX - 1) / 2);
                bool r = this.At(x + (dirX - dirY - 1) / 2, y + (dirY + dirX - 1) / 2);
                // Only r set is the ambiguous case resolved by TurnPolicy. Both set rotates (dirX,
                // dirY) to (-dirY, dirX), neither set rotates it to (dirY, -dirX), and only l set
                // keeps the direction.
                if (r && !l)
                {
                    bool left = turnPolicy == TurnPolicy.Right
                        || (turnPolicy == TurnPolicy.Black && retValue.sign == StringTable.GetString(-934068077))
                        || (turnPolicy == TurnPolicy.White && retValue.sign == StringTable.GetString(-934207921))
                        || (turnPolicy == TurnPolicy.Majority && this.Majority(x, y))
                        || (turnPolicy == TurnPolicy.Minority && !this.Majority(x, y));
                    if (left)
                    {
                        int tmp = dirX;
                        dirX = -dirY;
                        dirY = tmp;
                    }
                    else
                    {
                        int tmp2 = dirX;
                        dirX = dirY;
                        dirY = -tmp2;
                    }
                }
                else if (r)
                {
                    int tmp3 = dirX;
                    dirX = -dirY;
                    dirY = tmp3;
                }
                else if (!l)
                {
                    int tmp4 = dirX;
                    dirX = dirY;
                    dirY = -tmp4;
                }
            }
            return retValue;
        }

        public void XorPath(TracePath path)
        {
            int y1 = path.pt[0].y;
            int len = path.len;
            // Each vertical step between recorded vertices toggles row min(y1, y2) from the new
            // vertex's x up to maxX - 1; horizontal steps toggle nothing.
            for (int i = 1; i < len; i++)
            {
                int x = path.pt[i].x;
                int y2 = path.pt[i].y;
                if (y2 != y1)
                {
                    int minY = (y1 < y2) ? y1 : y2;
                    int maxX = path.maxX;
                    // Example: a step from (3, 4) to (3, 5) with maxX 7 flips (3, 4) through (6,
                    // 4).
                    for (int j = x; j < maxX; j++)
                    {
                        this.Flip(j, minY);
                    }
                    y1 = y2;
                }
            }
        }
    }
}
