/*
 * Loads plain text into a Document. The constructor settles the load options, the encoding and
 * whether the text holds bidirectional content. Open then creates the DocumentBuilder, reads the
 * stream as text blocks and writes each one as an indented paragraph or list item. Character-count
 * indents become widths by measuring text in the builder's font, and previousBlock carries list
 * state between blocks so numbering is switched off when a list ends.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using ZenbeMex;
using ZenbeMex.Loading;
using ZenbeMex.Lists;

internal sealed partial class TextDocumentLoader : IStreamHandle
{
    /// <summary>
    /// Null until Open; MeasureText uses a temporary builder while it is null.
    /// </summary>
    private DocumentBuilder builder;
    private TextBlock previousBlock;
    private Dictionary<TextBlock, List> lists;
    /// <summary>
    /// Cached width used by ScaleIndent; a negative value means it has not been measured yet.
    /// </summary>
    private double charWidth;
    private readonly Stream stream;
    private readonly Document document;
    private readonly Encoding encoding;
    private readonly bool isBidi;
    private readonly TxtLoadOptions loadOptions;

    internal TextDocumentLoader(Stream stream, LoadOptions options, FileFormatInfo formatInfo, Document document)
    {
        this.stream = stream;
        this.document = document;
        // Options of any other type, including null, are wrapped in a new TxtLoadOptions.
        this.loadOptions = options as TxtLoadOptions;
        if (this.loadOptions == null)
            this.loadOptions = new TxtLoadOptions(options);
        FileFormatInfo info;
        if (formatInfo != null)
            info = formatInfo;
        else
        {
            // Without supplied format info, the format is detected from the stream itself.
            FileFormatDetector detector = new FileFormatDetector();
            info = detector.DetectFormat(this.stream);
        }

        this.encoding = TextDocumentLoader.ResolveEncoding(this.loadOptions, info);
        this.isBidi = info.HasBidiText();
        this.charWidth = -1;
    }

    internal TextDocumentLoader(Stream stream, Document document, FileFormatInfo formatInfo) : this(stream, null, formatInfo, document)
    {
    }

    public void Open()
    {
        // Recorded before anything is written, so the trailing-paragraph cleanup below applies
        // only to documents that started empty.
        bool isNewDocument = this.document.FirstSection == null;
        this.builder = new DocumentBuilder(this.document);
        // && binds tighter than ||, so RightToLeft always turns on bidi and Auto does so only when
        // detection found bidirectional text.
        if (this.loadOptions.DocumentDirection == DocumentDirection.RightToLeft || this.loadOptions.DocumentDirection == DocumentDirection.Auto && this.isBidi)
            this.builder.ParagraphFormat.Bidi = true;
        TextDocumentLoader.ApplyDefaultFont(this.builder);
        PlainTextParser parser = new PlainTextParser(new StreamReader(this.stream, this.encoding), this.loadOptions);
        this.lists = new Dictionary<TextBlock, List>();
        // Reset so that indent widths are measured with this builder's font.
        this.charWidth = -1;
        LoadingNotifier notifier = new LoadingNotifier(this.document, this.loadOptions);
        foreach (TextBlock block in parser.ReadBlocks(notifier))
            this.ProcessBlock(block);
        // EndList otherwise runs only when a non-list block follows, so a list reaching the end of
        // the text is closed here.
        this.EndList();
        // Removes the empty paragraph left after the last block, but only for a document that was
        // empty when Open began.
        if (isNewDocument && !this.document.FirstSection.Body.LastParagraph.HasChildNodes)
            this.document.FirstSection.Body.LastParagraph.Remove();
        this.document.Accept(new FontRunVisitor());
        this.document.FirstSection.GetLayoutCache().Invalidate();
    }

    public System.IO.Stream GetStream()
    {
        return null;
    }

    /// <summary>
    /// charWidth is the width of the ten-letter sample, so count 2 returns twice that width.
    /// </summary>
    internal double ScaleIndent(int count)
    {
        if (this.charWidth < 0)
            this.charWidth = this.MeasureText("WWWWWWWWWW");
        return this.charWidth * count;
    }

    /// <summary>
    /// Uses the load-option encoding first, then the detected encoding, then UTF-8; either argument
    /// may be null.
    /// </summary>
    internal static Encoding ResolveEncoding(LoadOptions options, FileFormatInfo formatInfo)
    {
        if (options != null && options.Encoding != null)
            return options.Encoding;
        if (formatInfo != null && formatInfo.Encoding != null)
            return formatInfo.Encoding;
        return Encoding.UTF8;
    }

    private void ProcessBlock(TextBlock block)
    {
        // A list block continues or starts a list; any other block first ends a running list.
        if (block.GetListInfo() != null)
            this.ProcessListBlock(block);
        else
        {
            this.EndList();
            this.ProcessParagraphBlock(block);
        }

        this.previousBlock = block;
    }

    private void ProcessParagraphBlock(TextBlock block)
    {
        this.builder.ParagraphFormat.LeftIndent = this.ScaleIndent(block.GetLeftIndent());
        this.builder.ParagraphFormat.FirstLineIndent = this.ScaleIndent(block.GetFirstLineIndent());
        block.WriteTo(this.builder, this.loadOptions);
        // A page break in the block starts a new section on a new page after the block's text.
        if (block.HasPageBreak())
            this.builder.StartNewSection(SectionStart.NewPage);
    }

    private void EndList()
    {
        if (this.previousBlock != null && this.previousBlock.GetListInfo() != null)
            this.builder.ListFormat.RemoveNumbers();
    }

    /// <summary>
    /// Before Open there is no builder, so a fresh one set to the default font is used.
    /// </summary>
    private double MeasureText(string text)
    {
        DocumentBuilder measureBuilder;
        if (this.builder == null)
        {
            measureBuilder = new DocumentBuilder();
            TextDocumentLoader.ApplyDefaultFont(measureBuilder);
        }
        else
        {
            measureBuilder = this.builder;
        }

        Font font = measureBuilder.Font;
        return measureBuilder.Document.GetFontProvider().GetFontRun(font.Name, (float)font.Size, font.GetStyle()).GetTextWidth(text);
    }

    private void ProcessListBlock(TextBlock block)
    {
        this.EnsureList(block);
        this.ApplyListLevel(block.GetListInfo());
        // Sets a hanging indent: the label width, measured with an X appended, is pulled back from
        // the left indent. Prefix width 20 and label width 15 give a left indent of 35 and a
        // first-line indent of -15, so the label starts at 20.
        double prefixWidth = this.MeasureText(block.GetListInfo().GetPrefix());
        double labelWidth = this.MeasureText(block.GetListInfo().GetLabel() + "X");
        this.builder.ParagraphFormat.LeftIndent = prefixWidth + labelWidth;
        this.builder.ParagraphFormat.FirstLineIndent = -labelWidth;
        block.WriteTo(this.builder, this.loadOptions);
        if (block.HasPageBreak())
            this.builder.StartNewSection(SectionStart.NewPage);
    }

    private void ApplyListLevel(ListItemInfo item)
    {
        this.builder.ListFormat.ListLevelNumber = item.GetLevel();
        this.builder.ListFormat.ListLevel.NumberStyle = item.GetScheme().GetNumberStyle();
        TextDocumentLoader.ApplyDefaultFont(this.builder.ListFormat.ListLevel.Font);
        this.builder.ListFormat.ListLevel.NumberFormat = item.GetScheme().GetNumberFormat(item.GetLevel());
    }

    private static void ApplyDefaultFont(DocumentBuilder builder)
    {
        if (builder != null)
            TextDocumentLoader.ApplyDefaultFont(builder.Font);
    }

    /// <summary>
    /// Applies a fixed font name and a 10.5 size to both regular and bidi text, for the builder and
    /// for list labels.
    /// </summary>
    private static void ApplyDefaultFont(Font font)
    {
        font.Name = "MS Mincho";
        font.Size = 10.5;
        font.SizeBi = 10.5;
    }

    /// <summary>
    /// Reports false on every call; GetStream likewise returns null.
    /// </summary>
    public bool IsOpen()
    {
        return false;
    }
}
