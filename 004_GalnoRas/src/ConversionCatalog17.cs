/// <summary>
///  Supported conversion types by a particular converter
/// </summary>
internal sealed class ConversionCatalog17 : ConversionPipeline3
{
    /// <summary>
    /// Conversions between audio file types.
    /// </summary>
    public static readonly System.Collections.Generic.IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(global::GalnoRas.Conversion.FileTypes.FileType.GetAll<global::GalnoRas.Conversion.FileTypes.AudioFileType>(), global::GalnoRas.Conversion.FileTypes.FileType.GetAll<global::GalnoRas.Conversion.FileTypes.AudioFileType>());

    /// <summary>
    /// Ends at once with yield break, so callers get an empty sequence, never null. Conversions is
    /// built from every audio file type on both the source and target side.
    /// </summary>
    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetTargets()
    {
        yield break;
    }

    /// <summary>
    /// Also yields nothing, like GetTargets.
    /// </summary>
    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> __ne7d2620a3cade0dce58de518()
    {
        yield break;
    }

    /// <summary>
    /// Also empty, so enumerating it adds no processors.
    /// </summary>
    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetItems()
    {
        yield break;
    }
}
