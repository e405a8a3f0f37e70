/*
 * Declares the conversions from email file types, other than PST, OST and OLM, to page description
 * language file types, other than the excluded targets and SVG, PS and PCL, and supplies the
 * pipeline's parts. Targets are empty, items come from ItemSequence, and three processors are
 * produced lazily in a fixed order.
 */
using global::System.Linq;

internal sealed class ConversionTargetProvider : ConversionPipeline3
{
    /// <summary>
    /// Built once when the class is initialized; the target exclusions join
    /// PageDescriptionLanguageFileType.ExcludedTargetTypes with SVG, PS and PCL before being
    /// materialized as an array.
    /// </summary>
    public readonly static global::System.Collections.Generic.IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(global::GalnoRas.Conversion.FileTypes.FileType.CreateExcludingEnumerable<global::GalnoRas.Conversion.FileTypes.EmailFileType>(new global::GalnoRas.Conversion.FileTypes.EmailFileType[] { global::GalnoRas.Conversion.FileTypes.EmailFileType.Pst, global::GalnoRas.Conversion.FileTypes.EmailFileType.Ost, global::GalnoRas.Conversion.FileTypes.EmailFileType.Olm }), global::GalnoRas.Conversion.FileTypes.FileType.CreateExcludingEnumerable<global::GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType>(global::GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.ExcludedTargetTypes.Concat(new global::GalnoRas.Conversion.FileTypes.FileType[] { global::GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Svg, global::GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Ps, global::GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Pcl }).ToArray()));

    protected override global::System.Collections.Generic.IEnumerable<IConvertProcessor> GetTargets()
    {
        yield break;
    }

    protected override global::System.Collections.Generic.IEnumerable<IConvertProcessor> GetProcessors()
    {
        // Each processor gets its own GetConverterSettings call, made only when the enumeration
        // reaches it.
        yield return new ConverterOptionsHolder(GetConverterSettings());
        yield return new DocumentPageTrimmer(GetConverterSettings());
        yield return new ConverterAdapter(GetConverterSettings());
    }

    protected override global::System.Collections.Generic.IEnumerable<IConvertProcessor> GetItems()
    {
        return ItemSequence.ProduceItems();
    }
}
