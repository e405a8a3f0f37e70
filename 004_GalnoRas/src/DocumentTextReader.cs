/*
 * Exposes text, formatted text, embedded images and a change session for a document loaded through
 * ZenbeMex. Image extraction passes the base path and any external-resource handler into
 * LoadWordDocument, where ExternalResourceCallback lets the handler act on each linked resource.
 * Plain text reads the source as HTML, while formatted text loads it through DocumentLoader2. Each
 * operation reopens the source stream and closes it once loading returns, so later work uses only
 * the loaded document.
 */
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Reads HTML-like sources through ZenbeMex. Relative links resolve against a base path that is
/// worked out once from the source name.
/// </summary>
internal sealed class DocumentTextReader : DocumentParserBase
{
    private string basePath;

    public DocumentTextReader(ParserInput input, ParserContext context) : base(input, context)
    {
        // An empty or missing source name gives an empty base path, which LoadWordDocument then
        // leaves out of BaseUri.
        if (string.IsNullOrEmpty(input.GetSourceName()))
        {
            SetBasePath(string.Empty);
            return;
        }

        // Relative names fail Uri.TryCreate and absolute file URIs report IsFile; both take the
        // directory part of the name as a file-system base.
        if (!Uri.TryCreate(input.GetSourceName(), UriKind.Absolute, out var uri) || uri.IsFile)
        {
            SetBasePath(Path.GetDirectoryName(input.GetSourceName()));
            return;
        }

        var stringBuilder = new System.Text.StringBuilder();
        stringBuilder.Append(uri.Scheme);
        stringBuilder.Append("://");
        stringBuilder.Append(uri.Authority);
        // Every path segment except the last is appended, which drops the file name. For a path
        // /docs/page.html the segments are "/", "docs/" and "page.html", so the base ends in
        // "/docs/". Any query or fragment is not carried over.
        for (var i = 0; i < uri.Segments.Length - 1; i++)
        {
            stringBuilder.Append(uri.Segments[i]);
        }

        SetBasePath(stringBuilder.ToString());
    }

    public string GetBasePath() => basePath;

    private void SetBasePath(string value) => basePath = value;

    /// <summary>
    /// Names must match exactly, including case. Any other name, null included, falls to default
    /// and returns false.
    /// </summary>
    public override bool SupportsFeature(string name)
    {
        switch (name)
        {
            case "Text":
            case "FormattedText":
            case "Search":
            case "Highlight":
            case "Images":
            case "Structure":
                return true;
            default:
                return false;
        }
    }

    public override System.IO.TextReader GetText(int? maxTextLength, GalnoRas.Parser.Options.TextOptions textOptions)
    {
        return new System.IO.StringReader(ReadPlainText());
    }

    public override System.IO.TextReader GetFormattedText(int? maxTextLength, GalnoRas.Parser.Options.FormattedTextOptions formattedTextOptions)
    {
        ZenbeMex.Document document;
        using (var documentStream = GetDocument().OpenStream())
        {
            // This path passes neither the base path nor the external-resource handler; its second
            // argument is null.
            document = DocumentLoader2.LoadDocument(documentStream, null);
        }
        var format = CreateFormatter(formattedTextOptions.Mode);
        // A LengthTracker is passed only when LayoutMath.IsActivated() is false; otherwise the
        // renderer receives null.
        return new System.IO.StringReader(DocumentTextRenderer.Render(maxTextLength, format, DocumentLoader2.CreateLayoutCollector(document), LayoutMath.IsActivated() ? null : new LengthTracker()));
    }

    public override System.Collections.Generic.IEnumerable<GalnoRas.Parser.Data.PageImageArea> GetImageAreas(int? maxImageCount, GalnoRas.Parser.Options.PageAreaOptions pageAreaOptions)
    {
        return ExtractPageImages();
    }

    protected override IChangeSession CreateChangeSession()
    {
        // This method does not dispose the stream it opens.
        return new StreamDocumentReader(GetDocument().OpenStream());
    }

    private static ZenbeMex.Document LoadWordDocument(Stream stream, string value, GalnoRas.Parser.Options.ExternalResourceHandler externalResourceHandler)
    {
        try
        {
            // Rewinds so that loading starts at the first byte. A stream that can't seek throws
            // NotSupportedException here, which the catches below don't translate.
            stream.Position = 0;
            var loadOptions = new ZenbeMex.Loading.LoadOptions();
            if (!string.IsNullOrEmpty(value))
            {
                loadOptions.BaseUri = value;
            }
            if (externalResourceHandler != null)
            {
                loadOptions.ResourceLoadingCallback = new ExternalResourceCallback(externalResourceHandler);
            }
            LazySingleton<RegistryKey>.GetInstance().ApplyTo(loadOptions, true, "");
            var document = new ZenbeMex.Document(PassThroughStreams.ReturnStream(stream), loadOptions);
            return document;
        } catch (ZenbeMex.UnsupportedFileFormatException)
        {
            // Only these two ZenbeMex errors are translated: an unsupported format becomes an
            // exception with no message, and corruption keeps ZenbeMex's message. Other exceptions
            // propagate unchanged.
            throw new GalnoRas.Parser.Exceptions.UnsupportedDocumentFormatException();
        } catch (ZenbeMex.FileCorruptedException exception)
        {
            throw new GalnoRas.Parser.Exceptions.GalnoRasParserException(exception.Message);
        }
    }

