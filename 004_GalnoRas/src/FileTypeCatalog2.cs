/*
 * Configures a conversion pipeline by overriding three processor lists. Each list is a yield
 * iterator, so every enumeration creates fresh processor instances. The static Conversions field
 * builds pairs from project-management source types and from image types other than
 * ImageFileType.ExcludedTargetTypes.
 */
using GalnoRas.Conversion.FileTypes;
using System.Collections.Generic;

internal sealed class FileTypeCatalog2 : ConversionPipeline3
{
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(FileType.GetAll<ProjectManagementFileType>(), FileType.CreateExcludingEnumerable<ImageFileType>(ImageFileType.ExcludedTargetTypes));

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield return new TiffResolutionConverter();
    }

    protected override IEnumerable<IConvertProcessor> GetConversionItems()
    {
        yield return new ImageConversionHandler(GetConverterSettings());
        yield return new ImageConversionStep(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        // Three processors in these lists take GetConverterSettings, which is read again on each
        // enumeration rather than cached.
        yield return new DocumentPageTrimmer(GetConverterSettings());
        yield return new InputStep();
        yield return new ConversionHandlerRouter();
        yield return new PageRotationConverter();
        yield return new TrialPageRangeConverter(GetConverterSettings());
        yield return new WatermarkProcessor();
        yield return new FinalizeStep();
    }
}
