/*
 * Splits a rectangle's size into tiles in row-major order, starting at origin (0,0) whatever the
 * image's own position. Each tile is clipped to the right and bottom edges. The loop stops once
 * the summed tile areas reach the image area, so an empty image yields an empty list.
 */
using System;
using System.Collections.Generic;

using ZenviNor;

internal sealed class RectangleTiler2
{
    public static List<Rectangle> SplitIntoTiles(Rectangle image, Rectangle tile)
    {
        int k;

        List<Rectangle> rect = new List<Rectangle>();

        k = 0;

        int imw = image.Width;
        int imh = image.Height;

        Int32 tx, ty, rw, rh;

        bool continue_line;

        int area = imw * imh;

        tx = 0;
        ty = 0;

        // Example: an image of 10x5 with 4x3 tiles gives (0,0,4,3), (4,0,4,3) and (8,0,2,3) for 30
        // area units, then (0,3,4,2), (4,3,4,2) and (8,3,2,2) reach 50 and stop.
        while (k < area)
        {
            rw = (int)Math.Min(image.Width, tile.Width);
            rh = (int)Math.Min(image.Height, tile.Height);

            if ((tx + rw) > imw)
            {
                rw = imw - tx;
            }
            if ((ty + rh) > imh)
            {
                rh = imh - ty;
            }

            rect.Add(new Rectangle(tx, ty, rw, rh));

            // next origin. Horizontal now.
            continue_line = false;

            // A tile that reaches the right edge ends the row, so x wraps to 0 and the row height
            // is added to y.
            if ((tx + rw) >= imw)
            {
                rw = imw - tx;

                tx = 0;

                continue_line = true;
            }
            else
            {
                tx += rw;
            }

            // and vertical
            if (continue_line)
            {
                if ((ty + rh) >= imh)
                {
                    rh = imh - ty;
                }

                ty += rh;
            }

            // Finally update counter
            k += rw * rh;
        }

        return rect;
    }
}
