/*
 * Turns a CMX fill style into a brush-building object chosen by its fill type. Uniform, fountain
 * and the three image fills map to dedicated factories, which use the injected color converter and
 * resolution. Texture, PostScript and unrecognized types become hatch brushes of fixed colors.
 * Image fills that lack the data they need also fall back to a hatch brush.
 */
using SelneNo;
using SelneNo.FileFormats.Cmx.ObjectModel.Enums;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;

internal sealed class CmxFillStyleConverter : IConverter<CmxFillStyle, IBoundsMapper>
{
    /// <summary>
    /// This resolver is passed only to full-color pattern fills.
    /// </summary>
    private readonly IResolver bitmapInfos;
    private readonly IConverter<CmxColor, ArgbColor> colorConverter;
    private readonly ResolutionSetting resolution;
    public CmxFillStyleConverter(IConverter<CmxColor, ArgbColor> colorConverter, ResolutionSetting resolution, IResolver bitmapInfosList)
    {
        this.colorConverter = colorConverter;
        this.resolution = resolution;
        bitmapInfos = bitmapInfosList;
    }
    public IBoundsMapper Convert(CmxFillStyle fillStyle)
    {
        switch (fillStyle.FillType)
        {
            // Unrecognized fill types take the PostScript branch and get a blue hatch brush.
            default: 
                goto case FillTypes.Postscript;
            case FillTypes.Uniform: 
                return new ShapeFactory(colorConverter.Convert(fillStyle.Color1));   
            case FillTypes.Fountain: 
                return new GradientBrushFactory(fillStyle.Gradient, colorConverter);
            case FillTypes.ImportedBitmap: 
                return CreateImportedBitmapFill(fillStyle.ImageFill, fillStyle.Transform);
            case FillTypes.FullColorPattern: 
                return CreateFullColorPatternFill(fillStyle.ImageFill, fillStyle.Transform);
            case FillTypes.TwoColorPattern: 
                return CreateTwoColorPatternFill(fillStyle.ImageFill, fillStyle.Transform, fillStyle.Color1, fillStyle.Color2);
            case FillTypes.Texture: 
                return new HatchBrushFactory(ArgbColor.DarkOrange); 
            case FillTypes.Postscript: 
                return new HatchBrushFactory(ArgbColor.Blue);
        }
    }

    private IBoundsMapper CreateImportedBitmapFill(CmxImageFill imageFill, Matrix transform)
    {
        // With no images there is nothing to tile, so a fixed-color hatch brush stands in.
        if (imageFill.Images == null || imageFill.Images.Length == 0)
        {
            return new HatchBrushFactory(ArgbColor.bbje);
        }

        return new ImageFillTexture(imageFill, transform, resolution);
    }
    private IBoundsMapper CreateFullColorPatternFill(CmxImageFill imageFill, Matrix transform)
    {
        // A full-color pattern needs its procedure; without one, a fixed-color hatch brush is
        // returned.
        if (imageFill.Procedure == null)
        {
            return new HatchBrushFactory(ArgbColor.Aquamarine);
        }

        return new ImageFillRenderer(imageFill, transform, resolution, bitmapInfos);
    }
    private IBoundsMapper CreateTwoColorPatternFill(CmxImageFill imageFill, Matrix transform, CmxColor foreColor, CmxColor backColor)
    {
        // Both colors are checked before conversion, because a missing color yields the fallback
        // hatch brush, just as an empty image list does.
        if (imageFill.Images == null || imageFill.Images.Length == 0 || foreColor == null || backColor == null)
        {
            return new HatchBrushFactory(ArgbColor.bbmo);
        }

        return new PatternFillBrushFactory(imageFill, transform, colorConverter.Convert(foreColor), colorConverter.Convert(backColor), resolution);
    }
}
