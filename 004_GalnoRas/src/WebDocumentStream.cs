/*
 * Archive document for web content, ordered 1. Loading stores the memory-stream content as
 * FileStream. Each DocumentInfo call builds a new WebDocumentInfo from that content, the file type
 * and the resource URIs. ResolveEncoding prefers the encoding named in the web load options and
 * falls back to the one the document info reports.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.Options.Load;
using GalnoRas.Conversion.FileTypes;

internal sealed class WebDocumentStream : ArchiveDocumentBase<Stream>
{
    private readonly List<string> _preSanitizedUris;

    internal WebDocumentStream(ConversionLoader loader, List<string> preSanitizedUris, IConverter converter) : base(loader, converter)
    {
        _preSanitizedUris = preSanitizedUris;
    }

    public override int Order => 1;

    public override void LoadContent()
    {
        FileStream = GetMemoryStreamContent();
    }

    /// <summary>
    /// Gets the IDocumentInfo object
    /// </summary>
    /// <returns>returns the <see cref="IDocumentInfo"/></returns>
    public override IDocumentInfo DocumentInfo()
    {
        return new WebDocumentInfo(GetMemoryStreamContent(), GetFileTypeImplementation(), GetResourceUris());
    }

    public Encoding ResolveEncoding()
    {
        try
        {
            // Any failure goes to the fallback, such as a name GetEncoding rejects or options that
            // are not WebLoadOptions.
            return Encoding.GetEncoding(((WebLoadOptions)GetOptionsImplementation()).Encoding);
        }
        catch
        {
            // The fallback builds a whole new WebDocumentInfo just to read its Encoding.
            return ((WebDocumentInfo)DocumentInfo()).Encoding;
        }
    }

    private string[] GetExtraResources()
    {
        // Union drops duplicates, so a pre-sanitized URI that equals a system font folder appears
        // only once, in first-seen order.
        return _preSanitizedUris.Union(FontLoader.GetSystemFontFolders()).ToArray();
    }
}
