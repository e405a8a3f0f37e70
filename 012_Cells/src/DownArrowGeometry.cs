/// <summary>
/// Builds an 18-point closed polygon inside the given rectangle: a vertical arrow with heads at the
/// top and bottom whose middle widens into a full-width bar. Four lengths drive the shape. Each is
/// either a default fraction of the width or height, or is taken from the shape's adjustment list,
/// where an entry's aygn() id says which length it sets and aygm() gives the value on a 0 to 21600
/// scale. CreatePath picks the lengths from the count and ids of those entries, derives the shaft
/// and bar sizes, then lists the outline from the top tip down the right side and back up the left.
/// </summary>
internal sealed class DownArrowGeometry:ShapeBase2
{
    /// <summary>
    /// Returns a new path on each call; rectangleF supplies both the origin and the size that every
    /// length is scaled against.
    /// </summary>
    internal override System.Drawing.Drawing2D.GraphicsPath CreatePath(System.Drawing.RectangleF rectangleF)
        {
            
        System.Drawing.Drawing2D.GraphicsPath graphicsPaths = new System.Drawing.Drawing2D.GraphicsPath();
        // barTop is the gap from each end to the bar, headHeight the height of each head,
        // headInset the inset of the head's wing tips from the sides, and sideInset the inset of
        // the shaft from the sides.
        float shaftWidth = 0f;
        float innerOffset = 0f;
        float headBase = 0f;
        float barHeight = 0f;
        float barTop = 0f;
        float headInset = 0f;
        float headHeight = 0f;
        float sideInset = 0f;
        // One slot per polygon vertex, filled in outline order below.
        System.Drawing.PointF[] pointFArray = new System.Drawing.PointF[18];
        // Chooses by how many adjustments exist: 1 to 3 are matched by id in a fixed order, 4 are
        // taken by position, and any other count, including 0, uses all defaults.
        switch (Shape.rkv.amgj.Count)
        {
            case 1:
            {
                // Id 327 sets barTop from the height, 328 sets headInset from the width and 329
                // sets headHeight from the height; any other id falls to the last branch and sets
                // sideInset.
                if (((ShapeAdjustment)Shape.rkv.amgj[0]).aygn() == 327)
                {
                    // A value v maps to Height*v/21600, so 10800 on a height of 200 gives 100; the
                    // lengths not named by the entry keep their defaults.
                    barTop = rectangleF.Height*(System.Convert.ToSingle(((ShapeAdjustment)Shape.rkv.amgj[0]).aygm())/21600f);
                    headInset = rectangleF.Width*5200f/21600f;
                    headHeight = rectangleF.Height*2630f/21600f;
                    sideInset = rectangleF.Width*8193f/21600f;
                }
                else if (((ShapeAdjustment)Shape.rkv.amgj[0]).aygn() == 328)
                {
                    // 0.25462964 is 5500/21600, the default barTop written as a ready fraction.
                    barTop = rectangleF.Height*0.25462964f;
                    headInset = rectangleF.Width*System.Convert.ToSingle(((ShapeAdjustment)Shape.rkv.amgj[0]).aygm())/21600f;
                    headHeight = rectangleF.Height*2630f/21600f;
                    sideInset = rectangleF.Width*8193f/21600f;
                }
                else if (((ShapeAdjustment)Shape.rkv.amgj[0]).aygn() == 329)
                {
                    barTop = rectangleF.Height*0.25462964f;
                    headInset = rectangleF.Width*5200f/21600f;
                    headHeight = rectangleF.Height*System.Convert.ToSingle(((ShapeAdjustment)Shape.rkv.amgj[0]).aygm())/21600f;
                    sideInset = rectangleF.Width*8193f/21600f;
                }
                else
                {
                    barTop = rectangleF.Height*0.25462964f;
                    headInset = rectangleF.Width*5200f/21600f;
                    headHeight = rectangleF.Height*2630f/21600f;
                    sideInset = rectangleF.Width*System.Convert.ToSingle(((ShapeAdjustment)Shape.rkv.amgj[0]).aygm())/21600f;
                }
                break;
            }
            case 2:
            {
                // The two entries must appear in ascending id order; any other pair, such as 328
                // before 327, matches no branch and leaves all four lengths at 0.
                if (((ShapeAdjustment)Shape.rkv.amgj[0]).aygn() == 327 && ((ShapeAdjustment)Shape.rkv.amgj[1]).aygn() == 328)
                {
                    barTop = rectangleF.Height*(System.Convert.ToSingle(((ShapeAdjustment)Shape.rkv.amgj[0]).aygm())/21600f);
                    headInset = rectangleF.Width*System.Convert.ToSingle(((ShapeAdjustment)Shape.rkv.amgj[1]).aygm())/21600f;
                    headHeight = rectangleF.Height*2630f/21600f;
                    sideInset = rectangleF.Width*8193f/21600f;
                }
                else if (((ShapeAdjustment)Shape.rkv.amgj[0]).aygn() == 327 && ((ShapeAdjustment)Shape.rkv.amgj[1]).aygn() == 329)
                {
                    barTop = rectangleF.Height*(System.Convert.ToSingle(((ShapeAdjustment)Shape.rkv.amgj[0]).aygm())/21600f);
                    headInset = rectangleF.Width*5200f/21600f;
                    headHeight = rectangleF.Height*System.Convert.ToSingle(((ShapeAdjustment)Shape.rkv.amgj[1]).aygm())/21600f;
                    sideInset = rectangleF.Width*8193f/21600f;
                }
                else if (((ShapeAdjustment)Shape.rkv.amgj[0]).aygn() == 327 && ((ShapeAdjustment)Shape.rkv.amgj[1]).aygn() == 330)
                {
                    barTop = rectangleF.Height*(System.Convert.ToSingle(((ShapeAdjustment)Shape.rkv.amgj[0]).aygm())/21600f);
                    headInset = rectangleF.Width*5200f/21600f;
                    headHeight = rectangleF.Height*2630f/21600f;
                    sideInset = rectangleF.Width*System.Convert.ToSingle(((ShapeAdjustment)Shape.rkv.amgj[1]).aygm())/21600f;
                }
                else if (((ShapeAdjustment)Shape.rkv.amgj[0]).aygn() == 328 && ((ShapeAdjustment)Shape.rkv.amgj[1]).aygn() == 329)
                {
                    barTop = rectangleF.Height*0.25462964f;
                    headInset = rectangleF.Width*System.Convert.ToSingle(((ShapeAdjustment)Shape.rkv.amgj[0]).aygm())/21600f;
                    headHeight = rectangleF.Height*System.Convert.ToSingle(((ShapeAdjustment)Shape.rkv.amgj[1]).aygm())/21600f;
                    sideInset = rectangleF.Width*8193f/21600f;
                }
                else if (((ShapeAdjustment)Shape.rkv.amgj[0]).aygn() == 328 && ((ShapeAdjustment)Shape.rkv.amgj[1]).aygn() == 330)
                {
                    barTop = rectangleF.Height*0.25462964f;
                    headInset = rectangleF.Width*System.Convert.ToSingle(((ShapeAdjustment)Shape.rkv.amgj[0]).aygm())/21600f;
                    headHeight = rectangleF.Height*2630f/21600f;
                    sideInset = rectangleF.Width*System.Convert.ToSingle(((ShapeAdjustment)Shape.rkv.amgj[1]).aygm())/21600f;
                }
                else if (((ShapeAdjustment)Shape.rkv.amgj[0]).aygn() == 329 && ((ShapeAdjustment)Shape.rkv.amgj[1]).aygn() == 330)
                {
                    barTop = rectangleF.Height*0.25462964f;
                    headInset = rectangleF.Width*5200f/21600f;
                    headHeight = rectangleF.Height*System.Convert.ToSingle(((ShapeAdjustment)Shape.rkv.amgj[0]).aygm())/21600f;
                    sideInset = rectangleF.Width*System.Convert.ToSingle(((ShapeAdjustment)Shape.rkv.amgj[1]).aygm())/21600f;
                }
                break;
            }
            case 3:
            {
                // Only four ordered triples are recognised; any other triple leaves all four
                // lengths at 0.
                if (((ShapeAdjustment)Shape.rkv.amgj[0]).aygn() == 327 && ((ShapeAdjustment)Shape.rkv.amgj[1]).aygn() == 328 && ((ShapeAdjustment)Shape.rkv.amgj[2]).aygn() == 329)
                {
                    barTop = rectangleF.Height*(System.Convert.ToSingle(((ShapeAdjustment)Shape.rkv.amgj[0]).aygm())/21600f);
                    headInset = rectangleF.Width*System.Convert.ToSingle(((ShapeAdjustment)Shape.rkv.amgj[1]).aygm())/21600f;
                    headHeight = rectangleF.Height*System.Convert.ToSingle(((ShapeAdjustment)Shape.rkv.amgj[2]).aygm())/21600f;
                    sideInset = rectangleF.Width*8193f/21600f;
                }
                else if (((ShapeAdjustment)Shape.rkv.amgj[0]).aygn() == 327 && ((ShapeAdjustment)Shape.rkv.amgj[1]).aygn() == 329 && ((ShapeAdjustment)Shape.rkv.amgj[2]).aygn() == 330)
                {
                    barTop = rectangleF.Height*(System.Convert.ToSingle(((ShapeAdjustment)Shape.rkv.amgj[0]).aygm())/21600f);
                    headInset = rectangleF.Width*5200f/21600f;
                    headHeight = rectangleF.Height*System.Convert.ToSingle(((ShapeAdjustment)Shape.rkv.amgj[1]).aygm())/21600f;
                    sideInset = rectangleF.Width*System.Convert.ToSingle(((ShapeAdjustment)Shape.rkv.amgj[2]).aygm())/21600f;
                }
                else if (((ShapeAdjustment)Shape.rkv.amgj[0]).aygn() == 328 && ((ShapeAdjustment)Shape.rkv.amgj[1]).aygn() == 329 && ((ShapeAdjustment)Shape.rkv.amgj[2]).aygn() == 330)
                {
                    barTop = rectangleF.Height*0.25462964f;
                    headInset = rectangleF.Width*System.Convert.ToSingle(((ShapeAdjustment)Shape.rkv.amgj[0]).aygm())/21600f;
                    headHeight = rectangleF.Height*System.Convert.ToSingle(((ShapeAdjustment)Shape.rkv.amgj[1]).aygm())/21600f;
                    sideInset = rectangleF.Width*System.Convert.ToSingle(((ShapeAdjustment)Shape.rkv.amgj[2]).aygm())/21600f;
                }
                else if (((ShapeAdjustment)Shape.rkv.amgj[0]).aygn() == 327 && ((ShapeAdjustment)Shape.rkv.amgj[1]).aygn() == 328 && ((ShapeAdjustment)Shape.rkv.amgj[2]).aygn() == 330)
                {
                    barTop = rectangleF.Height*(System.Convert.ToSingle(((ShapeAdjustment)Shape.rkv.amgj[0]).aygm())/21600f);
                    headInset = rectangleF.Width*System.Convert.ToSingle(((ShapeAdjustment)Shape.rkv.amgj[1]).aygm())/21600f;
                    headHeight = rectangleF.Height*2630f/21600f;
                    sideInset = rectangleF.Width*System.Convert.ToSingle(((ShapeAdjustment)Shape.rkv.amgj[2]).aygm())/21600f;
                }
                break;
            }
            case 4:
            {
                // With four entries the ids are not checked: entries 0 to 3 set barTop, headInset,
                // headHeight and sideInset in that order.
                barTop = rectangleF.Height*(System.Convert.ToSingle(((ShapeAdjustment)Shape.rkv.amgj[0]).aygm())/21600f);
                headInset = rectangleF.Width*System.Convert.ToSingle(((ShapeAdjustment)Shape.rkv.amgj[1]).aygm())/21600f;
                headHeight = rectangleF.Height*System.Convert.ToSingle(((ShapeAdjustment)Shape.rkv.amgj[2]).aygm())/21600f;
                sideInset = rectangleF.Width*System.Convert.ToSingle(((ShapeAdjustment)Shape.rkv.amgj[3]).aygm())/21600f;
                break;
            }
            default:
            {
                // On a 216 by 216 rectangle at the origin, the defaults give barTop 55, headInset
                // 52, headHeight 26.3 and sideInset 81.93.
                barTop = rectangleF.Height*0.25462964f;
                headInset = rectangleF.Width*5200f/21600f;
                headHeight = rectangleF.Height*2630f/21600f;
                sideInset = rectangleF.Width*8193f/21600f;
                break;
            }
        }
        // The shaft spans the width minus both side insets, so its edges sit at x = sideInset and
        // x = Width - sideInset; in the 216 example it is 52.14 wide.
        shaftWidth = rectangleF.Width-sideInset*2f;
        // innerOffset is the gap from a head tip to the centre, so headInset + innerOffset is
        // always Width/2 and point 11 lands at x = sideInset (81.93 in the example).
        innerOffset = rectangleF.Width/2f-headInset;
        // Both heads use the same height, so the base of the bottom head sits at Height -
        // headHeight.
        headBase = headHeight;
        // The bar fills what remains between the two barTop gaps, 216 - 110 = 106 in the example;
        // a barTop over half the height makes it negative.
        barHeight = rectangleF.Height-barTop*2f;
        // The top tip sits at the horizontal centre of the rectangle's top edge.
        pointFArray[0]=new System.Drawing.PointF(rectangleF.X+rectangleF.Width/2f, rectangleF.Y);
        // Right wing of the top head, then in to the shaft and down to the top edge of the bar.
        pointFArray[1]=new System.Drawing.PointF(rectangleF.X+rectangleF.Width-headInset, rectangleF.Y+headBase);
        pointFArray[2]=new System.Drawing.PointF(rectangleF.X+rectangleF.Width/2f+shaftWidth/2f, rectangleF.Y+headBase);
        pointFArray[3]=new System.Drawing.PointF(rectangleF.X+rectangleF.Width/2f+shaftWidth/2f, rectangleF.Y+barTop);
        // The right edge of the bar spans y = barTop to y = Height - barTop, which is 55 to 161 in
        // the example.
        pointFArray[4]=new System.Drawing.PointF(rectangleF.X+rectangleF.Width, rectangleF.Y+barTop);
        pointFArray[5]=new System.Drawing.PointF(rectangleF.X+rectangleF.Width, rectangleF.Y+barTop+barHeight);
        pointFArray[6]=new System.Drawing.PointF(rectangleF.X+rectangleF.Width/2f+shaftWidth/2f, rectangleF.Y+barTop+barHeight);
        // barTop + barHeight + barTop equals Height, so this y is Height - headHeight, the base of
        // the bottom head (189.7 in the example).
        pointFArray[7]=new System.Drawing.PointF(rectangleF.X+rectangleF.Width/2f+shaftWidth/2f, rectangleF.Y+barTop+barHeight+barTop-headBase);
        pointFArray[8]=new System.Drawing.PointF(rectangleF.X+rectangleF.Width-headInset, rectangleF.Y+barTop+barHeight+barTop-headBase);
        // The bottom tip sits at the centre of the bottom edge; the points after it mirror those
        // before it on the left side.
        pointFArray[9]=new System.Drawing.PointF(rectangleF.X+rectangleF.Width/2f, rectangleF.Y+rectangleF.Height);
        pointFArray[10]=new System.Drawing.PointF(rectangleF.X+headInset, rectangleF.Y+barTop+barHeight+barTop-headBase);
        pointFArray[11]=new System.Drawing.PointF(rectangleF.X+headInset+innerOffset-shaftWidth/2f, rectangleF.Y+barTop+barHeight+barTop-headBase);
        pointFArray[12]=new System.Drawing.PointF(rectangleF.X+headInset+innerOffset-shaftWidth/2f, rectangleF.Y+barTop+barHeight);
        // Left edge of the bar, running back up to its top.
        pointFArray[13]=new System.Drawing.PointF(rectangleF.X, rectangleF.Y+barTop+barHeight);
        pointFArray[14]=new System.Drawing.PointF(rectangleF.X, rectangleF.Y+barTop);
        pointFArray[15]=new System.Drawing.PointF(rectangleF.X+sideInset, rectangleF.Y+barTop);
        pointFArray[16]=new System.Drawing.PointF(rectangleF.X+sideInset, rectangleF.Y+headBase);
        pointFArray[17]=new System.Drawing.PointF(rectangleF.X+headInset, rectangleF.Y+headBase);
        // AddPolygon closes the figure from point 17 back to point 0.
        graphicsPaths.AddPolygon(pointFArray);
        return graphicsPaths;
    }
}
