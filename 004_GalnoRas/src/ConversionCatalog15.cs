/*
 * Declares which conversions this pipeline supports and which processors it supplies. Email
 * formats other than PST, OST and OLM are paired with presentation formats outside
 * PresentationFileType.ExcludedTargetTypes. The pipeline contributes three source processors, no
 * target processors, and the converters that ConversionBuilder creates.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class ConversionCatalog15
    : ConversionPipeline3
{
    public static readonly IEnumerable<ConversionPair> Conversions;

    static ConversionCatalog15()
    {
        FileType[] emailTypes = new EmailFileType[] { EmailFileType.Pst, EmailFileType.Ost, EmailFileType.Olm };
        Conversions = ConversionPair.CreateSecondaryPairs(FileType.CreateExcludingEnumerable<EmailFileType>(emailTypes), FileType.CreateExcludingEnumerable<PresentationFileType>(PresentationFileType.ExcludedTargetTypes));
    }

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield break;
    }

    protected override IEnumerable<IConvertProcessor> GetSources()
    {
        // Each holder gets the result of its own GetConverterSettings call.
        yield return new ConverterOptionsHolder(GetConverterSettings());
        yield return new ConverterSettingsHolder4(GetConverterSettings());
        yield return new ConverterSettingsHolder3(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        return ConversionBuilder.CreateConverters(GetConverterSettings());
    }
}
