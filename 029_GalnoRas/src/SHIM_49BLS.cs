/// <summary>
/// Describes a mailbox viewer entry and renders mail messages for preview, plus small CSS value
/// types and adapters. ResourceTable answers name, description, path and text-map queries from
/// StringTable lookups and never matches a value. PreviewRenderer filters the messages of an
/// IMailSource, builds HTML from them, and either writes that HTML out or loads it into a ZenbeMex
/// document saved as a document, image or PDF. It caches page ranges built from the message count
/// and the options' version limit, and each public save method calls EnsurePagesLoaded before it
/// reads them. The remaining types are page writers that forward to a renderer or loader, a
/// delegate-backed resource stream factory, a key-derived byte mask cipher, CSS length, size and
/// value-list types with value equality, and a handle node that copies numbers from other ValueNode
/// kinds by their kind code.
/// </summary>
internal sealed class ResourceTable : IEntry
{
    public ResourceTable()
    {
    }
    [System.Runtime.CompilerServices.SpecialName]
    public string GetName()
    {
        return StringTable.Lookup(678453808);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public string GetDescription()
    {
        return StringTable.Lookup(678453774);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public string GetPath()
    {
        return StringTable.Lookup(678453764);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public string GetKey()
    {
        return null;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public System.Collections.Generic.IList<IndexedTextMap> GetTextMaps()
    {
        return new System.Collections.Generic.List<IndexedTextMap>() { new IndexedTextMap(StringTable.Lookup(678453866), new System.Collections.Generic.Dictionary<int, string>() { { 0, StringTable.Lookup(678444798) } }), new IndexedTextMap(StringTable.Lookup(678429232), new System.Collections.Generic.Dictionary<int, string>() { { 1, StringTable.Lookup(678444798) } }), new IndexedTextMap(StringTable.Lookup(678453886), new System.Collections.Generic.Dictionary<int, string>() { { 0, StringTable.Lookup(678444611) } }), new IndexedTextMap(StringTable.Lookup(678453827), new System.Collections.Generic.Dictionary<int, string>() { { 0, StringTable.Lookup(678444611) } }), new IndexedTextMap(StringTable.Lookup(678453840), new System.Collections.Generic.Dictionary<int, string>() { { 0, (string)null } }), new IndexedTextMap(StringTable.Lookup(678453668), new System.Collections.Generic.Dictionary<int, string>() { { 1, StringTable.Lookup(678444316) } }), new IndexedTextMap(StringTable.Lookup(678459939), new System.Collections.Generic.Dictionary<int, string>() { { 1, StringTable.Lookup(678461224) } }), new IndexedTextMap(StringTable.Lookup(678461238), new System.Collections.Generic.Dictionary<int, string>() { { 1, StringTable.Lookup(678461224) } }) };
    }
    public bool IsMatch(string value)
    {
        return false;
    }
    public override string ToString()
    {
        return GetDescription();
    }
}
internal sealed class PreviewRenderer
{
    /// <summary>
    /// The templates are read from the string table once per type and shared by every renderer
    /// instance.
    /// </summary>
    private static readonly string MarkupTemplate = StringTable.Lookup(678705086);
    private static readonly string PageTemplate = StringTable.Lookup(678704884);
    private static readonly string MessageTemplate = StringTable.Lookup(678704396);
    private static readonly string MessageSeparator = StringTable.Lookup(678704352);
    private static readonly string FontStyleTemplate = StringTable.Lookup(678704178);
    /// <summary>
    /// Set to 0 in the constructor and never changed here, so BuildMarkup always emits exactly one
    /// nesting style rule.
    /// </summary>
    private readonly int nestingDepth;
    private readonly IMailSource mailSource;
    private readonly GalnoRas.Viewer.Options.LoadOptions loadOptions;
    private readonly GalnoRas.Viewer.Logging.ILogger logger;
    /// <summary>
    /// Options used to build the cached pages; it is compared with the incoming options to decide
    /// whether the cache is stale.
    /// </summary>
    private RenderOptions2 lastOptions;
    /// <summary>
    /// Cached page ranges, each an IndexPair of start message index and message count; null until
    /// the first EnsurePagesLoaded call.
    /// </summary>
    private System.Collections.Generic.List<IndexPair> pages;
    public PreviewRenderer(IMailSource source, GalnoRas.Viewer.Options.LoadOptions options, GalnoRas.Viewer.Logging.ILogger log)
    {
        this.mailSource = source;
        this.loadOptions = options;
        this.logger = log;
        nestingDepth = 0;
    }
    /// <summary>
    /// A limit of 0 (no limit) or of 5 and above gives pages of 5 messages; a smaller limit becomes
    /// the page size itself, so 3 gives 3 and 7 gives 5.
    /// </summary>
    private int GetPageSize(int limit)
    {
        if (limit == 0 || limit >= 5)
        {
            return 5;
        }
        return limit;
    }
    /// <summary>
    /// Counts the cached page ranges after refreshing them; when no message matches, CreatePages
    /// returns an empty list and this gives 0.
    /// </summary>
    public int CountPages(RenderOptions2 options)
    {
        this.EnsurePagesLoaded(options);
        return pages.Count;
    }
    public void EnsurePagesLoaded(RenderOptions2 options)
    {
        // The null check runs first, so lastOptions is only compared once a first load has stored
        // it.
        if (pages == null || lastOptions.IsChangedFrom(options))
        {
            lastOptions = options;
            pages = CreatePages(options);
        }
    }
    /// <summary>
    /// Writes the whole multi-message markup as UTF-8 and then rewinds, so the caller can read the
    /// stream from the start; the stream must be writable and seekable.
    /// </summary>
    public void WriteMarkup(System.IO.Stream output, RenderOptions2 options)
    {
        string markup = BuildMarkup(options);
        byte[] bytes = FormatSettings.Utf8Encoding.GetBytes(markup);
        output.Write(bytes, 0, bytes.Length);
        output.Position = 0L;
    }
    private string BuildMarkup(RenderOptions2 options)
    {
        string fontStyle = GetFontStyle();
        System.Text.StringBuilder body = new System.Text.StringBuilder();
        body.Append(BuildBody(options, true));
        System.Text.StringBuilder styles = new System.Text.StringBuilder(Resources2.WarningMessage());
        // Emits one style rule per nesting level from 0 up to nestingDepth, passing the level and
        // ten times the level to the format; with depth 0 that is the single pair (0, 0).
        for (int level = 0; level <= nestingDepth; level++)
        {
            styles.AppendFormat(StringTable.Lookup(678704213), level, level * 10);
        }
        // The second template slot is always filled with an empty string.
        string markup = string.Format(MarkupTemplate, styles, string.Empty, fontStyle, body);
        return markup;
    }
    /// <summary>
    /// Renders only the page chosen by options.GetPageIndex(), loads that HTML into a ZenbeMex
    /// document, sets the side margins and saves it in the format mapped by ToSaveFormat.
    /// </summary>
    public void SaveDocument(System.IO.Stream output, RenderOptions2 options)
    {
        this.EnsurePagesLoaded(options);
        string html = BuildPageHtml(options);
        // The buffer holds the HTML bytes the document is loaded from and is disposed once the
        // document has been saved to output.
        using (System.IO.MemoryStream buffer = new System.IO.MemoryStream())
        {
            ZenbeMex.Document document = LoadHtmlDocument(html, buffer);
            SetMargins(document);
            ZenbeMex.SaveFormat format = ToSaveFormat(options.GetOutputFormat());
            document.Save(output, format);
        }
    }
    /// <summary>
    /// Follows the same path as SaveDocument, but always saves as JPEG and takes the JPEG quality
    /// from options.GetRotation().
    /// </summary>
    public void SaveAsImage(System.IO.Stream output, RenderOptions2 options)
    {
        this.EnsurePagesLoaded(options);
        string html = BuildPageHtml(options);
        using (System.IO.MemoryStream buffer = new System.IO.MemoryStream())
        {
            ZenbeMex.Document document = LoadHtmlDocument(html, buffer);
            ZenbeMex.Saving.ImageSaveOptions imageOptions = new ZenbeMex.Saving.ImageSaveOptions(ZenbeMex.SaveFormat.Jpeg);
            imageOptions.JpegQuality = options.GetRotation();
            SetMargins(document);
            document.Save(output, imageOptions);
        }
    }
    /// <summary>
    /// Writes the HTML into the caller's buffer and rewinds it before loading, because the loader
    /// reads the buffer from its current position; the buffer must stay open until the document is
    /// saved.
    /// </summary>
    private ZenbeMex.Document LoadHtmlDocument(string html, System.IO.MemoryStream buffer)
    {
        byte[] bytes = FormatSettings.Utf8Encoding.GetBytes(html);
        buffer.Write(bytes, 0, bytes.Length);
        buffer.Position = 0L;
        ZenbeMex.Loading.LoadOptions wordsOptions = new ZenbeMex.Loading.LoadOptions();
        wordsOptions.LoadFormat = ZenbeMex.LoadFormat.Html;
        wordsOptions.ResourceLoadingCallback = ResourceCallbacks.daq(loadOptions, logger);
        return WordDocumentViewer.LoadDocumentPlain(buffer, wordsOptions);
    }
    private string BuildBody(RenderOptions2 options, bool withScript)
    {
        System.Text.StringBuilder body = new System.Text.StringBuilder();
        string messagesHtml = BuildMessagesHtml(options);
        // The last format argument appends an extra fragment only when withScript is true;
        // BuildMarkup always passes true.
        body.Append(string.Format(StringTable.Lookup(678693763), StringTable.Lookup(678440062), 0, StringTable.Lookup(678693710), messagesHtml, withScript ? StringTable.Lookup(678623186) : string.Empty));
        return body.ToString();
    }
    /// <summary>
    /// Builds the HTML for one cached page; with no pages the content stays empty and only the page
    /// template, warning and font style remain. The page index is not range-checked here, so an
    /// index past the cached pages throws from the list indexer.
    /// </summary>
    private string BuildPageHtml(RenderOptions2 options)
    {
        string content = string.Empty;
        string fontStyle = GetFontStyle();
        if (pages.Count > 0)
        {
            IndexPair page = pages[options.GetPageIndex()];
            content += RenderPageMessages(options, page.GetIndex(), page.GetCount());
        }
        return string.Format(PageTemplate, Resources2.WarningMessage(), fontStyle, content);
    }
    /// <summary>
    /// Page numbers in options.GetPageRange() are 1-based; each one is rendered to its own PDF and
    /// its pages are appended to one result document, so a range of 2, 3 yields two pages in that
    /// order.
    /// </summary>
    public void SavePdf(System.IO.Stream output, RenderOptions2 options)
    {
        this.EnsurePagesLoaded(options);
        using (DraneZo.Document result = PdfViewHandler.CreateEmptyDocument())
        {
            foreach (int pageNumber in options.GetPageRange())
            {
                int pageIndex = pageNumber - 1;
                // Each per-page PDF is disposed right after its pages are added to the result.
                using (DraneZo.Document pagePdf = RenderPagePdf(options, pageIndex))
                {
                    result.Pages.Add(pagePdf.Pages);
                }
            }
            result.Save(output);
        }
    }
    /// <summary>
    /// Counts the matching messages before fetching them, so the source is enumerated twice; with
    /// no match the error message is placed between the opening and closing fragments instead of
    /// messages.
    /// </summary>
    private string BuildMessagesHtml(RenderOptions2 options)
    {
        System.Text.StringBuilder html = new System.Text.StringBuilder(StringTable.Lookup(678693715));
        // When the options carry no output target, empty strings are passed, which IsMatch treats
        // as no filter, so every message counts.
        int matchCount = options.HasOutputTarget() ? CountMatches(options.GetDirectoryPath(), options.GetFileName()) : CountMatches(string.Empty, string.Empty);
        if (matchCount > 0)
        {
            System.Collections.Generic.List<Aspose.Email.MailMessage> messages = options.HasOutputTarget() ? FindMessages(options.GetDirectoryPath(), options.GetFileName()) : FindMessages(string.Empty, string.Empty);
            // A nonzero version caps the number of messages shown: with 12 matches and version 5,
            // RemoveRange(5, 7) keeps the first five.
            if (options.version != 0 && messages.Count > options.version)
            {
                int excess = messages.Count - options.version;
                messages.RemoveRange(options.version, excess);
            }
            html.Append(RenderMessages(messages));
        }
        else
        {
            html.Append(Resources2.ErrorMessage());
        }
        html.Append(StringTable.Lookup(678693526));
        return html.ToString();
    }
    /// <summary>
    /// Places the separator only between messages: the position counter reaches messages.Count on
    /// the last item, so three messages get two separators.
    /// </summary>
    private string RenderMessages(System.Collections.Generic.IList<Aspose.Email.MailMessage> messages)
    {
        System.Text.StringBuilder html = new System.Text.StringBuilder();
        int position = 1;
        foreach (Aspose.Email.MailMessage message in messages)
        {
            // MBOX messages are converted to HTML through the mail library; other file types use
            // the stored body text or HTML directly.
            string body = loadOptions.FileType == GalnoRas.Viewer.FileType.MBOX ? RenderMessageBody(message) : GetMessageBody(message);
            html.Append(string.Format(MessageTemplate, FormatAddresses(message.To), HtmlTextEncoder2.EncodeHtmlText(message.Subject), body));
            if (position != messages.Count)
            {
                position++;
                html.Append(MessageSeparator);
            }
        }
        return html.ToString();
    }
    /// <summary>
    /// Saves the message as HTML with its resources embedded in the HTML, decodes the bytes as
    /// UTF-8, and keeps only the part cut out by ExtractBody.
    /// </summary>
    private string RenderMessageBody(Aspose.Email.MailMessage message)
    {
        Aspose.Email.HtmlSaveOptions saveOptions = new Aspose.Email.HtmlSaveOptions();
        saveOptions.ResourceRenderingMode = Aspose.Email.ResourceRenderingMode.EmbedIntoHTML;
        using (System.IO.MemoryStream buffer = new System.IO.MemoryStream())
        {
            message.Save(buffer, saveOptions);
            string html = System.Text.Encoding.UTF8.GetString(buffer.ToArray());
            return ExtractBody(html);
        }
    }
    /// <summary>
    /// Cuts the HTML in three case-insensitive searches: from the first marker, past the next
    /// occurrence of the second marker (assumed one character long, hence the +1), up to the third
    /// marker. If a marker is absent, IndexOf returns -1 and Substring either starts from a shifted
    /// position or throws.
    /// </summary>
    private string ExtractBody(string html)
    {
        int bodyStart = html.IndexOf(StringTable.Lookup(678693629), System.StringComparison.InvariantCultureIgnoreCase);
        html = html.Substring(bodyStart);
        int tagEnd = html.IndexOf(StringTable.Lookup(678447668), System.StringComparison.InvariantCultureIgnoreCase);
        html = html.Substring(tagEnd + 1);
        int bodyEnd = html.IndexOf(StringTable.Lookup(678682093), System.StringComparison.InvariantCultureIgnoreCase);
        html = html.Substring(0, bodyEnd);
        return html;
    }
    /// <summary>
    /// Plain-text bodies are HTML-encoded so their text is shown literally; HTML bodies are
    /// returned unchanged.
    /// </summary>
    private string GetMessageBody(Aspose.Email.MailMessage message)
    {
        if (!message.IsBodyHtml)
        {
            return HtmlTextEncoder2.EncodeHtmlText(message.Body);
        }
        return message.HtmlBody;
    }
    /// <summary>
    /// Formats each recipient; when a display name is present it is HTML-encoded with a suffix and
    /// the address is wrapped between two further strings, otherwise only the formatted address is
    /// used. The entries are then joined with a separator.
    /// </summary>
    private static string FormatAddresses(Aspose.Email.MailAddressCollection addresses)
    {
        System.Collections.Generic.List<string> parts = new System.Collections.Generic.List<string>();
        foreach (Aspose.Email.MailAddress address in addresses)
        {
            string addressText = string.Format(StringTable.Lookup(678693577), address.Address);
            parts.Add(string.Format(StringTable.Lookup(678438610), string.IsNullOrEmpty(address.DisplayName) ? string.Empty : HtmlTextEncoder2.EncodeHtmlText(address.DisplayName) + StringTable.Lookup(678437205), string.IsNullOrEmpty(address.DisplayName) ? addressText : StringTable.Lookup(678439677) + addressText + StringTable.Lookup(678439669)));
        }
        return string.Join(StringTable.Lookup(678447783), parts.ToArray());
    }
    /// <summary>
    /// Walks the whole message source on every call and keeps messages that IsMatch accepts, in
    /// source order.
    /// </summary>
    private System.Collections.Generic.List<Aspose.Email.MailMessage> FindMessages(string text, string address)
    {
        System.Collections.Generic.IEnumerator<Aspose.Email.MailMessage> enumerator = mailSource.GetMessages().GetEnumerator();
        System.Collections.Generic.List<Aspose.Email.MailMessage> found = new System.Collections.Generic.List<Aspose.Email.MailMessage>();
        while (enumerator.MoveNext())
        {
            if (IsMatch(enumerator.Current, text, address))
            {
                found.Add(enumerator.Current);
            }
        }
        return found;
    }
    private int CountMatches(string text, string address)
    {
        return CountMatches(text, address, System.Threading.CancellationToken.None);
    }
    /// <summary>
    /// Checks the token before each message, so cancellation is traced and raised between messages
    /// rather than only at the end.
    /// </summary>
    private int CountMatches(string text, string address, System.Threading.CancellationToken cancellationToken)
    {
        System.Collections.Generic.IEnumerator<Aspose.Email.MailMessage> enumerator = mailSource.GetMessages().GetEnumerator();
        int count = 0;
        while (enumerator.MoveNext())
        {
            CancellationTokenExtensions.TraceAndThrowIfCancelled(cancellationToken, logger);
            if (IsMatch(enumerator.Current, text, address))
            {
                count++;
            }
        }
        return count;
    }
    public System.Collections.Generic.IEnumerable<Aspose.Email.MailMessage> GetMessages()
    {
        return mailSource.GetMessages();
    }
    /// <summary>
    /// Skips the first start messages and collects up to count messages after them; with start 5
    /// and count 5 it returns source indices 5 through 9, and it stops enumerating once count is
    /// reached.
    /// </summary>
    private System.Collections.Generic.List<Aspose.Email.MailMessage> TakeMessages(int start, int count)
    {
        System.Collections.Generic.IEnumerator<Aspose.Email.MailMessage> enumerator = mailSource.GetMessages().GetEnumerator();
        System.Collections.Generic.List<Aspose.Email.MailMessage> taken = new System.Collections.Generic.List<Aspose.Email.MailMessage>();
        int index = 0;
        while (enumerator.MoveNext() && taken.Count < count)
        {
            if (index >= start)
            {
                taken.Add(enumerator.Current);
            }
            index++;
        }
        return taken;
    }
    /// <summary>
    /// Renders the messages of one page range; a count of 0 is turned into the default page size of
    /// 5.
    /// </summary>
    private string RenderPageMessages(RenderOptions2 options, int start, int count)
    {
        System.Text.StringBuilder html = new System.Text.StringBuilder();
        if (count == 0)
        {
            count = GetPageSize(count);
        }
        System.Collections.Generic.List<Aspose.Email.MailMessage> messages;
        if (options.HasOutputTarget())
        {
            // GetRange throws when start plus count runs past the filtered list, so the page
            // ranges must come from the same filter and source state.
            System.Collections.Generic.List<Aspose.Email.MailMessage> range = FindMessages(options.GetDirectoryPath(), options.GetFileName()).GetRange(start, count);
            messages = new System.Collections.Generic.List<Aspose.Email.MailMessage>();
            messages.AddRange(range);
        }
        else
        {
            messages = TakeMessages(start, count);
        }
        int position = 1;
        foreach (Aspose.Email.MailMessage message in messages)
        {
            string body = loadOptions.FileType == GalnoRas.Viewer.FileType.MBOX ? RenderMessageBody(message) : GetMessageBody(message);
            string recipients = FormatAddresses(message.To);
            // Recipient text longer than 100 characters is cut to its first 100 characters and a
            // suffix is appended.
            if (recipients.Length > 100)
            {
                recipients = recipients.Substring(0, 100) + StringTable.Lookup(678693422);
            }
            html.Append(string.Format(StringTable.Lookup(678693412), recipients, message.Subject, body));
            if (position != messages.Count)
            {
                position++;
                html.Append(MessageSeparator);
            }
        }
        return html.ToString();
    }
    /// <summary>
    /// Only Bmp and Jpeg map to their own formats; every other Image2DFormat falls back to Png.
    /// </summary>
    private ZenbeMex.SaveFormat ToSaveFormat(GalnoRas.Viewer.Drawing.Image2DFormat format)
    {
        if (format.Equals(GalnoRas.Viewer.Drawing.Image2DFormat.Bmp))
        {
            return ZenbeMex.SaveFormat.Bmp;
        }
        if (format.Equals(GalnoRas.Viewer.Drawing.Image2DFormat.Jpeg))
        {
            return ZenbeMex.SaveFormat.Jpeg;
        }
        return ZenbeMex.SaveFormat.Png;
    }
    /// <summary>
    /// Builds the page HTML the same way as BuildPageHtml but for the given pageIndex, converts it
    /// to PDF in memory, and reopens that PDF as a DraneZo document. With no cached pages an empty
    /// HTML string is converted.
    /// </summary>
    private DraneZo.Document RenderPagePdf(RenderOptions2 options, int pageIndex)
    {
        System.IO.MemoryStream htmlStream;
        string html = string.Empty;
        if (pages.Count > 0)
        {
            html = string.Empty;
            string fontStyle = GetFontStyle();
            IndexPair page = pages[pageIndex];
            html += RenderPageMessages(options, page.GetIndex(), page.GetCount());
            html = string.Format(PageTemplate, Resources2.WarningMessage(), fontStyle, html);
        }
        // This stream is not disposed here; it is passed to OpenDocumentWithPassword, which reads
        // the PDF from it.
        System.IO.MemoryStream pdfStream = new System.IO.MemoryStream();
        using (htmlStream = new System.IO.MemoryStream())
        {
            byte[] bytes = FormatSettings.Utf8Encoding.GetBytes(html);
            htmlStream.Write(bytes, 0, bytes.Length);
            htmlStream.Position = 0L;
            ZenbeMex.Loading.LoadOptions wordsOptions = new ZenbeMex.Loading.LoadOptions();
            wordsOptions.LoadFormat = ZenbeMex.LoadFormat.Html;
            // Unlike LoadHtmlDocument, this path creates a ResourceLoadingHandler with the
            // configured resource loading timeout.
            wordsOptions.ResourceLoadingCallback = new ResourceLoadingHandler(loadOptions.ResourceLoadingTimeout, logger);
            ZenbeMex.Document document = WordDocumentViewer.LoadDocumentPlain(htmlStream, wordsOptions);
            SetMargins(document);
            document.Save(pdfStream, ZenbeMex.SaveFormat.Pdf);
        }
        return PdfViewHandler.OpenDocumentWithPassword(pdfStream);
    }
    /// <summary>
    /// Only the first section's left and right margins are set, both to 50; other sections and the
    /// top and bottom margins keep their values.
    /// </summary>
    private static void SetMargins(ZenbeMex.Document document)
    {
        document.FirstSection.PageSetup.LeftMargin = 50d;
        document.FirstSection.PageSetup.RightMargin = 50d;
    }
    /// <summary>
    /// Returns an empty list when no message matches, so CountPages is 0 and FillPages is never
    /// called.
    /// </summary>
    private System.Collections.Generic.List<IndexPair> CreatePages(RenderOptions2 options)
    {
        System.Collections.Generic.List<IndexPair> result = new System.Collections.Generic.List<IndexPair>();
        if (CountMessages(options) > 0)
        {
            FillPages(result, options);
        }
        return result;
    }
    private void FillPages(System.Collections.Generic.List<IndexPair> target, RenderOptions2 options)
    {
        if (target == null)
        {
            throw new System.ArgumentNullException(StringTable.Lookup(678693250));
        }
        int pageSize = GetPageSize(options.version);
        int messageCount = CountMessages(options);
        // The version limit applies only when it is positive and below the match count. With 12
        // messages and version 0 the size is 5 and total 12, giving (0,5), (5,5), (10,2); with
        // version 8 the size is 5 and total 8, giving (0,5), (5,3).
        int total = options.version > 0 && options.version < messageCount ? options.version : messageCount;
        int start = 0;
        while (start < total)
        {
            // The last range is shortened to the messages that remain, so no range reaches past
            // total.
            if (start + pageSize > total)
            {
                int remaining = total - start;
                target.Add(new IndexPair(start, remaining));
            }
            else
            {
                target.Add(new IndexPair(start, pageSize));
            }
            start += pageSize;
        }
    }
    private int CountMessages(RenderOptions2 options)
    {
        return CountMessages(options, System.Threading.CancellationToken.None);
    }
    private int CountMessages(RenderOptions2 options, System.Threading.CancellationToken cancellationToken)
    {
        if (options.HasOutputTarget())
        {
            return CountMatches(options.GetDirectoryPath(), options.GetFileName(), cancellationToken);
        }
        return CountMatches(string.Empty, string.Empty, cancellationToken);
    }
    /// <summary>
    /// With no text and no address it accepts every message; otherwise the checks are combined with
    /// OR, so either condition alone is enough.
    /// </summary>
    private bool IsMatch(Aspose.Email.MailMessage message, string text, string address)
    {
        bool matched = false;
        System.Collections.Generic.List<bool> checks = new System.Collections.Generic.List<bool>();
        if (!string.IsNullOrEmpty(text))
        {
            // Uses string.Contains, which is ordinal and case-sensitive, on both the subject and
            // the body.
            bool textFound = message.Subject.Contains(text) || message.Body.Contains(text);
            checks.Add(textFound);
        }
        if (!string.IsNullOrEmpty(address))
        {
            // The address string is cast to a MailAddress and looked up among the recipients; it
            // also matches any substring of the sender's original address string.
            bool addressFound = message.To.Contains((Aspose.Email.MailAddress)address) || message.From.OriginalAddressString.Contains(address);
            checks.Add(addressFound);
        }
        if (checks.Count == 0)
        {
            return true;
        }
        foreach (bool check in checks)
        {
            matched |= check;
        }
        return matched;
    }
    /// <summary>
    /// Returns no font style when ReadFlagOne() is true; otherwise the text setting is placed into
    /// FontStyleTemplate.
    /// </summary>
    private string GetFontStyle()
    {
        if (ResourceLoader.ReadFlagOne())
        {
            return string.Empty;
        }
        string setting = ResourceLoader.ReadTextSetting();
        return string.Format(FontStyleTemplate, setting);
    }
    /// <summary>
    /// Despite its name, it returns the number of matching messages, not the number of pages.
    /// </summary>
    internal int CountPagesCancellable(RenderOptions2 options, System.Threading.CancellationToken cancellationToken)
    {
        return CountMessages(options, cancellationToken);
    }
}
internal sealed class PageStreamWriter3 : PngViewBase
{
    private readonly WordsPageRenderer renderer;
    private WordsPageRenderer GetRenderer()
    {
        return renderer;
    }
    /// <summary>
    /// Converts the 1-based page number to the renderer's 0-based index.
    /// </summary>
    protected internal override void WritePageStream(int pageNumber, System.IO.Stream output)
    {
        GetRenderer().SaveAsImage(pageNumber - 1, output);
    }
}
internal sealed class PageResourceProvider : HtmlPageHandler
{
    private readonly ViewInfoLoader2 loader;
    private ViewInfoLoader2 GetLoader()
    {
        return loader;
    }
    /// <summary>
    /// The page number is not used, so every page gets the same GIF data URI built from the
    /// loader's stream.
    /// </summary>
    protected override string GetPageContent(int pageNumber)
    {
        return ImageUtils.ToDataUri(GetLoader().OpenStream(), GalnoRas.Viewer.FileType.GIF.Extension);
    }
    protected override PageOrientation GetPageState(int pageNumber)
    {
        return GetLoader().GetOrientation();
    }
}
internal sealed class ByteMaskCipher : CipherBase
{
    /// <summary>
    /// Builds both mask arrays from the key's ASCII bytes and row 0 of the byte table; the key must
    /// have at least as many characters as each array, or indexing keyBytes throws.
    /// </summary>
    internal ByteMaskCipher(string key) : base(key)
    {
        byte[] keyBytes = System.Text.Encoding.ASCII.GetBytes(key);
        for (int i = 0; i < mkg().Length; i++)
        {
            mkg()[i] = (byte)(LookupTables2.byteTable[0, i] ^ keyBytes[i]);
        }
        for (int j = 0; j < mkh().Length; j++)
        {
            // Because & binds tighter than |, this is (table & key) | 12, so bits 2 and 3 are
            // always set in every entry.
            mkh()[j] = (byte)(LookupTables2.byteTable[0, j] & keyBytes[j] | 12);
        }
    }
    /// <summary>
    /// XORs the character at index with the matching mask byte; the text must be at least index + 1
    /// characters long.
    /// </summary>
    internal override char DecodeChar(string text, int index)
    {
        return (char)(mkg()[index] ^ text[index]);
    }
    /// <summary>
    /// The input text is not read; the result depends only on the index, the mask entry and row 1
    /// of the byte table.
    /// </summary>
    internal override char EncodeChar(string text, int index)
    {
        return (char)(mkh()[index] | LookupTables2.byteTable[1, index]);
    }
    internal override char __nbded0a7369238fec3fb22adc(string text, int index)
    {
        char result = '0';
        // Every third index uses the mask ORed with the row-1 byte shifted left by 2; other
        // indices OR the iiu() entry with the parity (value % 2) of the row-0 byte.
        if (index % 3 == 0)
        {
            result = (char)(mkh()[index] | LookupTables2.byteTable[1, index] << 2);
        }
        else
        {
            result = (char)(iiu()[index] | LookupTables2.byteTable[0, index] % 2);
        }
        return result;
    }
    internal override CipherBase CreateCipher(string key)
    {
        return new ByteMaskCipher(key);
    }
}
/// <summary>
/// Each interface method passes its arguments straight to the delegate supplied at construction.
/// </summary>
internal sealed class ResourceStreamFactory2 : GalnoRas.Viewer.Interfaces.IResourceStreamFactory
{
    private readonly GalnoRas.Viewer.Interfaces.CreateResourceStream createStream;
    private readonly GalnoRas.Viewer.Interfaces.ReleaseResourceStream releaseStream;
    private readonly GalnoRas.Viewer.Interfaces.CreateResourceUrl createUrl;
    public ResourceStreamFactory2(GalnoRas.Viewer.Interfaces.CreateResourceStream createResourceStream, GalnoRas.Viewer.Interfaces.ReleaseResourceStream releaseResourceStream, GalnoRas.Viewer.Interfaces.CreateResourceUrl createResourceUrl)
    {
        this.createStream = createResourceStream;
        this.releaseStream = releaseResourceStream;
        this.createUrl = createResourceUrl;
    }
    public System.IO.Stream CreateResourceStream(int pageNumber, GalnoRas.Viewer.Results.Resource resource)
    {
        return createStream(pageNumber, resource);
    }
    public string CreateResourceUrl(int pageNumber, GalnoRas.Viewer.Results.Resource resource)
    {
        return createUrl(pageNumber, resource);
    }
    public void ReleaseResourceStream(int pageNumber, GalnoRas.Viewer.Results.Resource resource, System.IO.Stream resourceStream)
    {
        releaseStream(pageNumber, resource, resourceStream);
    }
}
internal sealed class CssValueList : ICssValue, System.IEquatable<CssValueList>
{
    private readonly NonEmptyList2<PositionValue> values;
    private CssValueList(NonEmptyList2<PositionValue> items)
    {
        values = items;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public CssProperty GetProperty()
    {
        return CssProperty.Height;
    }
    /// <summary>
    /// True only when the list holds exactly one value and that value's own check reports true.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsSingleKeyword()
    {
        if (values.Count == 1)
        {
            return values.RemoveFirst().__n93a392794062bd09e94b25ef();
        }
        return false;
    }
    public NonEmptyList2<PositionValue> GetValues()
    {
        return values;
    }
    /// <summary>
    /// A single keyword is returned as is; otherwise the first value is followed by each value from
    /// index 1 on, each preceded by a separator, all in one pooled StringBuilder returned to the
    /// pool.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public string GetCssText()
    {
        if (IsSingleKeyword())
        {
            return values.RemoveFirst().ToString();
        }
        System.Text.StringBuilder builder = StringBuilderPool.RentBuilder();
        builder.Append(values.RemoveFirst().ToString());
        for (int i = 1; i < values.Count; i++)
        {
            builder.Append(StringTable.Lookup(678439662));
            PositionValue value = values[i];
            builder.Append(value.ToString());
        }
        return StringBuilderPool.ReturnBuilder(builder);
    }
    public override string ToString()
    {
        return GetCssText();
    }
    /// <summary>
    /// Same reference or both null gives true, exactly one null gives false; otherwise the lists
    /// must have equal counts and pairwise equal values in the same order.
    /// </summary>
    private static bool AreEqual(CssValueList left, CssValueList right)
    {
        if ((object)left == (object)right)
        {
            return true;
        }
        if ((object)right == null || (object)left == null)
        {
            return false;
        }
        if (left.values.Count != right.values.Count)
        {
            return false;
        }
        for (int i = 0; i < left.values.Count; i++)
        {
            PositionValue leftValue = left.values[i];
            PositionValue rightValue = right.values[i];
            if (leftValue != rightValue)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// A non-CssValueList object becomes null through the as cast, so it compares unequal to any
    /// non-null list.
    /// </summary>
    private static bool AreEqual(CssValueList left, object right)
    {
        CssValueList other = right as CssValueList;
        return AreEqual(left, other);
    }
    public bool Equals(CssValueList other)
    {
        return AreEqual(this, other);
    }
    public override bool Equals(object obj)
    {
        return AreEqual(this, obj);
    }
    public static bool operator ==(CssValueList left, CssValueList right)
    {
        return AreEqual(left, right);
    }
    public static bool operator !=(CssValueList left, CssValueList right)
    {
        return !AreEqual(left, right);
    }
    public static CssValueList CreateEmpty()
    {
        return new CssValueList(new NonEmptyList2<PositionValue>(PositionValue.ftp));
    }
    public static CssValueList CreateFromParts(string first, string second)
    {
        return new CssValueList(new NonEmptyList2<PositionValue>(PositionValue.ftq(first, second)));
    }
    /// <summary>
    /// Rejects input that TextFlow.jop accepts, then trims the text and parses it into a one-value
    /// list.
    /// </summary>
    public static CssValueList Parse(string text)
    {
        if (TextFlow.jop(text))
        {
            throw new System.ArgumentException(StringTable.Lookup(678563238), StringTable.Lookup(678563220));
        }
        text = text.Trim();
        return new CssValueList(new NonEmptyList2<PositionValue>(PositionValue.ftq(text)));
    }
    public static CssValueList FromValue(PositionValue value)
    {
        return new CssValueList(new NonEmptyList2<PositionValue>(value));
    }
    /// <summary>
    /// Only a null sequence is rejected here; any further check on the items belongs to
    /// NonEmptyList2.
    /// </summary>
    public static CssValueList FromValues(System.Collections.Generic.IEnumerable<PositionValue> items)
    {
        if (items == null)
        {
            throw new System.ArgumentNullException(StringTable.Lookup(678563297));
        }
        return new CssValueList(new NonEmptyList2<PositionValue>(items));
    }
}
internal abstract partial class ValueNode
{
    /// <summary>
    /// Kind code given by the subclass; HandleValueNode passes 0, which is the code its CopyFrom
    /// accepts for a HandleValueNode source.
    /// </summary>
    private readonly int kind;
    private System.Type valueType;
    public abstract object Value21();
    public abstract void SetValue3(object value);
    public abstract ValueNode CopyFrom(ValueNode source);
    public abstract ValueNode Clone();
    protected ValueNode(int nodeKind)
    {
        this.kind = nodeKind;
    }
}
internal partial struct BackgroundSize : ITextNode, ITextSerializer, System.IEquatable<ITextNode>, System.IEquatable<BackgroundSize>
{
    /// <summary>
    /// Keyword sizes use multiples of 32 (Auto 0 through Inherit 160), while bit 16 marks a set
    /// width and bit 8 a set height; both lengths together give 24.
    /// </summary>
    private readonly byte flags;
    private readonly CssLength2 width;
    private readonly CssLength2 height;
    private BackgroundSize(byte mode)
    {
        flags = mode;
        width = CssLength2.Zero;
        height = CssLength2.Zero;
    }
    private BackgroundSize(CssLength2 widthValue, CssLength2 heightValue)
    {
        width = widthValue;
        height = heightValue;
        flags = 24;
    }
    /// <summary>
    /// Only the chosen dimension takes the value, the other stays CssLength2.Zero; for example a
    /// height alone gives flags 8 and width Zero.
    /// </summary>
    private BackgroundSize(CssLength2 value, bool isWidth)
    {
        byte mode;
        if (isWidth)
        {
            width = value;
            height = CssLength2.Zero;
            mode = 16;
        }
        else
        {
            width = CssLength2.Zero;
            height = value;
            mode = 8;
        }
        flags = mode;
    }
    public const string Name = "background-size";
    public static readonly BackgroundSize Auto = new BackgroundSize(0);
    public static readonly BackgroundSize Contain = new BackgroundSize(32);
    public static readonly BackgroundSize Cover = new BackgroundSize(64);
    public static readonly BackgroundSize Length = new BackgroundSize(96);
    public static readonly BackgroundSize Stretch = new BackgroundSize(128);
    public static readonly BackgroundSize Inherit = new BackgroundSize(160);
    public bool Equals(BackgroundSize other)
    {
        // Two sizes are equal only when the flags and both lengths match, so the same width with
        // different flags stays unequal.
        return flags == other.flags && width == other.width && height == other.height;
    }
    public override bool Equals(object obj)
    {
        if (Validation.IsNull(obj))
        {
            return false;
        }
        return obj is BackgroundSize && Equals((BackgroundSize)obj);
    }
    public override int GetHashCode()
    {
        // Combines the three fields with the multiplier 397, so fields in different positions
        // affect the hash differently.
        return ((flags.GetHashCode() * 397) ^ width.GetHashCode()) * 397 ^ height.GetHashCode();
    }
    public static bool operator ==(BackgroundSize left, BackgroundSize right)
    {
        return left.Equals(right);
    }
    public static bool operator !=(BackgroundSize left, BackgroundSize right)
    {
        return !left.Equals(right);
    }
}
internal sealed class CssValue4
{
    internal CssValue4(string text)
    {
        kind = ValueKind.Keyword;
        length = CssLength2.Zero;
        keyword = text;
    }
    internal CssValue4(CssLength2 value)
    {
        kind = ValueKind.Length;
        length = value;
        keyword = null;
    }
    /// <summary>
    /// Accepts only the kinds from Inherit (2) to ImportantFlag (5); Keyword and Length need their
    /// own constructors, which supply the keyword text or the length.
    /// </summary>
    internal CssValue4(ValueKind valueKind)
    {
        if ((byte)valueKind < 2 || (byte)valueKind > 5)
        {
            throw new System.ArgumentOutOfRangeException(StringTable.Lookup(678562691));
        }
        kind = valueKind;
        length = CssLength2.Zero;
        keyword = null;
    }
    public override string ToString()
    {
        switch (kind)
        {
            case ValueKind.Keyword:
                return keyword;
            case ValueKind.Inherit:
                return StringTable.Lookup(678468093);
            case ValueKind.Initial:
                return StringTable.Lookup(678468047);
            case ValueKind.Unset:
                return StringTable.Lookup(678467897);
            case ValueKind.Length:
                return length.ToString();
            case ValueKind.ImportantFlag:
                return StringTable.Lookup(678562665);
            default:
                // Reached only for a kind outside the declared enum values.
                throw new System.ComponentModel.InvalidEnumArgumentException(StringTable.Lookup(678562680), (int)kind, ((object)kind).GetType());
        }
    }
    internal enum ValueKind : byte
    {
        Keyword = 0,
        Length = 1,
        Inherit = 2,
        Initial = 3,
        Unset = 4,
        ImportantFlag = 5,
    }
    private readonly ValueKind kind;
    private readonly CssLength2 length;
    private readonly string keyword;
}
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit, Pack = 4, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
internal partial struct CssLength2 : System.IEquatable<CssLength2>, IIdentifier, System.IEquatable<IIdentifier>, System.ICloneable
{
    internal enum Unit : byte
    {
        Unitless = 0,
        Px = 1,
        Em = 2,
        Ex = 3,
        Cm = 4,
        Mm = 5,
        In = 6,
        Pt = 7,
        Pc = 8,
        Ch = 9,
        Rem = 10,
        Vw = 11,
        Vh = 12,
        Vmin = 13,
        Vmax = 14,
        Percent = 15,
    }
    /// <summary>
    /// Integer lengths pack 64 with the unit code into flags; for Percent (15) that gives 79, and
    /// Zero is a unitless 0 with flags 64.
    /// </summary>
    private CssLength2(CssLength2.Unit unit, int value)
    {
        byte unitCode = (byte)unit;
        byte packed = (byte)(64 | unitCode);
        flags = packed;
        floatValue = 0f;
        intValue = value;
    }
    /// <summary>
    /// Float lengths pack 192 with the unit code, setting bit 128 in addition to bit 64; a float Px
    /// (1) gives 193.
    /// </summary>
    private CssLength2(CssLength2.Unit unit, float value)
    {
        byte unitCode = (byte)unit;
        byte packed = (byte)(192 | unitCode);
        flags = packed;
        intValue = 0;
        floatValue = value;
    }
    [System.Runtime.InteropServices.FieldOffset(0)]
    private readonly byte flags;
    [System.Runtime.InteropServices.FieldOffset(4)]
    private readonly int intValue;
    /// <summary>
    /// Shares offset 4 with intValue, so the struct stores either an integer or a float in the same
    /// four bytes, and flags tells which was written.
    /// </summary>
    [System.Runtime.InteropServices.FieldOffset(4)]
    private readonly float floatValue;
    public static readonly CssLength2 Zero = new CssLength2(CssLength2.Unit.Unitless, 0);
    public static readonly CssLength2 HundredPercent = new CssLength2(CssLength2.Unit.Percent, 100);
    public static readonly CssLength2 FiftyPercent = new CssLength2(CssLength2.Unit.Percent, 50);
    public static readonly CssLength2 ZeroPercent = new CssLength2(CssLength2.Unit.Percent, 0);
    /// <summary>
    /// Returns one fixed string when dta() is true; otherwise it formats the integer or float with
    /// the invariant culture and appends nothing for unitless, one string for percent, and the
    /// lower-case unit name for other units, so Em gives "em".
    /// </summary>
    public override string ToString()
    {
        if (dta())
        {
            return StringTable.Lookup(678440062);
        }
        string text;
        if (dtb())
        {
            int number = intValue;
            text = number.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
        else
        {
            text = floatValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
        if (ltj() == CssLength2.Unit.Unitless)
        {
            return text;
        }
        if (ltj() == CssLength2.Unit.Percent)
        {
            return text + StringTable.Lookup(678486814);
        }
        return text + ltj().ToString().ToLowerInvariant();
    }
    /// <summary>
    /// Multiplies the integer or the float form, as chosen by dtb(), and keeps the original unit.
    /// </summary>
    public static CssLength2 operator *(CssLength2 length, int factor)
    {
        if (length.dtb())
        {
            return dsz(length.ltm() * factor, length.ltj());
        }
        return dsz(length.ltl() * factor, length.ltj());
    }
    public bool Equals(CssLength2 other)
    {
        return dsz(this, other);
    }
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        // The as cast to a nullable CssLength2 is empty for any other boxed type, which then
        // compares unequal.
        System.Nullable<CssLength2> other = obj as System.Nullable<CssLength2>;
        if (!other.HasValue)
        {
            return false;
        }
        return dsz(this, other.Value);
    }
    public static bool operator ==(CssLength2 left, CssLength2 right)
    {
        return dsz(left, right);
    }
    public static bool operator !=(CssLength2 left, CssLength2 right)
    {
        return !dsz(left, right);
    }
    /// <summary>
    /// Uses intValue even for float lengths; it overlaps floatValue, so the float's bit pattern
    /// goes into the hash.
    /// </summary>
    public override int GetHashCode()
    {
        if (dta())
        {
            return 0;
        }
        return flags.GetHashCode() ^ intValue.GetHashCode();
    }
}
internal sealed class HandleValueNode : ValueNode
{
    private nint handle;
    public HandleValueNode() : base(0)
    {
    }
    public nint GetHandle()
    {
        return handle;
    }
    public void SetHandle(nint value)
    {
        handle = value;
    }
    /// <summary>
    /// Copies the handle and the value that lta() returns into a new node.
    /// </summary>
    public override ValueNode Clone()
    {
        HandleValueNode copy = new HandleValueNode();
        copy.SetHandle(handle);
        copy.dsa(lta());
        return copy;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override object Value21()
    {
        return GetHandle();
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override void SetValue3(object value)
    {
        SetHandle((nint)value);
    }
    /// <summary>
    /// Copies lta() from the source, then reads the source's kind code and casts it to the matching
    /// concrete type to convert its number to a handle; an unlisted kind throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public override ValueNode CopyFrom(ValueNode source)
    {
        dsa(source.lta());
        int sourceKind = source.dsa();
        switch (sourceKind)
        {
            case 0:
                SetHandle(((HandleValueNode)source).GetHandle());
                break;
            case 12:
                SetHandle((nint)((ByteValue)source).GetNumber());
                break;
            case 26:
                SetHandle((nint)((Int16Value)source).GetValue());
                break;
            case 1:
                SetHandle((nint)((SizeHolder)source).ftc());
                break;
            case 17:
                SetHandle((nint)((SByteValue)source).GetValue());
                break;
            case 16:
                SetHandle((nint)((UInt16Variant)source).GetValue());
                break;
            case 3:
                SetHandle((nint)((UnsignedIntegerValue)source).GetValue());
                break;
            case 13:
                SetHandle((nint)((Int64Variant)source).GetValue());
                break;
            case 14:
                SetHandle((nint)((UlongValue)source).GetValue());
                break;
            case 7:
                SetHandle((nint)((ObjectValue)source).GetValue());
                break;
            case 22:
                SetHandle((nint)((FloatPropertyValue)source).Value20());
                break;
            case 19:
                // The enum value is first converted to Int64 and then narrowed to a native
                // integer.
                SetHandle((nint)System.Convert.ToInt64(((EnumProperty)source).bks()));
                break;
            case 8:
                SetHandle((nint)((NumberValue)source).GetNumber());
                break;
            case 21:
                // A method source gives its method pointer directly rather than a converted
                // number.
                MethodValue method = (MethodValue)source;
                SetHandle(method.GetMethodPointer());
                break;
            default:
                throw new System.ArgumentOutOfRangeException();
        }
        return this;
    }
}
