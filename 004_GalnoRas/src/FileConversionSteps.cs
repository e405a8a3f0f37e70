/*
 * Defines the pipeline that converts every project-management file type into word-processing file
 * types, except those in ExcludedTargetTypes. It yields one target processor, then page trimming
 * and options post-processors, and takes its items from ConverterPipeline2. All of these are built
 * from the same converter settings.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class FileConversionSteps : ConversionPipeline3
{
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(
        FileType.GetAll<ProjectManagementFileType>(), FileType.CreateExcludingEnumerable<WordProcessingFileType>(
            WordProcessingFileType.ExcludedTargetTypes));

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield return new ConverterSettingsHolder4(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetPostProcessors()
    {
        yield return new DocumentPageTrimmer(GetConverterSettings());
        yield return new ConverterOptionsHolder(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        return ConverterPipeline2.CreatePipeline(GetConverterSettings());
    }
}
