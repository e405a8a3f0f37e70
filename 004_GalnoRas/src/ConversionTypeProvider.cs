using GalnoRas.Conversion.FileTypes;
using System.Collections.Generic;

internal sealed class ConversionTypeProvider : ConversionPipeline3
{
    /// <summary>
    /// Built once, at type initialization. Every email type except Pst, Ost and Olm is paired with
    /// the four web targets.
    /// </summary>
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(FileType.CreateExcludingEnumerable<EmailFileType>(new EmailFileType[]
    {
        EmailFileType.Pst,
        EmailFileType.Ost,
        EmailFileType.Olm,
    }), new FileType[] { WebFileType.Htm, WebFileType.Html, WebFileType.Mhtml, WebFileType.Mht });

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield return new PersonalStorageConverter(this.GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetSecondaryTargets()
    {
        yield return new ConverterSettingsHolder(this.GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        return ConverterSteps.GetConverterSteps(this.GetConverterSettings());
    }
}
