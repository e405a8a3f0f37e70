/*
 * Sets up a conversion pipeline from diagram formats to SVG. It supplies no targets, a single
 * page-trimming processor built from the converter settings, and the shared item sequence.
 * Conversions pairs each diagram source type outside the excluded list with SVG.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class DiagramConversions : ConversionPipeline3
{
    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetTargets()
    {
      yield break;
    }

    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetProcessors()
    {
      yield return new DocumentPageTrimmer(GetConverterSettings());
    }

    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetItems()
    {
      return ItemSequences.GetItems();
    }

    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(FileType.CreateExcludingEnumerable<DiagramFileType>(DiagramFileType.ExcludedSourceTypes), new FileType[] { PageDescriptionLanguageFileType.Svg });
}
