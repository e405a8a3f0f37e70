/*
 * Splits rectangles in two ways. TileByBlockSize cuts one rectangle into a grid of blocks no
 * larger than a second one. SubtractRectangle returns strips that cover one rectangle minus the
 * part a second one overlaps. It picks its strip layout from how many target corners lie inside
 * bounds and, when none do, from how many bounds corners lie in the target. Its results are
 * gathered in the nested RectangleCollector.
 */
using System.Collections.Generic;
using Aspose.PSD;

internal sealed partial class RectangleSplitter
{
    /// <summary>
    /// Tiles go left to right, then top to bottom, in initialRect's coordinates, with the last
    /// column and row clipped. Example: a 10x6 rect at 0,0 with a 4x4 original gives 4x4, 4x4 and
    /// 2x4, then 4x2, 4x2 and 2x2; their areas sum to 60, which ends the loop.
    /// </summary>
    public static List<Rectangle> TileByBlockSize(Rectangle initialRect, Rectangle originalRect)
    {
        int width = initialRect.Width;
        int height = initialRect.Height;
        int area = width * height;

        int allroiCount = 0;

        List<Rectangle> rects = new List<Rectangle>();
        int i = 0, j = 0;
        // The loop ends once the summed tile areas reach the rectangle's area; an empty rect
        // returns an empty list.
        while (allroiCount < area)
        {
            // The block size is also capped by initialRect, so a single tile covers it when
            // originalRect is bigger.
            int drawWidth = System.Math.Min(initialRect.Width, originalRect.Width);
            int drawheight = System.Math.Min(initialRect.Height, originalRect.Height);
            if (i + drawWidth > width)
            {
                drawWidth = width - i;
            }
            if (j + drawheight > height)
            {
                drawheight = height - j;
            }
            rects.Add(new Rectangle(i + initialRect.X, j + initialRect.Y, drawWidth, drawheight));
            bool isLastInRow = false;
            // At the end of a row, i goes back to 0 and j moves down by that row's height.
            if (i + drawWidth >= width)
            {
                drawWidth = width - i;
                i = 0;
                isLastInRow = true;
            }
            else
            {
                i += drawWidth;
            }
            if (isLastInRow)
            {
                if (j + drawheight >= height)
                {
                    drawheight = height - j;
                }
                j += drawheight;
            }

            allroiCount += drawWidth * drawheight;
        }

        return rects;
    }

