/*
 * Builds the outline of a callout shape (a rectangle body plus a triangular pointer whose tip sits
 * at a point given by two adjustment values) and draws the shape's text inside that body.
 * CreatePath and RenderContent each read the same adjustments from Shape.Format.AdjustValueList,
 * scale them by 21600 into offsets mW/mH, and compute the same angle toward the tip. That angle
 * picks one of eight sectors. CreatePath turns the sector into a seven-point polygon.
 * RenderContent turns the same sector into the text rectangle, shifted the same way as the
 * polygon's body, so text and outline stay aligned as long as both copies of the sector logic
 * match.
 */
using System;

using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Collections;

internal sealed class CalloutShape4 : ShapeBase2
{
    /// <summary>
    /// Returns a closed path fitted to rect. When the tip falls inside rect, the path is a plain
    /// rectangle. Otherwise it is a seven-point polygon: the tip, one base point, four body
    /// corners, the other base point, and back to the tip.
    /// </summary>
    internal override GraphicsPath CreatePath(RectangleF rect)
    {
        // Defaults used when the list holds no matching entries; they put the tip slightly right
        // of the left edge and below the bottom edge.
        float adjX = 1111f;
        float adjY = 26041f;

        GraphicsPath path = new GraphicsPath();
        ArrayList adjustValues = Shape.Format.AdjustValueList;


        float mW=0f;
        float mH=0f;
        float rotation=0f;

        PointF[] allPoints;

        if (adjustValues.Count > 0)
        {
            // Only entries with index 0x147 or 0x148 are used; if an index repeats, the last entry
            // in the list wins.
            foreach (ShapeAdjustment adjitem in adjustValues)
            {
                if (adjitem.GetAdjIndex() == 0x147)
                {
                    adjX = Convert.ToSingle((adjitem.GetAdjValue()));
                }
                if (adjitem.GetAdjIndex() == 0x148)
                {
                    adjY = Convert.ToSingle((adjitem.GetAdjValue()));
                }
            }

            // mW and mH are unsigned distances; the signs stay in adjX/adjY, and the branches
            // below test those signs. Example: width 100 and adjX 1111 give mW = 100 * 1111 /
            // 21600 ≈ 5.14.
            mW = Math.Abs((rect.Width) * (adjX / 21600));
            mH = Math.Abs((rect.Height) * (adjY / 21600));

            // When both adjustments are positive and the tip lies within the rectangle, there is
            // no pointer to draw, so the path is just the rectangle. This early return only
            // happens when the list is non-empty.
            if (adjX > 0 && adjY > 0 && mW <= rect.Width && mH <= rect.Height)
            {
                path.AddRectangle(rect);
                return path;
            }
        }
        else
        {
            // With the defaults, mH is about 1.2056 times the height, so the tip is always below
            // the body and the polygon path is always taken.
            adjX = 1111f;
            adjY = 26041f;
            mW = rect.Width * Math.Abs(adjX / 21600);
            mH = rect.Height * Math.Abs(adjY / 21600);

        }

        // hwptg is the angle, in degrees, between the vertical and the rectangle's diagonal. A 100
        // x 50 rect gives atan(2) ≈ 63.43. It sets the sector limits 90 ± hwptg and 270 ± hwptg
        // used below.
        float hwptg = (float)(Math.Atan(rect.Width / rect.Height) * 180 / Math.PI);
        rotation = 0f;
        // rotation is the direction of the tip, in degrees from 0 to 360, measured from the
        // rectangle's centre or corner depending on the sign case. Only its sector matters later.
        if ((adjX > 0) && (adjY > 0))
        {
            // Tip below the bottom edge and left of centre: 90 plus the angle from the vertical
            // centre line. Example: 100 x 50 with the defaults gives mW 5.14 and mH 60.28, so 90 +
            // atan(44.86 / 35.28) ≈ 141.8.
            if (mW < (rect.Width / 2) && mH > rect.Height)
            {
                rotation = 90 + (float)(Math.Atan((rect.Width / 2 - mW) / (mH - rect.Height / 2)) * 180 / Math.PI);
            }
            else if (mW > rect.Width && mH < rect.Height / 2)
            {
                // Tip right of the right edge and above the centre: the angle is measured down
                // from 360.
                rotation = 360 - (float)(Math.Atan((rect.Height / 2 - mH) / (mW - rect.Width / 2)) * 180 / Math.PI);
            }
            else
            {
                // All other positive cases use the angle of the tip point from the top-left
                // corner, which falls between 0 and 90.
                rotation = (float)(Math.Atan(mH / mW) * 180 / Math.PI);
            }
        }
        else if (adjX < 0 && adjY > 0)
        {
            // Negative adjX puts the tip left of the body, so the horizontal distance from the
            // centre is W/2 + mW.
            if (mH > rect.Height / 2)
            {
                rotation = 90 + (float)(Math.Atan((rect.Width / 2 + mW) / (mH - rect.Height / 2)) * 180 / Math.PI);
            }
            else
            {
                rotation = 180 + (float)(Math.Atan((rect.Height / 2 - mH) / (mW + rect.Width / 2)) * 180 / Math.PI);
            }
        }
        else if (adjX < 0 && adjY < 0)
        {
            // Tip above and to the left: always in the 180 to 270 range.
            rotation = 180 + (float)(Math.Atan((rect.Height / 2 + mH) / (mW + rect.Width / 2)) * 180 / Math.PI);
        }
        else if (mW > rect.Width / 2)
        {
            rotation = 360 - (float)(Math.Atan((rect.Height / 2 + mH) / (mW - rect.Width / 2)) * 180 / Math.PI);
        }
        else
        {
            rotation = 180 + (float)(Math.Atan((rect.Height / 2 + mH) / (rect.Width / 2 - mW)) * 180 / Math.PI);
        }

        // Index 0 is always the tip. Indices 1 and 6 are the pointer's base on one body edge,
        // placed at fixed fractions (0.17/0.42 or 0.58/0.83) of that edge. Indices 2 to 5 are the
        // body corners in drawing order.
        allPoints = new PointF[7];
        // Sector from 0 to 90 − hwptg: the pointer leaves the right edge, with its base at 0.83
        // and 0.58 of the height.
        if ((rotation >= 0 && rotation < 90 - hwptg))
        {
            allPoints[0] = new PointF(rect.X + mW, rect.Y + mH);
            allPoints[1] = new PointF(rect.X + rect.Width, rect.Y + rect.Height * 0.83f);
            allPoints[2] = new PointF(rect.X + rect.Width, rect.Y + rect.Height);
            allPoints[3] = new PointF(rect.X, rect.Y + rect.Height);
            allPoints[4] = new PointF(rect.X, rect.Y);
            allPoints[5] = new PointF(rect.X + rect.Width, rect.Y);
            allPoints[6] = new PointF(rect.X + rect.Width, rect.Y + rect.Height * 0.58f);
        }
        else if (rotation >= (90 - hwptg) && rotation < 90)
        {
            allPoints[0] = new PointF(rect.X + mW, rect.Y + mH);
            allPoints[1] = new PointF(rect.X + rect.Width * 0.58f, rect.Y + rect.Height);
            allPoints[2] = new PointF(rect.X, rect.Y + rect.Height);
            allPoints[3] = new PointF(rect.X, rect.Y);
            allPoints[4] = new PointF(rect.X + rect.Width, rect.Y);
            allPoints[5] = new PointF(rect.X + rect.Width, rect.Y + rect.Height);
            allPoints[6] = new PointF(rect.X + rect.Width * 0.83f, rect.Y + rect.Height);
        }
        else if (rotation >= 90 && rotation <= 90 + hwptg)
        {
            // Sector from 90 to 90 + hwptg: the pointer leaves the bottom edge near the left. With
            // a negative adjX, the tip is pinned to rect.X and the body is moved right by mW, so
            // the path reaches mW past rect's right side. The default 100 x 50 example (rotation ≈
            // 141.8 ≤ 153.43) takes the else branch.
            if (adjX < 0)
            {
                float left = mW;
                allPoints[0] = new PointF(rect.X, mH + rect.Y);
                allPoints[1] = new PointF(left + 0.17f * rect.Width + rect.X, rect.Height + rect.Y);
                allPoints[2] = new PointF(left + rect.X, rect.Height + rect.Y);
                allPoints[3] = new PointF(left + rect.X, rect.Y);
                allPoints[4] = new PointF(left + rect.Width + rect.X, rect.Y);
                allPoints[5] = new PointF(left + rect.Width + rect.X, rect.Height + rect.Y);
                allPoints[6] = new PointF(left + 0.42f * rect.Width + rect.X, rect.Height + rect.Y);
            }
            else
            {
                allPoints[0] = new PointF(rect.X + mW, mH + rect.Y);
                allPoints[1] = new PointF(0.17f * rect.Width + rect.X, rect.Height + rect.Y);
                allPoints[2] = new PointF(rect.X, rect.Height + rect.Y);
                allPoints[3] = new PointF(rect.X, rect.Y);
                allPoints[4] = new PointF(rect.Width + rect.X, rect.Y);
                allPoints[5] = new PointF(rect.Width + rect.X, rect.Height + rect.Y);
                allPoints[6] = new PointF(0.42f * rect.Width + rect.X, rect.Height + rect.Y);
            }
        }
        else if (rotation >= (90 + hwptg) && rotation < 180)
        {
            // Tip to the left: the tip stays on rect.X, the body shifts right by mW, and the base
            // sits on the body's left edge at 0.58 and 0.83 of the height.
            float left = mW;
            allPoints[0] = new PointF(rect.X, mH + rect.Y);
            allPoints[1] = new PointF(left + rect.X, rect.Height * 0.58f + rect.Y);
            allPoints[2] = new PointF(left + rect.X, rect.Y);
            allPoints[3] = new PointF(left + rect.Width + rect.X, rect.Y);
            allPoints[4] = new PointF(left + rect.Width + rect.X, rect.Y + rect.Height);
            allPoints[5] = new PointF(left + rect.X, rect.Height + rect.Y);
            allPoints[6] = new PointF(left + rect.X, rect.Height * 0.83f + rect.Y);
        }
        else if (rotation >= 180 && rotation <= 180 + (90 - hwptg))
        {
            // Negative adjY also places the tip above the body, so the body shifts down by mH as
            // well as right by mW, and the tip sits at rect's top-left corner.
            if (adjY < 0)
            {
                float left = mW;
                float top = mH;
                allPoints[0] = new PointF(rect.X, rect.Y);
                allPoints[1] = new PointF(left + rect.X, rect.Height * 0.17f + top + rect.Y);
                allPoints[2] = new PointF(left + rect.X, top + rect.Y);
                allPoints[3] = new PointF(left + rect.Width + rect.X, top + rect.Y);
                allPoints[4] = new PointF(left + rect.Width + rect.X, rect.Y + rect.Height + mH);
                allPoints[5] = new PointF(left + rect.X, mH + rect.Height + rect.Y);
                allPoints[6] = new PointF(left + rect.X, rect.Height * 0.42f + top + rect.Y);
            }
            else
            {
                float left = mW;
                allPoints[0] = new PointF(rect.X, mH + rect.Y);
                allPoints[1] = new PointF(left + rect.X, rect.Height * 0.17f + rect.Y);
                allPoints[2] = new PointF(left + rect.X, rect.Y);
                allPoints[3] = new PointF(left + rect.Width + rect.X, rect.Y);
                allPoints[4] = new PointF(left + rect.Width + rect.X, rect.Y + rect.Height);
                allPoints[5] = new PointF(left + rect.X, rect.Height + rect.Y);
                allPoints[6] = new PointF(left + rect.X, rect.Height * 0.42f + rect.Y);
            }

        }
        else if (rotation >= 180 + (90 - hwptg) && rotation < 270)
        {
            // Pointer on the top edge near the left. The body shifts down by mH and, when adjX is
            // negative, also right by mW.
            if (adjX < 0)
            {
                float left = mW;
                float top = mH;
                allPoints[0] = new PointF(rect.X, rect.Y);
                allPoints[1] = new PointF(left + 0.42f * rect.Width + rect.X, top + rect.Y);
                allPoints[2] = new PointF(left + rect.Width + rect.X, top + rect.Y);
                allPoints[3] = new PointF(left + rect.Width + rect.X, top + rect.Height + rect.Y);
                allPoints[4] = new PointF(left + rect.X, rect.Y + rect.Height + top);
                allPoints[5] = new PointF(left + rect.X, top + rect.Y);
                allPoints[6] = new PointF(left + 0.17f * rect.Width + rect.X, top + rect.Y);
            }
            else
            {
                float top = mH;
                allPoints[0] = new PointF(rect.X + mW, rect.Y);
                allPoints[1] = new PointF(rect.Width * 0.42f + rect.X, top + rect.Y);
                allPoints[2] = new PointF(rect.Width + rect.X, top + rect.Y);
                allPoints[3] = new PointF(rect.Width + rect.X, top + rect.Height + rect.Y);
                allPoints[4] = new PointF(rect.X, rect.Y + top + rect.Height);
                allPoints[5] = new PointF(rect.X, top + rect.Y);
                allPoints[6] = new PointF(rect.Width * 0.17f + rect.X, top + rect.Y);
            }

        }
        else if (rotation >= 270 && rotation <= 270 + hwptg)
        {
            // Sector from 270 to 270 + hwptg: the pointer leaves the top edge near the right, at
            // 0.58 and 0.83 of the width, with the body shifted down by mH.
            if (mW > rect.Width)
            {
                float top = mH;
                allPoints[0] = new PointF(rect.X + mW, rect.Y);
                allPoints[1] = new PointF(rect.Width * 0.83f + rect.X, top + rect.Y);
                allPoints[2] = new PointF(rect.Width + rect.X, top + rect.Y);
                allPoints[3] = new PointF(rect.Width + rect.X, top + rect.Height + rect.Y);
                allPoints[4] = new PointF(rect.X, rect.Y + top + rect.Height);
                allPoints[5] = new PointF(rect.X, top + rect.Y);
                allPoints[6] = new PointF(rect.Width * 0.58f + rect.X, top + rect.Y);
            }
            else
            {
                float top = mH;
                allPoints[0] = new PointF(rect.X + mW, rect.Y);
                allPoints[1] = new PointF(rect.Width * 0.83f + rect.X, top + rect.Y);
                allPoints[2] = new PointF(rect.Width + rect.X, top + rect.Y);
                allPoints[3] = new PointF(rect.Width + rect.X, top + rect.Height + rect.Y);
                allPoints[4] = new PointF(rect.X, rect.Y + top + rect.Height);
                allPoints[5] = new PointF(rect.X, top + rect.Y);
                allPoints[6] = new PointF(rect.Width * 0.58f + rect.X, top + rect.Y);
            }

        }
        else if (rotation >= (270 + hwptg) && rotation <= 360)
        {
            // Last sector: the pointer leaves the right edge near the top. With a negative adjY,
            // the body shifts down by mH and the tip sits on rect's top.
            if (adjY < 0)
            {
                float top = mH;
                allPoints[0] = new PointF(rect.X + mW, rect.Y);
                allPoints[1] = new PointF(rect.Width + rect.X, rect.Height * 0.42f + top + rect.Y);
                allPoints[2] = new PointF(rect.Width + rect.X, rect.Height + top + rect.Y);
                allPoints[3] = new PointF(rect.X, top + rect.Height + rect.Y);
                allPoints[4] = new PointF(rect.X, rect.Y + top);
                allPoints[5] = new PointF(rect.Width + rect.X, top + rect.Y);
                allPoints[6] = new PointF(rect.Width + rect.X, top + rect.Height * 0.17f + rect.Y);
            }
            else
            {
                allPoints[0] = new PointF(rect.X + mW, rect.Y + mH);
                allPoints[1] = new PointF(rect.Width + rect.X, rect.Height * 0.42f + rect.Y);
                allPoints[2] = new PointF(rect.Width + rect.X, rect.Height + rect.Y);
                allPoints[3] = new PointF(rect.X, rect.Height + rect.Y);
                allPoints[4] = new PointF(rect.X, rect.Y);
                allPoints[5] = new PointF(rect.Width + rect.X, rect.Y);
                allPoints[6] = new PointF(rect.Width + rect.X, rect.Height * 0.17f + rect.Y);
            }

        }

        // The seven lines visit the points in array order and return to the tip, so the order set
        // above determines the outline's winding.
        path.AddLine(allPoints[0], allPoints[1]);
        path.AddLine(allPoints[1], allPoints[2]);
        path.AddLine(allPoints[2], allPoints[3]);
        path.AddLine(allPoints[3], allPoints[4]);
        path.AddLine(allPoints[4], allPoints[5]);
        path.AddLine(allPoints[5], allPoints[6]);
        path.AddLine(allPoints[6], allPoints[0]);

        path.CloseFigure();
        return path;
    }

