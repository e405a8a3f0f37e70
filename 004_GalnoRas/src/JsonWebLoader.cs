/*
 * Loader for JSON web input. CanLoad lists only WebFileType.Json, and Load wraps the conversion
 * loader in a StreamDocumentSource after applying WebLoadOptions with Format fixed to Json.
 */
using System.Collections.Generic;
using GalnoRas.Conversion;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Load;

#pragma warning disable 1591

internal sealed partial class JsonWebLoader : LoaderBase
{
    public static readonly IEnumerable<FileType> CanLoad = new FileType[]
        {
            WebFileType.Json
        };

    public override IConvertibleDocument Load(ConversionLoader loader)
    {
        return new StreamDocumentSource(loader.WithLoadOptions(new WebLoadOptions
        {
            Format = WebFileType.Json
        }));
    }

    public static JsonWebLoader Create(ConverterSettings settings)
    {
        return new JsonWebLoader(settings);
    }
}
