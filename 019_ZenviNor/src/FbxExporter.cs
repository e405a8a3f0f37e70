/*
 * Writes FBX output and sizes it: page writing hands the stream, image and raster data to
 * FbxExporter2, CalculateSize turns the page size from drawing units into output units, and the
 * reported unit type is centimeters.
 */
using ZenviNor.ImageOptions;

/// <summary>
/// Represents Serializer class for Fbx.
/// </summary>
internal sealed class FbxExporter
    : RasterizerBase<global::ZenviNor.ImageOptions.FbxOptions> {
    protected override bool TryRasterizePage(
        global::ZenviNor.Image image,
        global::ZenviNor.ImageOptions.ImageOptionsBase options,
        global::System.IO.Stream stream,
        ToleranceValue rasterData) {
        var fbxSerializer = new FbxExporter2(stream, image);
        fbxSerializer.Write(rasterData);
        return false;
    }

    public override global::ZenviNor.SizeF CalculateSize(
        global::ZenviNor.ImageOptions.PageSizingOptions pageSize,
        global::ZenviNor.Image image,
        global::ZenviNor.ImageOptions.CadRasterizationOptions rasterizationOptions,
        global::ZenviNor.ImageOptions.ImageOptionsBase options,
        int optionsPropertyIndex,
        IRasterizer resolutionUnitType,
        global::ZenviNor.SizeF imageBounds) {
        // Each axis falls back to the image bounds on its own when the page size leaves it null.
        double widthScale = pageSize.Width ?? imageBounds.Width;
        double heightScale = pageSize.Height ?? imageBounds.Height;
        double depthScale = pageSize.Depth ?? imageBounds.Depth;
        var pageSizeUnits = new global::ZenviNor.SizeF((float)widthScale, (float)heightScale, (float)depthScale);
        UnitType unitS = image.UnitType;
        UnitType unitD = rasterizationOptions.UnitType;
        double multipleScale = UnitConverter4.GetConversionFactor(unitS, unitD);
        // The divisor is the destination's points per unit, or the source's when the destination
        // is unitless.
        double heightDividerS = unitD == UnitType.Unitless
                                 ? UnitConverter4.GetPointsPerUnit(unitS)
                                 : UnitConverter4.GetPointsPerUnit(unitD);
        double heightMultipleScale = pageSizeUnits.Height * multipleScale / heightDividerS;
        double widthMultipleScale = pageSizeUnits.Width * multipleScale / heightDividerS;
        double depthMultipleScale = pageSizeUnits.Depth * multipleScale / heightDividerS;

        // Applied only when both sides are unitless: a value of 400 after scaling becomes about
        // 300.
        if (unitD == UnitType.Unitless && unitS == UnitType.Unitless) {
            heightMultipleScale /= 1.333333;
            widthMultipleScale /= 1.333333;
            depthMultipleScale /= 1.333333;
        }

        // Results go back into the float fields of the size, losing double precision.
        pageSizeUnits.Height = (float)heightMultipleScale;
        pageSizeUnits.Width = (float)widthMultipleScale;
        pageSizeUnits.Depth = (float)depthMultipleScale;

        return pageSizeUnits;
    }

    public override UnitType GetUnitType(global::ZenviNor.ImageOptions.ImageOptionsBase options) {
        return UnitType.Centimenter;
    }
}