    /// <summary>
    /// Draws the shape's text inside the callout body. It uses Shape's own size and position rather
    /// than a passed rectangle, and reruns the sector logic from CreatePath to find where the body
    /// sits.
    /// </summary>
    internal override void RenderContent()
    {
        // Sets the canvas drawing style before any measurement or drawing on Canvas.
        Canvas.SetDrawingStyle();

        float adjX = 1111f;
        float adjY = 26041f;
        float mW = 0f;
        float mH = 0f;

        ArrayList adjustValues = Shape.Format.AdjustValueList;
        if (adjustValues.Count > 0)
        {
            foreach (ShapeAdjustment adjitem in adjustValues)
            {
                if (adjitem.GetAdjIndex() == 0x147)
                {
                    adjX = Convert.ToSingle((adjitem.GetAdjValue()));
                }
                if (adjitem.GetAdjIndex() == 0x148)
                {
                    adjY = Convert.ToSingle((adjitem.GetAdjValue()));
                }
            }
            // Same scaling as CreatePath, but based on Shape.GetWidth/GetHeight. With the same
            // sizes, both methods therefore pick the same sector.
            mW = Math.Abs((Shape.GetWidth()) * (adjX / 21600));
            mH = Math.Abs((Shape.GetHeight()) * (adjY / 21600));
        }
        else
        {
            adjX = 1111f;
            adjY = 26041f;
            mW = Shape.GetWidth() * Math.Abs(adjX / 21600);
            mH = Shape.GetHeight() * Math.Abs(adjY / 21600);
        }

        RectangleF drawingRect = new RectangleF();

        float hwptg = (float)(Math.Atan(Shape.GetWidth() / Shape.GetHeight()) * 180 / Math.PI);
        float rotation = 0f;
        // Same rotation rules as CreatePath. There is no inside-the-body early return here, but
        // that case yields a rotation between 0 and 90 and so falls to the unshifted bounds below.
        if ((adjX > 0) && (adjY > 0))
        {
            if (mW < (Shape.GetWidth() / 2) && mH > Shape.GetHeight())
            {
                rotation = 90 + (float)(Math.Atan((Shape.GetWidth() / 2 - mW) / (mH - Shape.GetHeight() / 2)) * 180 / Math.PI);
            }
            else if (mW > Shape.GetWidth() && mH < Shape.GetHeight() / 2)
            {
                rotation = 360 - (float)(Math.Atan((Shape.GetHeight() / 2 - mH) / (mW - Shape.GetWidth() / 2)) * 180 / Math.PI);
            }
            else
            {
                rotation = (float)(Math.Atan(mH / mW) * 180 / Math.PI);
            }
        }
        else if (adjX < 0 && adjY > 0)
        {
            if (mH > Shape.GetHeight() / 2)
            {
                rotation = 90 + (float)(Math.Atan((Shape.GetWidth() / 2 + mW) / (mH - Shape.GetHeight() / 2)) * 180 / Math.PI);
            }
            else
            {
                rotation = 180 + (float)(Math.Atan((Shape.GetHeight() / 2 - mH) / (mW + Shape.GetWidth() / 2)) * 180 / Math.PI);
            }
        }
        else if (adjX < 0 && adjY < 0)
        {
            rotation = 180 + (float)(Math.Atan((Shape.GetHeight() / 2 + mH) / (mW + Shape.GetWidth() / 2)) * 180 / Math.PI);
        }
        else if (mW > Shape.GetWidth() / 2)
        {
            rotation = 360 - (float)(Math.Atan((Shape.GetHeight() / 2 + mH) / (mW - Shape.GetWidth() / 2)) * 180 / Math.PI);
        }
        else
        {
            rotation = 180 + (float)(Math.Atan((Shape.GetHeight() / 2 + mH) / (Shape.GetWidth() / 2 - mW)) * 180 / Math.PI);
        }

        // The tip is right of or below the body, so the body keeps the shape's own bounds.
        if ((rotation >= 0 && rotation <= 90 - hwptg))
        {
            drawingRect = Shape.GetBounds();
        }
        else if ((rotation > 90 - hwptg && rotation < 90))
        {
            drawingRect = Shape.GetBounds();
        }
        else if ((rotation >= 90 && rotation <= 90 + hwptg))
        {
            // Mirrors the polygon: when the body was shifted right by mW, the text box moves right
            // by the same amount and keeps its size.
            if (adjX < 0)
            {
                float left = mW;
                drawingRect = new RectangleF(Shape.GetLeft() + left, Shape.GetTop(), Shape.GetBounds().Width, Shape.GetBounds().Height);
            }
            else
            {

                drawingRect = Shape.GetBounds();
            }
        }

        else if (rotation >= (90 + hwptg) && rotation < 180)
        {
            float left = mW;
            drawingRect = new RectangleF(Shape.GetLeft() + left, Shape.GetTop(), Shape.GetBounds().Width, Shape.GetBounds().Height);
        }
        else if (rotation >= 180 && rotation <= 180 + (90 - hwptg))
        {
            if (adjY < 0)
            {
                // Tip above and left: the text box moves right by mW and down by mH to match the
                // shifted body.
                float left = mW;
                float top = mH;
                drawingRect = new RectangleF(Shape.GetLeft() + left, Shape.GetTop() + top, Shape.GetBounds().Width, Shape.GetBounds().Height);
            }
            else
            {
                float left = mW;
                drawingRect = new RectangleF(Shape.GetLeft() + left, Shape.GetTop(), Shape.GetBounds().Width, Shape.GetBounds().Height);
            }

        }
        else if (rotation >= 180 + (90 - hwptg) && rotation < 270)
        {
            if (adjX < 0)
            {
                float left = mW;
                float top = mH;
                drawingRect = new RectangleF(Shape.GetLeft() + left, Shape.GetTop() + top, Shape.GetBounds().Width, Shape.GetBounds().Height);
            }
            else
            {
                // The body sits below a tip that is above it, so only the top moves down by mH.
                float top = mH;

                drawingRect = new RectangleF(Shape.GetLeft(), Shape.GetTop() + top, Shape.GetBounds().Width, Shape.GetBounds().Height);

            }

        }
        else if (rotation >= 270 && rotation <= 270 + hwptg)
        {
            float top = mH;
            drawingRect = new RectangleF(Shape.GetLeft(), Shape.GetTop() + top, Shape.GetBounds().Width, Shape.GetBounds().Height);
        }
        else if (rotation >= 270 + hwptg && rotation <= 360)
        {
            if (adjY < 0)
            {
                float top = mH;
                drawingRect = new RectangleF(Shape.GetLeft(), Shape.GetTop() + top, Shape.GetBounds().Width, Shape.GetBounds().Height);
            }
            else
            {
                drawingRect = Shape.GetBounds();
            }
        }

        // When an outline is drawn, the text box shrinks by half the line weight on every side.
        // For example, weight 2 moves each edge in by 1, so width and height each drop by 2.
        if (!Shape.GetLine().IsNoFill())
            drawingRect.Inflate(-(Shape.GetLine().GetWeight() / 2), -(Shape.GetLine().GetWeight() / 2));

        // f, derived from the font size, is applied differently depending on the text rotation
        // mode and wrap setting.
        float f = CanvasPainter.DivideByFour(Shape.GetFont().Size);
        if (Shape.GetRotateType() == AutoFitMode.R90 || Shape.GetRotateType() == AutoFitMode.R270)
        {
            // For R90/R270, square vertical wrap moves the box right by f. For R0/M180, square
            // horizontal wrap narrows it by f. Other modes are left unchanged.
            if (Shape.GetTextBlock().GetVerticalWrap() == TextWrapType.Square)
                drawingRect.X += f;
        }
        else if (Shape.GetRotateType() == AutoFitMode.R0 || Shape.GetRotateType() == AutoFitMode.M180)
        {
            if (Shape.GetTextBlock().GetHorizontalWrap() == TextWrapType.Square)
                drawingRect.Width -= f;
        }

        // Returns without drawing when the text equals this pooled string.
        if (Shape.GetText().Equals(StringPool.Lookup(-187721542)))
            return;
        CanvasPainter.DrawLabel(Canvas, Shape, drawingRect, Shape.GetText(), Shape.GetTextDirection(), Shape.GetFont(), Shape.GetFontColor(), Shape.GetRotateType(), Shape.GetVerticalAlign());
    }
}
