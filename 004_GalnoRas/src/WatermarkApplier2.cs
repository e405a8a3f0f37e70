/*
 * Base for adding a watermark to a spreadsheet worksheet as drawing shapes; subclasses supply
 * ApplyToSheet for one placement. ApplyTiled applies the watermark once when there are no tile
 * options. Otherwise it computes tile points over the worksheet's pixel size and calls
 * ApplyToSheet once per point, after moving the same watermark object there. The static helpers
 * copy size, rotation, position, outline and lock settings onto a shape. They also map the
 * watermark dash and line styles to the spreadsheet library's equivalents.
 */
using Aspose.Cells.Drawing;
using GalnoRas.Watermark.Common;
using GalnoRas.Watermark.Options.Spreadsheet;
using System;
using GalnoRas.Watermark.Contents;
using DrawingShape = Aspose.Cells.Drawing.Shape;

internal abstract class WatermarkApplier2
{
    protected abstract void ApplyToSheet(GalnoRas.Watermark.Watermark watermark, GalnoRas.Watermark.Contents.Spreadsheet.SpreadsheetWorksheet worksheet, SettingsCollection context);

    protected void ApplyTiled(GalnoRas.Watermark.Watermark watermark, GalnoRas.Watermark.Contents.Spreadsheet.SpreadsheetWorksheet worksheet, SettingsCollection context)
    {
        if (watermark.TileOptions != null)
        {
            // This is set on the caller's tile options before tiling, and the change stays on the
            // watermark afterwards.
            watermark.TileOptions.RotateAroundOrigin = false;
            IntPair4 workSheetSize = worksheet.GetPixelSize();
            var tilingOptions = watermark.TileOptions;
            // Offsets from CreateOptions are converted from pixels to points before tiling. The
            // worksheet size is passed as GetPixelSize returns it.
            var result = WatermarkTiler.ComputeTilePoints(
                            tilingOptions,
                            workSheetSize.GetSecond(), workSheetSize.GetFirst(),
                            UnitConverter6.PixelsToPoints(watermark.CreateOptions().GetY()),
                            UnitConverter6.PixelsToPoints(watermark.CreateOptions().GetX()),
                            watermark.RotateAngle, false);

            foreach (Position2 point in result)
            {
                // The watermark itself is mutated for each tile. After the loop, its X, Y and
                // possibly RotateAngle hold the last tile's values.
                watermark.X = point.GetX();
                watermark.Y = point.GetY();
                // A point without its own angle keeps whatever angle the previous tile, or the
                // caller, left on the watermark.
                if (point.GetZ() != null)
                {
                    watermark.RotateAngle = point.GetZ().Value;
                }

                this.ApplyToSheet(watermark, worksheet, context);
            }

            // Returning here keeps the untiled call below from adding an extra copy.
            return;
        }

        this.ApplyToSheet(watermark, worksheet, context);
    }

    protected static void PlaceShape(DrawingShape shape, GalnoRas.Watermark.Watermark watermark, WatermarkBase2 haveWatermarkSize)
    {
        // Height comes from the size's X and width from its Y. The size written back below is
        // (width, height), so an input of (10, 20) is stored as (20, 10) if the shape keeps the
        // values as set.
        shape.HeightPt = haveWatermarkSize.GetWatermarkSize().GetX();
        shape.WidthPt = haveWatermarkSize.GetWatermarkSize().GetY();
        shape.Placement = PlacementType.MoveAndSize;
        var rotateAngle = MathHelpers2.NormalizeAngle(watermark.RotateAngle);
        shape.RotationAngle = rotateAngle;

        // Only a normalized angle of zero triggers this, and it records about -90 on the size
        // holder.
        if (AngleHelper.IsZero(rotateAngle))
        {
            haveWatermarkSize.SetRotateAngle(rotateAngle - 90);
        }

        haveWatermarkSize.SetWatermarkSize(new DoublePoint(shape.WidthPt, shape.HeightPt));

        // Each axis is converted from points to pixels and rounded. Negative results are clamped
        // to 0, so the shape never starts left of or above the sheet origin.
        var xPosition = MathHelpers2.RoundToInt(UnitConverter6.PointsToPixels(haveWatermarkSize.GetPosition().GetX(), Dimension.Width));
        var yPosition = MathHelpers2.RoundToInt(UnitConverter6.PointsToPixels(haveWatermarkSize.GetPosition().GetY(), Dimension.Height));

        shape.X = xPosition >= 0 ? xPosition : 0;
        shape.Y = yPosition >= 0 ? yPosition : 0;
        // The outline is cleared here. ApplyLineFormat turns it on again, so it has to run after
        // PlaceShape or this line would undo it.
        shape.Line.FillType = Aspose.Cells.Drawing.FillType.None;
    }

    protected static void ApplyLineFormat(DrawingShape shape, OfficeLineFormat lineFormat)
    {
        // A null or disabled line format leaves the shape's line as it is.
        if (lineFormat != null && lineFormat.Enabled)
        {
            shape.Line.FillType = Aspose.Cells.Drawing.FillType.Solid;
            shape.Line.SolidFill.Color = ColorConverter.ToColor(lineFormat.Color);
            shape.Line.Weight = lineFormat.Weight;
            shape.Line.Transparency = lineFormat.GetTransparency();
            shape.Line.DashStyle = ToCellsType(lineFormat.DashStyle);
            shape.Line.CompoundType = ToCellsType(lineFormat.LineStyle);
        }
    }

    protected static void ApplyShapeSettings(DrawingShape shape, SpreadsheetShapeSettings spreadsheetShapeSettings)
    {
        // Null settings leave the shape's lock, name and alternative text unchanged.
        if (spreadsheetShapeSettings != null)
        {
            shape.SetLockedProperty(Aspose.Cells.Drawing.ShapeLockType.Selection, spreadsheetShapeSettings.IsLocked);
            shape.Name = spreadsheetShapeSettings.Name;
            shape.AlternativeText = spreadsheetShapeSettings.AlternativeText;
        }
    }

    private static MsoLineDashStyle ToCellsType(OfficeDashStyle dashStyle)
    {
        // Dot maps to SquareDot. Any value outside these five throws ArgumentOutOfRangeException.
        switch (dashStyle)
        {
            case OfficeDashStyle.Solid: return MsoLineDashStyle.Solid;
            case OfficeDashStyle.Dot: return MsoLineDashStyle.SquareDot;
            case OfficeDashStyle.Dash: return MsoLineDashStyle.Dash;
            case OfficeDashStyle.DashDot: return MsoLineDashStyle.DashDot;
            case OfficeDashStyle.DashDotDot: return MsoLineDashStyle.DashDotDot;
            default: throw new ArgumentOutOfRangeException(nameof(dashStyle));
        }
    }

    private static MsoLineStyle ToCellsType(OfficeLineStyle lineStyle)
    {
        // Double maps to ThinThin and Triple to ThickBetweenThin. Any other value throws
        // ArgumentOutOfRangeException.
        switch (lineStyle)
        {
            case OfficeLineStyle.Single: return MsoLineStyle.Single;
            case OfficeLineStyle.Double: return MsoLineStyle.ThinThin;
            case OfficeLineStyle.ThickThin: return MsoLineStyle.ThickThin;
            case OfficeLineStyle.ThinThick: return MsoLineStyle.ThinThick;
            case OfficeLineStyle.Triple: return MsoLineStyle.ThickBetweenThin;
            default: throw new ArgumentOutOfRangeException(nameof(lineStyle));
        }
    }
}
