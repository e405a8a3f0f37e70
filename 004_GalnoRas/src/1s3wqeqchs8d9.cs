/*
 * Measures text scaled by a fixed coefficient, and declares conversions from every CAD file type
 * into four web formats. Widths multiply the measured string width by the coefficient, while
 * heights spread the extra width across the string's code points. The pipeline class's overrides
 * build their processors from GetConverterSettings() when called.
 */
using GalnoRas.Conversion.FileTypes;

internal sealed class ScaledTextMeasure : IMeasureProvider
{
    private readonly double coefficient;

            public ScaledTextMeasure(double fontCoefficient)
    {
        coefficient = fontCoefficient;
    }

            public double GetWidth(ShapeElement2 key)
    {
        string str = key.ToString();
        return key.Outline().__n80f49945638f9bf59753511a().csgk.absv(str) * coefficient;
    }

            public double GetHeight(ShapeElement2 key)
    {
        // Text that fails the HasText check gives zero and is never measured.
        if (!TextUtilities.HasText(key.ToString()))
        {
            return 0;
        }
        string str = key.ToString();
        double fullWidth = key.Outline().__n80f49945638f9bf59753511a().csgk.absv(str);
        int length = CodePointEnumerator.CountCodePoints(str);
        // This is the extra width per code point: a full width of 40 over 4 code points with
        // coefficient 1.5 gives 40 × 0.5 / 4 = 5.
        return fullWidth * (coefficient - 1) / length;
    }
}

internal sealed class FileTypeCatalog4 : ConversionPipeline3
{
    public static readonly System.Collections.Generic.IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(
        FileType.GetAll<CadFileType>(),
        new FileType[]
            {
                WebFileType.Htm, WebFileType.Html, WebFileType.Mhtml, WebFileType.Mht,
            });

    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetTargets()
    {
        yield return new WebConvertRouter(GetConverterSettings());
        yield return new DocumentPageTrimmer(GetConverterSettings());
    }
    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> __ne7d2620a3cade0dce58de518()
    {
        yield return new ConverterSettingsHolder(GetConverterSettings());
    }
    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetItems()
    {
        return ConverterSteps.GetConverterSteps(GetConverterSettings());
    }
}
