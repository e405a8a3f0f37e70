/*
 * Registers conversions of email files to PostScript and PCL by pairing every email file type
 * except Pst, Ost and Olm with Ps and Pcl. It also supplies the pipeline's stages: no targets, an
 * options holder followed by a page trimmer, and items taken from ItemSequence.
 */
#region Using

using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Contracts;

#endregion

/// <summary>
/// Provides conversions of email files to page description language formats.
/// </summary>
internal sealed class ConversionRegistry17 : ConversionPipeline3
{
    /// <summary>
    /// Gets all supported conversions.
    /// </summary>
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(
        FileType.CreateExcludingEnumerable<EmailFileType>(new FileType[] { EmailFileType.Pst, EmailFileType.Ost, EmailFileType.Olm }),
        new FileType[] { PageDescriptionLanguageFileType.Ps, PageDescriptionLanguageFileType.Pcl });

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield break;
    }
	
	protected override IEnumerable<IConvertProcessor> GetProcessors()
    {
        // Each processor gets its own GetConverterSettings call, and the holder is always yielded
        // before the trimmer.
        yield return new ConverterOptionsHolder(GetConverterSettings());
        yield return new DocumentPageTrimmer(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
	{
		return ItemSequence.ProduceItems();
	}
}
