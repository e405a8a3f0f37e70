/*
 * Declares CGM as the only type this loader handles and creates a CgmDocumentLoader around each
 * given ConversionLoader; Create builds a loader from converter settings.
 */
using System.Collections.Generic;
using GalnoRas.Conversion;
using GalnoRas.Conversion.FileTypes;
#pragma warning disable CS1591
internal sealed partial class CgmLoader : LoaderBase
{
    public static readonly IEnumerable<FileType> CanLoad = new FileType[] { PageDescriptionLanguageFileType.Cgm };

    public override IConvertibleDocument CreateDocument(ConversionLoader loader)
    {
        return new CgmDocumentLoader(loader);
    }

    public static CgmLoader Create(ConverterSettings settings)
    {
        return new CgmLoader(settings);
    }
}
