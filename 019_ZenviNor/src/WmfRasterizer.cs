/*
 * Renders a WMF page into a raster image written to a stream, and computes the output size for WMF
 * pages. CalculateSize takes explicit positive page dimensions, or else the rasterizer's page
 * size, and converts them to a scale of 1440 per inch. It shrinks both sides proportionally when
 * either one reaches 16383.
 */
using System;
using System.IO;
using ZenviNor;
using ZenviNor.ImageOptions;

#nullable disable
internal sealed class WmfRasterizer : RasterizerBase<WmfOptions>
{
  protected override bool TryRasterizePage(
    Image image,
    ImageOptionsBase options,
    Stream stream,
    ToleranceValue size)
  {
    // The size's scale and offset are used as the page width and height in whole units.
    BitmapHeader6 header = new BitmapHeader6((int) size.GetScale(), (int) size.GetOffset());
    RasterPageImage page = new RasterPageImage(new Rectangle(0, 0, (int) size.GetScale(), (int) size.GetOffset()), header.GetViewport().GetBackColor());
    new GraphicsRenderer(new ShapeRecorder((ShallowCopyable) header, size), page).Render();
    page.ToEldeTix().Save(stream);
    return false;
  }

  public override SizeF CalculateSize(
    PageSizingOptions pageSizing,
    Image image,
    CadRasterizationOptions rasterizationOptions,
    ImageOptionsBase options,
    int pageIndex,
    IRasterizer rasterizer,
    SizeF sourceSize)
  {
    double height1 = 0.0;
    double width1 = 0.0;
    double? nullable = pageSizing.Width;
    float num1 = (float) nullable.GetValueOrDefault();
    nullable = pageSizing.Height;
    float num2 = (float) nullable.GetValueOrDefault();
    SizeF sizeF = new SizeF(num1, num2);
    UnitType unitType1 = image.UnitType;
    if (unitType1 == UnitType.Unitless)
      unitType1 = image.UnitlessDefaultUnitType;
    UnitType? nullable1 = pageSizing.OverrideSourceUnitType;
    UnitType unitType2 = nullable1.HasValue ? nullable1.GetValueOrDefault() : UnitType.Unitless;
    double height2 = 0.0;
    double width2 = 0.0;
    // The requested size is stored as the page size when both dimensions are nonzero or when
    // layout page sizes exist.
    if (!(pageSizing.Height == 0.0 || pageSizing.Width == 0.0) || rasterizationOptions.LayoutPageSizes.Count != 0)
      rasterizationOptions.PageSize = sizeF;
    double? width = pageSizing.Width;
    double? height = pageSizing.Height;
    // A null dimension makes this lifted comparison false, so the rasterizer's page size is used
    // instead.
    if (width > 0.0 && height > 0.0)
    {
      height1 = height.HasValue ? height.GetValueOrDefault() : 1.0;
      width1 = width.HasValue ? width.GetValueOrDefault() : 1.0;
      if (unitType2 != UnitType.Unitless)
      {
        double unitsConversionRatio = UnitConverter4.GetConversionFactor(unitType2, UnitType.Inch);
        height2 = height1 * unitsConversionRatio * 1440.0;
        width2 = width1 * unitsConversionRatio * 1440.0;
      }
      else
      {
        // Without an override unit the values are divided by 96 per inch, so 800 by 600 becomes
        // 12000 by 9000.
        height2 = height1 * 1440.0 / 96.0;
        width2 = width1 * 1440.0 / 96.0;
      }
    }
    else
    {
      Vector3D2 pageSize = rasterizer.GetPageSize(pageIndex, options);
      height1 = pageSize.GetY();
      width1 = pageSize.GetX();
      // If both units are unitless the result stays 0 by 0. An override unit takes precedence over
      // the image's unit.
      if (unitType1 != UnitType.Unitless || unitType2 != UnitType.Unitless)
      {
        if (unitType2 != UnitType.Unitless)
          unitType1 = unitType2;
        double unitsConversionRatio = UnitConverter4.GetConversionFactor(unitType1, UnitType.Inch);
        height2 = height1 * unitsConversionRatio * 1440.0;
        width2 = width1 * unitsConversionRatio * 1440.0;
      }
    }
    // Scales both sides by the same factor so the larger one becomes 16383. For example, 20000 by
    // 10000 becomes 16383 by about 8191.5.
    if (height2 >= 16383.0 || width2 >= 16383.0)
    {
      double num6 = Math.Max(width2, height2);
      double num7 = 16383.0 / num6;
      height2 *= num7;
      width2 *= num7;
    }
    sizeF.Height = (float) height2;
    sizeF.Width = (float) width2;
    return sizeF;
  }

  public override UnitType GetUnitType(ImageOptionsBase options) => UnitType.WmfUnit;
}