    private String ReadPlainText()
    {
        try
        {
            // The format is fixed to HTML here, whereas LoadWordDocument sets no format.
            var loadOptions = new ZenbeMex.Loading.LoadOptions(ZenbeMex.LoadFormat.Html, null, null);
            LazySingleton<RegistryKey>.GetInstance().ApplyTo(loadOptions, true, "");
            string text;
            using (var documentStream = GetDocument().OpenStream())
            {
                text = new ZenbeMex.PlainTextDocument(PassThroughStreams.ReturnStream(documentStream), loadOptions).Text;
            }
            // ZenbeMex writes line breaks as vertical tab and page breaks as form feed. Both
            // become the platform newline.
            text = text.Replace("\x0B", System.Environment.NewLine).Replace("\x0C", System.Environment.NewLine);
            return text;
        } catch (ZenbeMex.UnsupportedFileFormatException)
        {
            throw new GalnoRas.Parser.Exceptions.UnsupportedDocumentFormatException();
        } catch (ZenbeMex.FileCorruptedException exception)
        {
            throw new GalnoRas.Parser.Exceptions.GalnoRasParserException(exception.Message);
        }
    }

    public IEnumerable<GalnoRas.Parser.Data.PageImageArea> ExtractPageImages()
    {
        IList<GalnoRas.Parser.Data.PageImageArea> pageImageAreas;
        ZenbeMex.Drawing.Shape shape = null;
        ZenbeMex.Document document;
        using (var documentStream = GetDocument().OpenStream())
        {
            // The document is loaded with the base path so that relative image links can resolve.
            document = LoadWordDocument(documentStream, GetBasePath(), GetExternalResources());
        }
        pageImageAreas = new System.Collections.Generic.List<GalnoRas.Parser.Data.PageImageArea>();
        foreach (var item in document.GetChildNodes(ZenbeMex.NodeType.Shape, true))
        {
            shape = item as ZenbeMex.Drawing.Shape;
            // Shapes without image data or image bytes add nothing, and a document with no such
            // shapes yields an empty list.
            if (shape != null && shape.ImageData != null && shape.ImageData.ImageBytes != null)
            {
                // The image stream is disposed as soon as the PageImageArea constructor returns.
                // The file type and rotation come from the same shape.
                using (var stream = shape.ImageData.ToStream())
                {
                    pageImageAreas.Add(new GalnoRas.Parser.Data.PageImageArea(
                        stream,
                        DocumentLoader2.GetImageFileType(shape.ImageData),
                        shape.Rotation));
                }
            }
        }
        return pageImageAreas;
    }

    /// <summary>
    /// Adapts an ExternalResourceHandler to ZenbeMex's resource callback; LoadWordDocument creates
    /// one only when a handler is given.
    /// </summary>
    private sealed class ExternalResourceCallback : ZenbeMex.Loading.IResourceLoadingCallback
    {
        private readonly GalnoRas.Parser.Options.ExternalResourceHandler handler;

        public ExternalResourceCallback(GalnoRas.Parser.Options.ExternalResourceHandler value)
        {
            handler = value;
        }

        public ZenbeMex.Loading.ResourceLoadingAction ResourceLoading(ZenbeMex.Loading.ResourceLoadingArgs args)
        {
            // The handler may rewrite the URI, skip the resource or supply its bytes. Skipping
            // wins over supplied data. With neither, ZenbeMex loads from the possibly
            // rewritten URI.
            var resourceLoadingArgs = new GalnoRas.Parser.Options.ExternalResourceLoadingArgs(args.OriginalUri);
            handler.OnLoading(resourceLoadingArgs);
            // The URI is copied back before the checks, so a rewrite reaches ZenbeMex even when
            // the resource is skipped or supplied.
            args.Uri = resourceLoadingArgs.Uri;
            if (resourceLoadingArgs.Skipped)
            {
                return ZenbeMex.Loading.ResourceLoadingAction.Skip;
            }
            if (resourceLoadingArgs.Data != null)
            {
                args.SetData(resourceLoadingArgs.Data);
                return ZenbeMex.Loading.ResourceLoadingAction.UserProvided;
            }
            return ZenbeMex.Loading.ResourceLoadingAction.Default;
        }
    }
}
