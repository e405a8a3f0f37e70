/*
 * Reads a stream's document metadata, then counts its items through a bao handler and adds one
 * ColorComponents entry per item, numbered from 1.
 */
using GalnoRas.Conversion.FileTypes;
#pragma warning disable CS1591
internal sealed class PageSequenceBuilder : IStreamLoader
{
    public DocumentMetadata Add(System.IO.Stream stream, HandlerBase options)
    {
        var pages = DocumentFactory3.awni(stream, options);
        using (bao handler = new bao(stream, new ConfiguredLoader(options.GetPayload(), options.GetName(), false), true))
        {
            var count = handler.arfk.__n6a8b6d73434b9db663c754c4().Count;
            // Without a license at most three entries are added, so five items give entries 1, 2
            // and 3.
            if (!GalnoRas.Merger.License.IsLicensed && count > 3)
            {
                count = 3;
            }

            for (int i = 0; i < count; i++)
            {
                var p = new ColorComponents(1, 1, i + 1);
                pages.Entries().Add(p);
            }
        }

        return pages;
    }
}
