/*
 * Splits plain text into pages of whole-line ranges and renders them as HTML markup, images or
 * PDF. The constructor reads the stream, pretty-prints XML files, optionally substitutes
 * line-break markup, strips one sequence, splits on '\n', and runs Paginate. Paginate wraps each
 * line at MaxCharsPerRow and closes a page when MaxRowsPerPage rows are used up, storing each page
 * as a first and a last line index. BuildPageMarkup fills an HTML template with a page's lines,
 * which the image and PDF paths load back into a document. When all three resource services are
 * set, each page container is written as a separate resource.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

using GalnoRas.Viewer.Interfaces;

using ZenbeMex;
using ZenbeMex.Saving;

internal class PlainTextPaginator
{
    /// <summary>
    /// The three resource services are null until SetResourceServices runs; HasResourceServices
    /// requires all of them.
    /// </summary>
    protected IResourceStreamFactory resourceStreamFactory;
    protected IResourceResolver resourceStore;
    protected ILabelProvider resourcePolicy;

    private readonly string[] lines;
    private readonly Encoding encoding;
    /// <summary>
    /// Each Dimensions entry stores a page's first line index, read with GetWidth, and its last
    /// line index, read with GetHeight, both inclusive.
    /// </summary>
    private List<Dimensions> pages;
    private QuavaLioptions options;
    protected readonly string fileName;
    protected readonly GalnoRas.Viewer.FileType fileType;

    public PlainTextPaginator(Stream source, string name, GalnoRas.Viewer.FileType type, QuavaLioptions quavaLioptions, Encoding sourceEncoding = null)
    {
        fileName = name;
        fileType = type;
        encoding = sourceEncoding;
        options = quavaLioptions;
        // sourceEncoding may be null and is passed on as is.
        string text = StreamExtensions.ReadAllText(source, sourceEncoding);
        if (IsXmlFile(fileName))
        {
            text = this.FormatXml(text);
        }
        // The line-break substitutions apply only when the options ask for break tags. The
        // stripping and the split on '\n' always run, and the split gives at least one line even
        // for empty text.
        lines = (quavaLioptions.UseLineBreakTags() ? text.Replace(StringTable.Lookup(678633117), StringTable.Lookup(678673555)).Replace(StringTable.Lookup(678447668), StringTable.Lookup(678673640)) : text)
            .Replace(StringTable.Lookup(678452956), string.Empty)
            .Split(new[] { '\n' });
        // Pages must exist before any render or count call, which index into them.
        Paginate();
    }

    protected bool HasResourceServices()
    {
        return resourceStore != null
            && resourceStreamFactory != null
            && resourcePolicy != null;
    }

    public void SetResourceServices(IResourceStreamFactory streamFactory, IResourceResolver resolver, ILabelProvider policy)
    {
        resourceStreamFactory = streamFactory;
        resourceStore = resolver;
        resourcePolicy = policy;
    }

    private string FormatXml(string xml)
    {
        string result;
        try
        {
            var document = new XmlDocument();
            // With no resolver, external DTDs and entities are not fetched while parsing.
            document.XmlResolver = null;
            document.LoadXml(xml);
            StringBuilder output = new StringBuilder();
            var settings = new XmlWriterSettings
            {
                Indent = true,
                IndentChars = StringTable.Lookup(678692725),
                NewLineChars = StringTable.Lookup(678671134),
                NewLineHandling = NewLineHandling.Replace,
                Encoding = encoding,
                OmitXmlDeclaration = true,
                ConformanceLevel = ConformanceLevel.Fragment
            };
            using (XmlWriter writer = XmlWriter.Create(output, settings))
            {
                document.Save(writer);
            }
            result = output.ToString();
        }
        catch (Exception)
        {
            // Any parse or write failure falls back to the original text, so malformed XML is
            // paginated unformatted.
            result = xml;
        }
        return result;
    }

    private bool IsXmlFile(string path)
    {
        // Path.GetExtension keeps the leading dot, and the comparison is made in lower case.
        return Path.GetExtension(path).ToLowerInvariant() == StringTable.Lookup(678703987);
    }

    private void Paginate()
    {
        ResetPages();
        int start = 0;
        int rowsLeft = options.GetTextOptions().MaxRowsPerPage;
        int charsLeft = options.GetTextOptions().MaxCharsPerRow;
        for (int i = 0; i < lines.Length; i++)
        {
            for (int j = 0; j < lines[i].Length; j++)
            {
                // A full row wraps: the character counter resets and one more row is used.
                if (charsLeft == 0)
                {
                    charsLeft = options.GetTextOptions().MaxCharsPerRow;
                    rowsLeft--;
                }
                // Pages break only at line starts, so the current line moves whole to the next
                // page. If this line already starts the page (i == start), nothing is added and
                // the page just grows beyond MaxRowsPerPage rows.
                if (rowsLeft == 0)
                {
                    if (i > start)
                    {
                        pages.Add(new Dimensions(start, i - 1));
                    }
                    start = i;
                    rowsLeft = options.GetTextOptions().MaxRowsPerPage;
                }
                // CR and LF do not use up row width.
                if (IsCountedChar(lines[i][j]))
                {
                    charsLeft--;
                }
            }
            // This also catches the case where the previous line used the last row but the current
            // line is empty, so its inner loop never ran.
            if (rowsLeft == 0)
            {
                pages.Add(new Dimensions(start, i - 1));
                start = i;
                rowsLeft = options.GetTextOptions().MaxRowsPerPage;
            }
            rowsLeft--;
            charsLeft = options.GetTextOptions().MaxCharsPerRow;
        }
        // With MaxRowsPerPage of at least 1, each line leaves rowsLeft below the maximum, so the
        // last open range is added here.
        if (this.HasRemainder(rowsLeft, charsLeft))
        {
            pages.Add(new Dimensions(start, lines.Length - 1));
        }
    }

    private void ResetPages()
    {
        if (pages != null)
        {
            pages.Clear();
        }
        pages = new List<Dimensions>();
    }

    internal void ApplyOptions(QuavaLioptions quavaLioptions)
    {
        // Repaginates only when the row or char limits, search exclusion or the single-page flag
        // differ; otherwise the earlier options object stays in use.
        if (OptionsChanged(quavaLioptions))
        {
            options = quavaLioptions;
            Paginate();
        }
    }

    private bool OptionsChanged(QuavaLioptions other)
    {
        return options.GetTextOptions().MaxCharsPerRow != other.GetTextOptions().MaxCharsPerRow
            || options.GetTextOptions().MaxRowsPerPage != other.GetTextOptions().MaxRowsPerPage
            || options.IsSearchExcluded() != other.IsSearchExcluded()
            || options.RenderToSinglePage() != other.RenderToSinglePage();
    }

    private bool HasRemainder(int rowsLeft, int charsLeft)
    {
        return rowsLeft < options.GetTextOptions().MaxRowsPerPage
            || charsLeft < options.GetTextOptions().MaxCharsPerRow;
    }

    private static bool IsCountedChar(int code)
    {
        return code != 13 && code != 10;
    }

    public void WritePage(int pageNumber, Stream output, bool singlePage, bool excludeFromSearch)
    {
        // pageNumber is 1-based. In single-page mode the number is ignored and every line is
        // written.
        if (!singlePage)
        {
            StreamTextWriter.WriteUtf8(this.BuildPageMarkup(pageNumber - 1, true, excludeFromSearch), output);
            return;
        }
        this.WriteAllPages(output, excludeFromSearch);
    }

    private void WriteAllPages(Stream output, bool excludeFromSearch)
    {
        // The template is formatted with a marker string in the content slot and then split on
        // that marker. parts[0] is everything before the content and parts[1] everything after, so
        // the lines can be streamed one by one in between. The container uses page number 0.
        string[] parts = (ResourceLoader.ReadFlagOne() ? string.Format(StringTable.Lookup(678692229), fileName, StringTable.Lookup(678683018), this.BuildPageContainer(0, true, excludeFromSearch)) : string.Format(StringTable.Lookup(678692684), new object[] { fileName, ResourceLoader.ReadTextSetting(), StringTable.Lookup(678683018), this.BuildPageContainer(0, true, excludeFromSearch) })).Split(new[] { StringTable.Lookup(678683018) }, StringSplitOptions.None);
        StreamTextWriter.WriteUtf8(parts[0], output);
        for (int i = 0; i < lines.Length; i++)
        {
            StreamTextWriter.WriteUtf8(this.ProcessText(lines[i]), output);
            // Each line is followed by either a platform newline or a break tag, matching
            // BuildPageMarkup.
            StreamTextWriter.WriteUtf8((!options.UseLineBreakTags()) ? Environment.NewLine : StringTable.Lookup(678671497), output);
        }
        StreamTextWriter.WriteUtf8(parts[1], output);
    }

    public void RenderAsImage(Stream output, QuavaLioptions quavaLioptions)
    {
        // GetPageIndex is used directly as an index into pages, so it must be 0-based.
        string value = this.RenderPageMarkup(quavaLioptions);
        MemoryStream memoryStream = new MemoryStream();
        try
        {
            ZenbeMex.Document doc = LoadHtml(value, memoryStream);
            ApplyMargins(doc);
            ImageSaveOptions saveOptions = new ImageSaveOptions(this.ToSaveFormat(quavaLioptions.GetImageFormat()));
            // Quality is set only for JPEG output; the other formats ignore it.
            if (Equals(quavaLioptions.GetImageFormat(), GalnoRas.Viewer.Drawing.Image2DFormat.Jpeg))
            {
                saveOptions.JpegQuality = quavaLioptions.GetJpegQuality();
            }
            doc.Save(output, saveOptions);
        }
        finally
        {
            // The HTML buffer is kept until the save is done and disposed even if loading or
            // saving throws.
            if (memoryStream != null)
            {
                memoryStream.Dispose();
            }
        }
    }

    public void RenderAsPng(Stream output, QuavaLioptions quavaLioptions)
    {
        // Overwrites the image format on the caller's options object before rendering, so the
        // caller sees the change.
        quavaLioptions.SetImageFormat(GalnoRas.Viewer.Drawing.Image2DFormat.Png);
        this.RenderAsImage(output, quavaLioptions);
    }

    public void RenderAsJpeg(Stream output, QuavaLioptions quavaLioptions)
    {
        quavaLioptions.SetImageFormat(GalnoRas.Viewer.Drawing.Image2DFormat.Jpeg);
        this.RenderAsImage(output, quavaLioptions);
    }

    public void RenderAsPdf(Stream output, QuavaLioptions quavaLioptions)
    {
        using (DraneZo.Document document = PdfViewHandler.CreateEmptyDocument())
        {
            // Page numbers are 1-based. Each page is rendered to its own PDF, its pages are
            // appended to the combined document, and the page document is disposed right after.
            foreach (int pageNumber in quavaLioptions.GetPageNumbers())
            {
                int pageIndex = pageNumber - 1;
                using (DraneZo.Document pageDocument = this.CreatePdfPage(pageIndex))
                {
                    document.Pages.Add(pageDocument.Pages);
                }
            }
            document.Save(output);
        }
    }

    private DraneZo.Document CreatePdfPage(int pageIndex)
    {
        string value = string.Empty;
        // With no pages, an empty string is loaded instead of calling BuildPageMarkup, which would
        // throw on an empty list.
        if (pages.Count > 0)
        {
            value = this.BuildPageMarkup(pageIndex, false, false);
        }
        // memoryStream receives the PDF and is passed to OpenDocumentWithPassword, so only the
        // HTML input buffer is disposed here.
        MemoryStream memoryStream = new MemoryStream();
        MemoryStream memoryStream2 = new MemoryStream();
        try
        {
            byte[] bytes = FormatSettings.Utf8Encoding.GetBytes(value);
            memoryStream2.Write(bytes, 0, bytes.Length);
            memoryStream2.Position = 0L;
            ZenbeMex.Document document = WordDocumentViewer.LoadDocumentPlain(memoryStream2, new ZenbeMex.Loading.LoadOptions
            {
                LoadFormat = LoadFormat.Html
            });

            ApplyMargins(document);
            document.Save(memoryStream, SaveFormat.Pdf);
        }
        finally
        {
            if (memoryStream2 != null)
            {
                memoryStream2.Dispose();
            }
        }
        return PdfViewHandler.OpenDocumentWithPassword(memoryStream);
    }

    private SaveFormat ToSaveFormat(GalnoRas.Viewer.Drawing.Image2DFormat format)
    {
        // Only Bmp and Jpeg are mapped; every other format falls back to PNG.
        if (format.Equals(GalnoRas.Viewer.Drawing.Image2DFormat.Bmp))
        {
            return SaveFormat.Bmp;
        }
        if (format.Equals(GalnoRas.Viewer.Drawing.Image2DFormat.Jpeg))
        {
            return SaveFormat.Jpeg;
        }
        return SaveFormat.Png;
    }

    private static void ApplyMargins(ZenbeMex.Document document)
    {
        // Left, bottom and top margins share one value, and the right margin is about half of it.
        document.FirstSection.PageSetup.LeftMargin = document.FirstSection.PageSetup.BottomMargin = document.FirstSection.PageSetup.TopMargin = 56.6929;
        document.FirstSection.PageSetup.RightMargin = 28.3464;
    }

    private static ZenbeMex.Document LoadHtml(string html, MemoryStream buffer)
    {
        // Writes UTF-8 bytes into the caller's buffer and rewinds it so the loader reads from the
        // start; the caller disposes the buffer.
        byte[] bytes = FormatSettings.Utf8Encoding.GetBytes(html);
        buffer.Write(bytes, 0, bytes.Length);
        buffer.Position = 0L;
        return WordDocumentViewer.LoadDocument(buffer, new ZenbeMex.Loading.LoadOptions
        {
            LoadFormat = LoadFormat.Html
        });
    }

    internal int CountPages(QuavaLioptions quavaLioptions)
    {
        // Single-page rendering always counts as one page. Otherwise the same change check as
        // ApplyOptions may repaginate before counting.
        if (!quavaLioptions.RenderToSinglePage())
        {
            if (OptionsChanged(quavaLioptions))
            {
                options = quavaLioptions;
                Paginate();
            }
            return pages.Count;
        }
        return 1;
    }

    private string RenderPageMarkup(QuavaLioptions quavaLioptions)
    {
        return this.BuildPageMarkup(quavaLioptions.GetPageIndex(), false, quavaLioptions.IsSearchExcluded());
    }

    protected virtual string ProcessText(string text)
    {
        return text;
    }

    private string BuildPageMarkup(int pageIndex, bool hidden, bool excludeFromSearch)
    {
        // An index outside the page list makes the List indexer throw ArgumentOutOfRangeException.
        Dimensions range = pages[pageIndex];
        StringBuilder stringBuilder = new StringBuilder();
        // Copies the lines from the first to the last index inclusive, each followed by a newline
        // or a break tag.
        for (int i = range.GetWidth(); i <= range.GetHeight(); i++)
        {
            string value = lines[i];
            stringBuilder.Append(value);
            stringBuilder.Append((!options.UseLineBreakTags()) ? Environment.NewLine : StringTable.Lookup(678671497));
        }
        // ProcessText runs once on the whole page text; it is a subclass hook and returns the text
        // unchanged here.
        string content = this.ProcessText(stringBuilder.ToString());
        if (!ResourceLoader.ReadFlagOne())
        {
            // The template is chosen by ResourceLoader.ReadFlagOne(); this form takes an extra
            // text setting as its second argument. The container gets the 1-based page number.
            return string.Format(StringTable.Lookup(678692684), new object[] { fileName, ResourceLoader.ReadTextSetting(), content, this.BuildPageContainer(pageIndex + 1, hidden, excludeFromSearch) });
        }
        return string.Format(StringTable.Lookup(678692229), fileName, content, this.BuildPageContainer(pageIndex + 1, hidden, excludeFromSearch));
    }

    protected virtual string GetBreakMarkup(bool hidden, bool excludeFromSearch)
    {
        // Hidden containers use one of two StringTable strings, chosen by whether the page is
        // excluded from search; visible ones get no extra markup.
        if (hidden)
        {
            if (excludeFromSearch)
            {
                return StringTable.Lookup(678692086);
            }
            return StringTable.Lookup(678691962);
        }
        else
        {
            return string.Empty;
        }
    }

    protected virtual string BuildPageContainer(int pageNumber, bool hidden, bool excludeFromSearch)
    {
        string text = this.GetBreakMarkup(hidden, excludeFromSearch);
        // Without all three services, the markup is wrapped inline. With them, it is written to a
        // resource, and the container refers to the returned URL.
        if (!this.HasResourceServices())
        {
            return StringTable.Lookup(678697966) + text + StringTable.Lookup(678682040);
        }
        string value = this.WriteResource(pageNumber, text);
        return StringTable.Lookup(678697928) + value + StringTable.Lookup(678697949);
    }

    private string WriteResource(int pageNumber, string content)
    {
        GalnoRas.Viewer.Results.Resource resource = resourceStore.GetResource(StringTable.Lookup(678503570), false);
        string url = resourceStreamFactory.CreateResourceUrl(pageNumber, resource);
        // The releaser is built around the factory's ReleaseResourceStream and is disposed even if
        // writing throws. The stream is registered only after a successful write.
        ResourceReleaser releaser = new ResourceReleaser(new ReleaseResourceStream(resourceStreamFactory.ReleaseResourceStream));
        try
        {
            Stream stream = resourceStreamFactory.CreateResourceStream(pageNumber, resource);
            StreamTextWriter.WriteUtf8(content, stream);
            releaser.AddEntry(pageNumber, resource, stream);
        }
        finally
        {
            ((IDisposable)releaser).Dispose();
        }
        return url;
    }
}