    public static List<Rectangle> SubtractRectangle(Rectangle bounds, Rectangle target)
    {
        byte toCheck;
        RectangleCollector collection = new RectangleCollector();
        // Returns no strips when either rectangle is empty, when they don't meet, or when the
        // target covers all of bounds.
        if (bounds.IsEmpty || target.IsEmpty || !bounds.IntersectsWith(target) || target.Contains(bounds))
        {
            return collection.ToList();
        }
        // Corners come as top-left, top-right, bottom-right, bottom-left, and the branches below
        // rely on that order.
        Point[] pointArray = GetCorners(target);
        byte num = 0;
        Point[] pointArray1 = pointArray;
        for (int i = 0; i < pointArray1.Length; i++)
        {
            if (bounds.Contains(pointArray1[i]))
            {
                num = (byte)(num + 1);
            }
        }

        Point[] corners;
        switch (num)
        {
            // No target corner lies inside bounds, so the target crosses bounds as a band or
            // covers one side of it.
            case 0:
                corners = GetCorners(bounds);
                toCheck = 0;
                // The target grown by one in width and height, tested against the corners of
                // bounds.
                Rectangle rectangle = new Rectangle(target.Left, target.Top, target.Width + 1, target.Height + 1);
                Point[] pointArray2 = corners;
                for (int j = 0; j < pointArray2.Length; j++)
                {
                    if (rectangle.Contains(pointArray2[j]))
                    {
                        toCheck = (byte)(toCheck + 1);
                    }
                }

                switch (toCheck)
                {
                    // No bounds corner lies in the target, so the target is a band across bounds.
                    // If its left edge is right of bounds.Left, it is a vertical band and the left
                    // and right strips remain; otherwise the top and bottom strips remain.
                    case 0:
                        {
                            if (target.Left > bounds.Left)
                            {
                                collection.Add(new Rectangle(bounds.Left, bounds.Top, target.Left - bounds.Left, bounds.Height));
                                collection.Add(new Rectangle(target.Right, bounds.Top, bounds.Right - target.Right, bounds.Height));
                                break;
                            }
                            collection.Add(new Rectangle(bounds.Left, bounds.Top, bounds.Width, target.Top - bounds.Top));
                            collection.Add(new Rectangle(bounds.Left, target.Bottom, bounds.Width, bounds.Bottom - target.Bottom));
                            break;
                        }
                    // Two bounds corners lie in the target, so it covers one side. If neither top
                    // corner is inside, the top strip stays. If only top-right is inside, the left
                    // strip stays; if only top-left, the right strip. If both are inside, the
                    // bottom strip stays.
                    case 2:
                        {
                            if (!rectangle.Contains(corners[0]))
                            {
                                if (!rectangle.Contains(corners[1]))
                                {
                                    collection.Add(new Rectangle(bounds.Left, bounds.Top, bounds.Width, target.Top - bounds.Top));
                                    break;
                                }
                                collection.Add(new Rectangle(bounds.Left, bounds.Top, target.Left - bounds.Left, bounds.Height));
                                break;
                            }
                            if (!rectangle.Contains(corners[1]))
                            {
                                collection.Add(new Rectangle(target.Right, bounds.Top, bounds.Right - target.Right, bounds.Height));
                                break;
                            }
                            collection.Add(new Rectangle(bounds.Left, target.Bottom, bounds.Width, bounds.Bottom - target.Bottom));
                            break;
                        }
                    case 1:
                    default:
                        {
                            throw new System.Exception("cnt should only be 0 or 2");
                        }
                }

                break;
            // One target corner lies inside, giving a full-width strip above or below the target
            // plus a side strip beside it. Example: with only the top-left corner inside, the
            // result is the top strip plus a left strip running from target.Top down.
            case 1:
                if (bounds.Contains(pointArray[0]))
                {
                    collection.Add(new Rectangle(bounds.Left, bounds.Top, bounds.Width, target.Top - bounds.Top));
                    collection.Add(new Rectangle(bounds.Left, target.Top, target.Left - bounds.Left, bounds.Bottom - target.Top));
                }
                else if (bounds.Contains(pointArray[1]))
                {
                    collection.Add(new Rectangle(bounds.Left, bounds.Top, bounds.Width, target.Top - bounds.Top));
                    collection.Add(new Rectangle(target.Right, target.Top, bounds.Right - target.Right, bounds.Bottom - target.Top));
                }
                else if (bounds.Contains(pointArray[2]))
                {
                    collection.Add(new Rectangle(target.Right, bounds.Top, bounds.Right - target.Right, target.Bottom - bounds.Top));
                    collection.Add(new Rectangle(bounds.Left, target.Bottom, bounds.Width, bounds.Bottom - target.Bottom));
                }
                else
                {
                    collection.Add(new Rectangle(bounds.Left, bounds.Top, target.Left - bounds.Left, target.Bottom - bounds.Top));
                    collection.Add(new Rectangle(bounds.Left, target.Bottom, bounds.Width, bounds.Bottom - target.Bottom));
                }
                break;
            // Two target corners lie inside, so one target edge is within bounds and three strips
            // surround the other sides. For example, the top edge gives a top strip plus left and
            // right strips below target.Top.
            case 2:
                if (bounds.Contains(pointArray[0]))
                {
                    if (bounds.Contains(pointArray[1]))
                    {
                        collection.Add(new Rectangle(bounds.Left, bounds.Top, bounds.Width, target.Top - bounds.Top));
                        collection.Add(new Rectangle(bounds.Left, target.Top, target.Left - bounds.Left, bounds.Bottom - target.Top));
                        collection.Add(new Rectangle(target.Right, target.Top, bounds.Right - target.Right, bounds.Bottom - target.Top));
                    }
                    else
                    {
                        collection.Add(new Rectangle(bounds.Left, bounds.Top, bounds.Width, target.Top - bounds.Top));
                        collection.Add(new Rectangle(bounds.Left, target.Top, target.Left - bounds.Left, target.Height));
                        collection.Add(new Rectangle(bounds.Left, target.Bottom, bounds.Width, bounds.Bottom - target.Bottom));
                    }
                }
                else if (bounds.Contains(pointArray[1]))
                {
                    collection.Add(new Rectangle(bounds.Left, bounds.Top, bounds.Width, target.Top - bounds.Top));
                    collection.Add(new Rectangle(target.Right, target.Top, bounds.Right - target.Right, target.Height));
                    collection.Add(new Rectangle(bounds.Left, target.Bottom, bounds.Width, bounds.Bottom - target.Bottom));
                }
                else
                {
                    collection.Add(new Rectangle(bounds.Left, bounds.Top, target.Left - bounds.Left, target.Bottom - bounds.Top));
                    collection.Add(new Rectangle(target.Right, bounds.Top, bounds.Right - target.Right, target.Bottom - bounds.Top));
                    collection.Add(new Rectangle(bounds.Left, target.Bottom, bounds.Width, bounds.Bottom - target.Bottom));
                }
                break;
            // The target lies fully inside, so four strips frame it. Example: bounds 0,0,10,10
            // minus 2,3,4,5 gives 0,0,10,3; 0,3,2,5; 6,3,4,5; and 0,8,10,2, totalling 80, which is
            // 100 minus 20.
            case 4:
                {
                    collection.Add(new Rectangle(bounds.Left, bounds.Top, bounds.Width, target.Top - bounds.Top));
                    collection.Add(new Rectangle(bounds.Left, target.Top, target.Left - bounds.Left, target.Height));
                    collection.Add(new Rectangle(target.Right, target.Top, bounds.Right - target.Right, target.Height));
                    collection.Add(new Rectangle(bounds.Left, target.Bottom, bounds.Width, bounds.Bottom - target.Bottom));
                    break;
                }
            // A count of 3 lands here.
            default:
                {
                    throw new System.Exception("Impossible happen, cnt should between 0 to 4");
                }
        }
        return collection.ToList();
    }

    private static Point[] GetCorners(Rectangle rect)
    {
        Point[] corners = new Point[4];
        corners[0] = new Point(rect.Left, rect.Top);
        corners[1] = new Point(rect.Right, rect.Top);
        corners[2] = new Point(rect.Right, rect.Bottom);
        corners[3] = new Point(rect.Left, rect.Bottom);
        return corners;
    }

    private sealed partial class RectangleCollector
    {
        /// <summary>
        /// Holds the rectangles added by SubtractRectangle, which returns them through ToList.
        /// </summary>
        private readonly List<Rectangle> _rectangles = new List<Rectangle>();
    }
}
