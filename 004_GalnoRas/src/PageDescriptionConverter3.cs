/*
 * Registers conversions from every CAD file type to PostScript and PCL and supplies the processor
 * stages for that pipeline. GetTargets yields none, and the other stage list yields a
 * ConverterOptionsHolder and then a DocumentPageTrimmer, both built from the current converter
 * settings. GetItems comes from ItemSequence.
 */
using System.Collections.Generic;
internal sealed class PageDescriptionConverter3 : ConversionPipeline3
{
    public static readonly System.Collections.Generic.IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(GalnoRas.Conversion.FileTypes.FileType.GetAll<GalnoRas.Conversion.FileTypes.CadFileType>(), new GalnoRas.Conversion.FileTypes.FileType[]
    {
        GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Ps,
        GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Pcl
    });
    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetTargets()
    {
        yield break;
    }
    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> __ne7d2620a3cade0dce58de518()
    {
        yield return new ConverterOptionsHolder(this.GetConverterSettings());
        yield return new DocumentPageTrimmer(this.GetConverterSettings());
        yield break;
    }
    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetItems()
    {
        return ItemSequence.ProduceItems();
    }
}
