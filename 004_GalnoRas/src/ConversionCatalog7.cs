/*
 * Defines a conversion catalog whose only content is a static list of pairs, built once from four
 * source types and three target types. Its target, group and item processor sequences are all
 * empty.
 */
using GalnoRas.Conversion.FileTypes;

using System.Collections.Generic;

internal sealed class ConversionCatalog7 : ConversionPipeline3
{
    public static readonly System.Collections.Generic.IEnumerable<ConversionPair> Conversions;

    static ConversionCatalog7()
    {
        // CreatePrimaryPairs gets Pst, Ost, Nsf and Olm as sources, and Eml, Emlx and Msg as
        // targets.
        Conversions = ConversionPair.CreatePrimaryPairs((System.Collections.Generic.IEnumerable<FileType>)new FileType[4]
        {
     EmailFileType.Pst,
     EmailFileType.Ost,
     DatabaseFileType.Nsf,
     EmailFileType.Olm
        }, (System.Collections.Generic.IEnumerable<FileType>)new System.Collections.Generic.List<FileType>()
        {
     (FileType) EmailFileType.Eml,
     (FileType) EmailFileType.Emlx,
     (FileType) EmailFileType.Msg
        });
    }

    /// <summary>
    /// yield break gives an empty sequence, not null.
    /// </summary>
    protected sealed override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield break;
    }

    protected sealed override IEnumerable<IConvertProcessor> GetGroups()
    {
        yield break;
    }

    protected sealed override IEnumerable<IConvertProcessor> GetItems()
    {
        yield break;
    }
}
