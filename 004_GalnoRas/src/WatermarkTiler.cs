/*
 * Computes where repeated copies of a watermark go on a page and returns their anchor points.
 * ComputeTilePoints turns the TileOptions spacing into gaps and then picks one of three layouts.
 * Basket weave goes to its own checkerboard routine. An angle that folds to exactly ±90 degrees
 * goes to a column routine. Any other angle walks an unrotated grid, and AddPointToList rotates or
 * shears each cell's corners and keeps the cell if any corner lands near the page. TileLayoutState
 * is passed by ref so that each call appends to the same Points list.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Watermark.Watermarks;

internal static class WatermarkTiler
{
    #region Update watermarks info for tiled watermarks

    /// <summary>
    /// Carries page size, watermark size and the output list through the grid walk; HorizontalGap
    /// is filled with the watermark width, not a gap.
    /// </summary>
    private struct TileLayoutState
    {
        public double PageWidth;
        public double PageHeight;
        public double HorizontalGap;
        public double WatermarkHeight;
        public bool PreserveOrientation;
        public List<Position2> Points;
    }

    /// <summary>
    /// Clipping rectangle for basket weave, running from the origin to MaxX and MaxY with no
    /// margin.
    /// </summary>
    private struct TileBounds
    {
        public double MaxX;
        public double MaxY;
    }

    /// <summary>
    /// The angle is in degrees; each point returned is the first corner of a kept tile.
    /// </summary>
    public static IEnumerable<Position2> ComputeTilePoints(TileOptions tileOptionsData, double pageWidth, double pageHeight, double watermarkWidth, double watermarkHeight, double angle, bool preserveOrientation)
    {
        TileLayoutState updateInfoParams = new TileLayoutState()
        {
            PageWidth = pageWidth,
            PageHeight = pageHeight,
            HorizontalGap = watermarkWidth,
            WatermarkHeight = watermarkHeight,
            PreserveOrientation = preserveOrientation
        };

        // X of the result is the gap between watermarks in a row and Y is the gap between rows.
        Position2 spacingInfo = CalculateSpacingInfo(tileOptionsData, updateInfoParams.PageWidth, updateInfoParams.PageHeight, updateInfoParams.HorizontalGap, updateInfoParams.WatermarkHeight);

        double dx = spacingInfo.GetX();
        double dy = spacingInfo.GetY();
        TileType tileType = tileOptionsData.TileType;
        // Basket weave ignores the angle, RotateAroundOrigin and PreserveOrientation.
        if (tileType == TileType.BasketWeave)
        {
            return CalculateBasketWeaveInfo(updateInfoParams.PageWidth, updateInfoParams.PageHeight, updateInfoParams.HorizontalGap, updateInfoParams.WatermarkHeight, dx, dy);
        }

        bool rotateAroundOrigin = tileOptionsData.RotateAroundOrigin;
        // Normalize folds the angle into [-90, 90], and the sign is then flipped, so 300 becomes
        // -60 and then 60.
        angle = -Normalize(angle);
        // At ±90 the cos division and Tan below would be near-infinite, so this case is laid out
        // as straight columns instead.
        if (Math.Abs(angle) == 90)
        {
            return CalculateSpecialDefaultInfo(updateInfoParams.PageWidth, updateInfoParams.PageHeight, updateInfoParams.HorizontalGap, updateInfoParams.WatermarkHeight, dx, dy, angle, updateInfoParams.PreserveOrientation, tileType);
        }

        double tileInRadians = angle * Math.PI / 180;

        updateInfoParams.Points = new List<Position2>();
        // In shear mode the rows are slanted lines, and the perpendicular gap between them is the
        // vertical step times |cos|. Dividing by |cos| keeps that gap at height plus dy: height
        // 20, dy 10 and angle 60 give a step of 30 / 0.5 = 60.
        double rowStep = updateInfoParams.WatermarkHeight + dy;
        if (!rotateAroundOrigin)
        {
            rowStep = rowStep / Math.Abs(Math.Cos(tileInRadians));
        }
        double columnStep = updateInfoParams.HorizontalGap + dx;

        // Odd rows are shifted by this share of a column step: 0 for a plain grid, 1/2 for Offset,
        // 2/3 for OneThirdOffset. Width 100 with dx 25 under Offset gives a shift of 62.5.
        double coef;
        switch (tileType)
        {
            case TileType.OneThirdOffset:
                coef = 2.0 / 3;
                break;
            case TileType.Offset:
                coef = 0.5;
                break;
            default:
                coef = 0;
                break;
        }
        double shiftWidthDrawing = (updateInfoParams.HorizontalGap + dx) * coef;
        // Widens the page by how far a slant of this angle reaches, so sheared rows still reach
        // the far corners; at 45 degrees a 600×800 page gives a columnBorder of 1400.
        double columnBorder = updateInfoParams.PageWidth + updateInfoParams.PageHeight * Math.Tan(Math.Abs(tileInRadians));
        double rowBorder = updateInfoParams.PageHeight + updateInfoParams.PageWidth * Math.Tan(Math.Abs(tileInRadians));
        double diagonal = Math.Sqrt(updateInfoParams.PageWidth * updateInfoParams.PageWidth + updateInfoParams.PageHeight * updateInfoParams.PageHeight);
        // When rotating about the origin, the grid starts one page diagonal before the origin on
        // both axes, so any rotation still covers the page.
        double startX = -diagonal;
        double startY = -diagonal;
        if (!rotateAroundOrigin)
        {
            // ProjectPoint raises y by x·sin. With a positive angle the rows climb, so they must
            // start below the page at -rowBorder; with a negative angle they fall, so they start
            // at 0.
            startY = angle > 0 ? -rowBorder : 0;
        }

        int i = 0;
        // j is the row coordinate before rotation or shear, and i counts rows so that odd rows can
        // be shifted.
        for (double j = startY; j <= (rotateAroundOrigin ? updateInfoParams.PageHeight + diagonal : rowBorder); j += rowStep)
        {
            double ry = (i % 2 == 1) ? shiftWidthDrawing : 0;
            // Shear keeps x at x·cos with cos positive, so columns start at 0 and never need
            // negative x; rotation starts them at -diagonal.
            double ty = rotateAroundOrigin ? startX + ry : ry;
            for (double k = ty; k <= (rotateAroundOrigin ? updateInfoParams.PageWidth + diagonal : columnBorder); k += columnStep)
            {
                // Shear is used exactly when RotateAroundOrigin is off.
                AddPointToList(k, j, tileInRadians, !rotateAroundOrigin, ref updateInfoParams);
            }
            i++;
        }
        return updateInfoParams.Points;
    }

    /// <summary>
    /// Lays out the ±90 case as columns across the page width, r stepping by watermark height plus
    /// dy. Within a column, points step by watermark width plus dx, upward from 0 when orientation
    /// is preserved and downward from pageHeight otherwise.
    /// </summary>
    private static IEnumerable<Position2> CalculateSpecialDefaultInfo(double pageWidth, double pageHeight, double watermarkWidth, double watermarkHeight, double dx, double dy, double angle, bool preserveOrientation, TileType tileType)
    {
        double rstart = 0;
        double cstart = preserveOrientation ? 0 : pageHeight;

        double horizWidth = watermarkHeight + dy;
        double vertWidth = watermarkWidth + dx;

        List<Position2> results = new List<Position2>();

        double coef;
        switch (tileType)
        {
            case TileType.OneThirdOffset:
                coef = 2.0 / 3;
                break;
            case TileType.Offset:
                coef = 0.5;
                break;
            default:
                coef = 0;
                break;
        }
        double xcoef = (watermarkWidth + dx) * coef;

        int k = 0;
        for (double r = rstart; r <= pageWidth; r += horizWidth)
        {
            // Odd columns start offset by xcoef. When stepping downward, their first point can
            // therefore lie above pageHeight.
            double i = cstart + ((k % 2 == 1) ? xcoef : (double)0);
            // The loop test follows the step direction, so the column ends once it passes the far
            // page edge.
            while (preserveOrientation ? (i <= pageHeight) : (i >= 0))
            {
                results.Add(new Position2(r, i));
                i += preserveOrientation ? vertWidth : -vertWidth;
            }
            k++;
        }
        return results;
    }

    /// <summary>
    /// Splits the page into cells of width plus dx across and width plus dy down, alternating
    /// horizontal and vertical cells. Each cell gets three watermarks spaced by offset = (w - h) /
    /// 2, so the third ends at exactly one width: w 100 and h 40 give strips at 0, 30 and 60, and
    /// the last ends at 100. Z holds the rotation, 0 or 90.
    /// </summary>
    private static List<Position2> CalculateBasketWeaveInfo(double pageWidth, double pageHeight, double watermarkWidth, double watermarkHeight, double dx, double dy)
    {
        TileBounds bounds;
        bounds.MaxX = pageWidth;
        bounds.MaxY = pageHeight;
        List<Position2> results = new List<Position2>();
        double x = 0;
        double y = 0;
        bool horizontal = true;
        double offset = (watermarkWidth - watermarkHeight) / 2;

        while (y <= bounds.MaxY)
        {
            // Only cells whose full width fits inside MaxX are placed; a row may still start right
            // on MaxY.
            while (x + watermarkWidth <= bounds.MaxX)
            {
                for (int k = 0; k < 3; k++)
                {
                    Position2 point = default(Position2);
                    point.SetX(horizontal ? x : x + offset * k);
                    point.SetY(horizontal ? y + offset * k : y);
                    point.SetZ(horizontal ? 0d : 90d);

                    // Uses the TileBounds overload, which clips strictly to the page.
                    if (IsPointWithinCorners(point, ref bounds))
                    {
                        results.Add(point);
                    }
                }
                x += watermarkWidth + dx;

                // Cells alternate direction along the row.
                horizontal = !horizontal;
            }

            y += watermarkWidth + dy;
            x = 0;
            // y divided by the row step gives the row index, so even rows start horizontal and odd
            // rows start vertical, which staggers the weave.
            horizontal = y / (watermarkWidth + dy) % 2 == 0;
        }
        return results;
    }

    /// <summary>
    /// Defaults are 15% of page height for the row gap and a quarter of the watermark width for the
    /// gap between watermarks. A null or zero setting keeps the default. Pixel values are converted
    /// to points, Percent takes a share of page height for rows and page width for watermarks, and
    /// any other measure is used as given. A page 800 high with no LineSpacing gives 120.
    /// </summary>
    static Position2 CalculateSpacingInfo(TileOptions tileOptionsData, double pageWidth, double pageHeight, double watermarkWidth, double watermarkHeight)
    {
        // render watermark spacing with data from watermark options
        double lineSpacingValue = 15 * pageHeight / 100;
        if (tileOptionsData.LineSpacing != null && tileOptionsData.LineSpacing.Value != 0)
        {
            switch (tileOptionsData.LineSpacing.MeasureType)
            {
            case TileMeasureType.Pixel:
                lineSpacingValue = UnitConverter6.PixelsToPoints(tileOptionsData.LineSpacing.Value);
                break;
            case TileMeasureType.Percent:
                lineSpacingValue = tileOptionsData.LineSpacing.Value * pageHeight / 100;
                break;
            default:
                lineSpacingValue = tileOptionsData.LineSpacing.Value;
                break;
            }
        }

        double wordsSpacing = watermarkWidth / 4;
        if (tileOptionsData.WatermarkSpacing != null && tileOptionsData.WatermarkSpacing.Value != 0)
        {
            switch (tileOptionsData.WatermarkSpacing.MeasureType)
            {
            case TileMeasureType.Pixel:
                wordsSpacing = UnitConverter6.PixelsToPoints(tileOptionsData.WatermarkSpacing.Value);
                break;
            case TileMeasureType.Percent:
                wordsSpacing = tileOptionsData.WatermarkSpacing.Value * pageWidth / 100;
                break;
            default:
                wordsSpacing = tileOptionsData.WatermarkSpacing.Value;
                break;
            }
        }

        return new Position2(wordsSpacing, lineSpacingValue);
    }

    /// <summary>
    /// Maps any angle to [-90, 90], treating a half turn as the same line: 135 becomes -45, 200
    /// becomes 20, and -30 goes through 330 and comes back to -30.
    /// </summary>
    static double Normalize(double angle)
    {
        double result = angle % 360;
        if (result < 0)
            result = result + 360;

        if (result >= 270)
        {
            result = result - 360;
        }
        else if (result > 90)
        {
            result = result - 180;
        }
        return result;
    }

    #endregion

    #region Common

    /// <summary>
    /// Turns the point counterclockwise about the origin by radians.
    /// </summary>
    internal static Position2 RotatePoint(double x, double y, double radians)
    {
        double cos = Math.Cos(radians);
        double sin = Math.Sin(radians);
        return new Position2(
            x * cos - y * sin,
            x * sin + y * cos
        );
    }

    /// <summary>
    /// Shears rather than rotates: x is scaled by cos and y is raised by x·sin, so vertical
    /// distances are kept.
    /// </summary>
    internal static Position2 ProjectPoint(double x, double y, double radians)
    {
        double cos = Math.Cos( radians);
        double sin = Math.Sin(radians);
        return new Position2(
            x * cos,
            y + x * sin
        );
    }

    #endregion

    #region Add information to list

    /// <summary>
    /// Accepts points up to 50 units outside each page edge, so tiles that hang partly off the page
    /// are kept.
    /// </summary>
    static bool IsPointWithinCorners(Position2 point, ref TileLayoutState tileInfoParams)
    {
        if (point.GetX() >= -50 && point.GetX() <= tileInfoParams.PageWidth + 50)
        {
            if (point.GetY() >= -50 && point.GetY() <= tileInfoParams.PageHeight + 50)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A tile counts as visible if any one of its four corners passes the widened page test.
    /// </summary>
    static bool CheckPointLocation(Position2 pointCorner3, Position2 pointCorner1, Position2 pointCorner2, Position2 pointCorner4, ref TileLayoutState tileInfoParams)
    {
        Position2[] corners = new Position2[] { pointCorner3, pointCorner1, pointCorner2, pointCorner4 };
        foreach (var corner in corners)
        {
            if (IsPointWithinCorners(corner, ref tileInfoParams))
            {
                return true;
            }
        }
      
        return false;
    }

    /// <summary>
    /// Builds the four corners of the cell at (k, j) with watermark size, maps them through shear
    /// or rotation, and stores only corner3, the cell origin.
    /// </summary>
    static void AddPointToList(double k, double j, double radians, bool project, ref TileLayoutState updateInfoParams)
    {
        double watermarkWidth = updateInfoParams.HorizontalGap;
        double watermarkHeight = updateInfoParams.WatermarkHeight;
        Position2 corner3;
        Position2 corner1;
        Position2 corner2;
        Position2 corner4;
        if (project)
        {
            corner3 = ProjectPoint(k, j, radians);
            corner1 = ProjectPoint(k + watermarkWidth, j, radians);
            corner2 = ProjectPoint(k, j + watermarkHeight, radians);
            corner4 = ProjectPoint(k + watermarkWidth, j + watermarkHeight, radians);
        }
        else
        {
            corner3 = RotatePoint(k, j, radians);
            corner1 = RotatePoint(k + watermarkWidth, j, radians);
            corner2 = RotatePoint(k, j + watermarkHeight, radians);
            corner4 = RotatePoint(k + watermarkWidth, j + watermarkHeight, radians);
        }
        // Mirrors y within the page, so with a page height of 800 a y of 100 becomes 700.
        if (!updateInfoParams.PreserveOrientation)
        {
            corner3.SetY(updateInfoParams.PageHeight - corner3.GetY());
            corner1.SetY(updateInfoParams.PageHeight - corner1.GetY());
            corner2.SetY(updateInfoParams.PageHeight - corner2.GetY());
            corner4.SetY(updateInfoParams.PageHeight - corner4.GetY());
        }

        if (CheckPointLocation(corner3, corner1, corner2, corner4, ref updateInfoParams))
        {
            updateInfoParams.Points.Add(corner3);
        }
    }

    /// <summary>
    /// Strict test with no margin, used only by basket weave.
    /// </summary>
    static bool IsPointWithinCorners(Position2 point, ref TileBounds tiledWatermarksInfo)
    {
        return point.GetX() >= 0 && point.GetX() <= tiledWatermarksInfo.MaxX && point.GetY() >= 0 && point.GetY() <= tiledWatermarksInfo.MaxY;
    }
    #endregion
}
