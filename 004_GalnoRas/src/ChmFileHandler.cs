/*
 * Registers CHM as a loadable web file type and hands each load to a WordDocumentLoader2 built
 * from the given ConversionLoader; Create builds the handler from converter settings.
 */
using GalnoRas.Conversion.FileTypes;
using System.Collections.Generic;

internal sealed partial class ChmFileHandler : LoaderBase
{
    public static readonly IEnumerable<FileType> CanLoad = new FileType[] { WebFileType.Chm };

    public override IConvertibleDocument CreateHandler(ConversionLoader a)
    {
        return new WordDocumentLoader2(a);
    }

    public static ChmFileHandler Create(GalnoRas.Conversion.ConverterSettings a)
    {
        return new ChmFileHandler(a);
    }
}
