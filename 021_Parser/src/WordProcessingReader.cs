/*
 * Reads word-processing documents for the parser. The constructor derives a base location from the
 * source name. Plain text comes from an HTML-mode load, formatted text from a separate load, and
 * image areas from a full load that uses the base URI and an optional external resource handler.
 * Every public read opens the source again, and the load routines turn the library's
 * unsupported-format and corrupted-file errors into the parser's own exceptions.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Loading;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Exceptions;
using GalnoRas.Parser.Options;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;


internal sealed class WordProcessingReader : DocumentBase
{
    /// <summary>
    /// Holds the directory of a file path, a URI prefix, or an empty string when the source has no
    /// name.
    /// </summary>
    private string baseUri;

    public WordProcessingReader(SourceInfo source, ConversionContext context) : base(source, context)
    {
        if (string.IsNullOrEmpty(source.Name()))
        {
            SetBaseUri(string.Empty);
            return;
        }
        Uri uri;
        // Relative names and file URIs fall back to the directory: "C:\docs\a.doc" gives
        // "C:\docs", and a bare "a.doc" gives an empty string.
        if (!Uri.TryCreate(source.Name(), UriKind.Absolute, out uri) || uri.IsFile)
        {
            SetBaseUri(Path.GetDirectoryName(source.Name()));
            return;
        }
        // For other absolute URIs the base is the scheme, a separator, the host with any port and
        // every path segment except the last. For example, segments "/", "docs/" and "a.mht" keep
        // only "/docs/".
        StringBuilder builder = new StringBuilder();
        builder.Append(uri.Scheme);
        builder.Append(ResourceStrings.azv(844077512));
        builder.Append(uri.Authority);
        for (int i = 0; i < uri.Segments.Length - 1; i++) builder.Append(uri.Segments[i]);
        SetBaseUri(builder.ToString());
    }
    public string GetBaseUri() { return baseUri; }
    private void SetBaseUri(string value) => baseUri = value;

    public override bool IsValid(string extension)
    {
        // Six exact, case-sensitive string comparisons, so an extension that differs only in case
        // is rejected.
        if (extension == ResourceStrings.azv(844097990) || extension == ResourceStrings.azv(844098582) || extension == ResourceStrings.azv(844098618) || extension == ResourceStrings.azv(844098601) || extension == ResourceStrings.azv(844098219) || extension == ResourceStrings.azv(844098777)) return true;
        return false;
    }

    /// <summary>
    /// Ignores the page index and options and returns the whole document's text.
    /// </summary>
    public override TextReader GetPageReader(int? pageIndex, FlagsState options) { return new StringReader(ReadPlainText()); }

    public override TextReader GetPageTextReader(int? pageIndex, FormattedTextOptions2 options)
    {
        Document document;
        using (Stream documentStream = GetSource().OpenStream())
        {
            document = DocumentFactory.etl(documentStream, (GalnoRas.Parser.Options.LoadOptions)null);
        }

        // A new LengthTracker is passed only when CapacityLimits.IsLicensed() is false, and null
        // otherwise.
        return new StringReader(DocumentTextWriter.ExtractText(pageIndex, CreateFormatter(options.Mode()), DocumentFactory.api(document), CapacityLimits.IsLicensed() ? null : new LengthTracker()));
    }

    /// <summary>
    /// Ignores both arguments, and every call reloads the document.
    /// </summary>
    public override IEnumerable<PageImageArea> GetImageAreas(int? pageIndex, PlacedBounds options) { var areas = ExtractImageAreas(); return areas; }
    /// <summary>
    /// The opened stream passes to the parser and is not disposed here.
    /// </summary>
    protected override ArchiveEntryBase GetEncoding() { var parser = new DocumentStreamParser(GetSource().OpenStream()); return parser; }

    private static Document LoadDocument(Stream stream, string baseUri, ExternalResourceHandler resourceHandler)
    {
        try
        {
            // Setting Position needs a seekable stream, and a non-seekable one fails here before
            // loading starts.
            stream.Position = 0;
            var loadOptions = new ZenbeMex.Loading.LoadOptions();
            // An empty base URI leaves the library's default in place, so relative links resolve
            // by its own rules.
            if (!string.IsNullOrEmpty(baseUri)) loadOptions.BaseUri = baseUri;
            if (resourceHandler != null) loadOptions.ResourceLoadingCallback = new ExternalResourceCallback(resourceHandler);
            Singleton<ServiceKey>.GetInstance().auo<ZenbeMex.Loading.LoadOptions>(loadOptions, true, string.Empty);
            var document = new Document(StreamHelpers.NormalizeStream(stream), loadOptions);
            return document;
        }
        catch (ZenbeMex.UnsupportedFileFormatException)
        {
            // Other exceptions from the library pass through unchanged.
            throw new UnsupportedDocumentFormatException();
        }
        catch (ZenbeMex.FileCorruptedException ex)
        {
            throw new GalnoRasParserException(ex.Message);
        }
    }

    private string ReadPlainText()
    {
        try
        {
            var loadOptions = new ZenbeMex.Loading.LoadOptions(LoadFormat.Html, null, null);
            Singleton<ServiceKey>.GetInstance().auo<ZenbeMex.Loading.LoadOptions>(loadOptions, true, string.Empty);
            PlainTextDocument document;
            using (Stream documentStream = GetSource().OpenStream())
            {
                document = new PlainTextDocument(StreamHelpers.NormalizeStream(documentStream), loadOptions);
            }
            // Both line-break sequences are replaced with Environment.NewLine, so the output uses
            // the platform's line ending.
            var text = document.Text.Replace(ResourceStrings.azv(844076592), Environment.NewLine).Replace(ResourceStrings.azv(844076600), Environment.NewLine);
            return text;
        }
        catch (ZenbeMex.UnsupportedFileFormatException)
        {
            throw new UnsupportedDocumentFormatException();
        }
        catch (ZenbeMex.FileCorruptedException ex)
        {
            throw new GalnoRasParserException(ex.Message);
        }
    }
    public IEnumerable<PageImageArea> ExtractImageAreas()
    {
        Document document;
        using (Stream documentStream = GetSource().OpenStream())
        {
            // The base URI and resource handler are passed so linked resources resolve while the
            // document loads.
            document = LoadDocument(documentStream, this.GetBaseUri(), GetResourceHandler());
        }
        IList<PageImageArea> areas = new List<PageImageArea>();
        foreach (var node in document.GetChildNodes(NodeType.Shape, true))
        {
            Shape shape = node as Shape;
            // Shapes without image data or image bytes add no area.
            if (shape != null && shape.ImageData != null && shape.ImageData.ImageBytes != null)
                using (Stream imageStream = shape.ImageData.ToStream()) areas.Add(new PageImageArea(imageStream, DocumentFactory.api(shape.ImageData), shape.Rotation));
        }
        return areas;
    }

    private sealed class ExternalResourceCallback : IResourceLoadingCallback
    {
        private readonly ExternalResourceHandler handler;
        public ExternalResourceCallback(ExternalResourceHandler handler) => this.handler = handler;
        /// <summary>
        /// The handler sees the original URI, and any URI it sets is written back even when it
        /// skips the resource. Skipping wins over supplied data, supplied data becomes
        /// UserProvided, and otherwise the library loads the resource by default.
        /// </summary>
        public ResourceLoadingAction ResourceLoading(ResourceLoadingArgs args)
        {
            var loadingArgs = new ExternalResourceLoadingArgs(args.OriginalUri);
            handler.OnLoading(loadingArgs);
            args.Uri = loadingArgs.Uri;
            if (loadingArgs.Skipped) return ResourceLoadingAction.Skip;
            else if (loadingArgs.Data != null)
            {
                args.SetData(loadingArgs.Data);
                return ResourceLoadingAction.UserProvided;
            }
            return ResourceLoadingAction.Default;
        }
    }
}
