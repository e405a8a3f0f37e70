/*
 * Defines a conversion pipeline whose pairs run from every project-management file type to the
 * presentation file types that are not in the excluded target set. It supplies no targets, three
 * processors, and items from ConversionBuilder. Each processor and the item builder get the result
 * of their own GetConverterSettings call.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class ConversionCatalog14 : ConversionPipeline3
{
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(
        FileType.GetAll<ProjectManagementFileType>(),
        FileType.CreateExcludingEnumerable<PresentationFileType>(
            PresentationFileType.ExcludedTargetTypes
        )
    );

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        // The sequence is empty, so this pipeline contributes no target processors.
        yield break;
    }

    protected override IEnumerable<IConvertProcessor> GetProcessors()
    {
        yield return new ConverterSettingsHolder4(GetConverterSettings());
        yield return new DocumentPageTrimmer(GetConverterSettings());
        yield return new ConverterSettingsHolder3(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        IEnumerable<IConvertProcessor> items = ConversionBuilder.apta(GetConverterSettings());
        return items;
    }
}
