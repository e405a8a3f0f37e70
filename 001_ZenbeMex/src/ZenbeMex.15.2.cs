/*
 * Reads document metadata from an XML stream into typed fields, describes list levels, writes
 * paragraph, frame and list markup for an export visitor, and supplies a stack step and a bounded
 * random key generator. DocumentProperties3.Load walks a fixed element path and hands every value
 * it finds to SetProperty. SetProperty routes known names to typed setters, sends dates through
 * ParseDate, and keeps unknown names in a dictionary. ParagraphListWriter is driven by the
 * visitor: VisitParagraph writes frame, paragraph and list starts, and VisitParagraphEnd writes
 * the matching ends. VisitParagraphEnd then stores the paragraph as the visitor's current node,
 * which the next VisitParagraph call reads to decide whether a frame or list carries on. List
 * nesting is worked out from the visitor's page tracker, and WriteListEnd passes each list
 * paragraph it finishes to the tracker's edqv.
 */
using System.Linq;
using System.Xml.Linq;

internal sealed class DocumentProperties3
{
    /// <summary>
    /// Built once in the static constructor and shared by every instance; ParseDate reads its named
    /// groups for the date text, the offset sign, the hours and the minutes.
    /// </summary>
    private static readonly System.Text.RegularExpressions.Regex dateRegex;
    /// <summary>
    /// Stays null until SetProperty meets a name that no typed setter handles, so
    /// GetExtraProperties returns null for documents without such names.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, string> extraProperties;
    private string title;
    private string author;
    private string subject;
    private string keywords;
    private string company;
    private string producer;
    private System.Nullable<System.DateTime> lastModified;
    private System.Nullable<System.DateTime> created;
    /// <summary>
    /// Null when no trusted value was read, or when the last value read was not a valid boolean.
    /// </summary>
    private System.Nullable<bool> trusted;
    static DocumentProperties3()
    {
        // Compiled and Singleline, so the pattern is compiled a single time and '.' in it also
        // matches line breaks.
        dateRegex = new System.Text.RegularExpressions.Regex(StringTable2.Lookup(-2077003891), System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.Singleline);
    }
    public string GetTitle()
    {
        return title;
    }
    private void SetTitle(string value)
    {
        title = value;
    }
    public string GetAuthor()
    {
        return author;
    }
    private void SetAuthor(string value)
    {
        author = value;
    }
    public string GetSubject()
    {
        return subject;
    }
    private void SetSubject(string value)
    {
        subject = value;
    }
    public string GetKeywords()
    {
        return keywords;
    }
    private void SetKeywords(string value)
    {
        keywords = value;
    }
    public string GetCompany()
    {
        return company;
    }
    private void SetCompany(string value)
    {
        company = value;
    }
    public string GetProducer()
    {
        return producer;
    }
    private void SetProducer(string value)
    {
        producer = value;
    }
    public System.Nullable<System.DateTime> GetLastModified()
    {
        return lastModified;
    }
    private void SetLastModified(System.Nullable<System.DateTime> value)
    {
        lastModified = value;
    }
    public System.Nullable<System.DateTime> GetCreated()
    {
        return created;
    }
    private void SetCreated(System.Nullable<System.DateTime> value)
    {
        created = value;
    }
    public System.Nullable<bool> GetTrusted()
    {
        return trusted;
    }
    private void SetTrusted(System.Nullable<bool> value)
    {
        trusted = value;
    }
    /// <summary>
    /// Returns the live dictionary as a read-only view, or null if no unrecognised property has
    /// been stored; callers must check for null.
    /// </summary>
    public System.Collections.Generic.IReadOnlyDictionary<string, string> GetExtraProperties()
    {
        return extraProperties;
    }
    /// <summary>
    /// Empty or null text, a failed match and a date part that TryParseExact rejects all give a
    /// null result rather than an exception.
    /// </summary>
    private static System.Nullable<System.DateTime> ParseDate(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return new System.Nullable<System.DateTime>();
        }
    
        var match = dateRegex.Match(text);
        if (match.Success)
        {
            System.DateTime result;
            // A null format provider makes TryParseExact use the current culture;
            // DateTimeStyles.None leaves the parsed value with Kind Unspecified until the end of
            // the method.
            if (!System.DateTime.TryParseExact(match.Groups[StringTable2.Lookup(-2076983762)].Value, StringTable2.Lookup(-2076897165), null, System.Globalization.DateTimeStyles.None, out result))
            {
                return new System.Nullable<System.DateTime>();
            }
    
            // Stays 0 when the sign group matches neither expected value, and that drops the hour
            // and minute offset entirely.
            var sign = 0;
            var signText = match.Groups[StringTable2.Lookup(-2077003792)].Value;
            if (signText == StringTable2.Lookup(-2076729402))
            {
                sign = -1;
            }
            else if (signText == StringTable2.Lookup(-2076875419))
            {
                sign = 1;
            }
    
            int hours;
            // A failed or empty parse leaves hours at 0, so a missing offset group adds nothing.
            int.TryParse(match.Groups[StringTable2.Lookup(-2077003795)].Value, out hours);
            int minutes;
            int.TryParse(match.Groups[StringTable2.Lookup(-2077004263)].Value, out minutes);
            // The offset is applied as sign times the amount: a sign of -1 with 2 hours and 30
            // minutes moves the time back by 2:30, and a sign of 1 moves it forward by the same
            // amount.
            result = result.AddHours(hours * sign);
            result = result.AddMinutes(minutes * sign);
            // SpecifyKind only relabels the adjusted value as UTC; it does not convert it again.
            result = System.DateTime.SpecifyKind(result, System.DateTimeKind.Utc);
            return result;
        }
    
        return new System.Nullable<System.DateTime>();
    }
    /// <summary>
    /// Does nothing when either argument is null; otherwise any fields already set stay as they are
    /// for properties the stream does not contain.
    /// </summary>
    private void Load(TrimmingStream stream, DocumentLoader loader)
    {
        if (stream == null || loader == null)
        {
            return;
        }
    
        try
        {
            // The loader is attached to the stream as its sink before the trimmed copy is read.
            stream.SetSink(loader);
            // The null-conditional chain gives null when the root or the second element is
            // missing; when the path exists but has no matching children, the array is empty and
            // the lookups below find nothing.
            var properties = System.Xml.Linq.XDocument.Load(stream.CreateTrimmedCopy().etwz())?.Element(System.Xml.Linq.XName.Get(StringTable2.Lookup(-2077004277), StringTable2.Lookup(-2077004283)))?.Element(System.Xml.Linq.XName.Get(StringTable2.Lookup(-2077004248), StringTable2.Lookup(-2077004250)))?.Elements(System.Xml.Linq.XName.Get(StringTable2.Lookup(-2076708622), StringTable2.Lookup(-2077004250))).ToArray();
            if (properties != null)
            {
                // Elements over the array collects the matching children of every property group,
                // and FirstOrDefault keeps only the first of them; a missing element gives a null
                // value, which SetProperty ignores.
                var titleValue = properties.Elements(System.Xml.Linq.XName.Get(StringTable2.Lookup(-2076873805), StringTable2.Lookup(-2076935743))).FirstOrDefault()?.Value;
                var authorValue = properties.Elements(System.Xml.Linq.XName.Get(StringTable2.Lookup(-2076992211), StringTable2.Lookup(-2076935743))).FirstOrDefault()?.Value;
                var subjectValue = properties.Elements(System.Xml.Linq.XName.Get(StringTable2.Lookup(-2076746012), StringTable2.Lookup(-2076935743))).FirstOrDefault()?.Value;
                // This lookup uses a different namespace from the title, author and subject
                // lookups above.
                var keywordsValue = properties.Elements(System.Xml.Linq.XName.Get(StringTable2.Lookup(-2076958653), StringTable2.Lookup(-2077004172)))?.FirstOrDefault()?.Value;
                // Each value goes through SetProperty, so a later entry with the same name in the
                // custom loop below overwrites these.
                SetProperty(StringTable2.Lookup(-2076958678), titleValue);
                SetProperty(StringTable2.Lookup(-2076958682), authorValue);
                SetProperty(StringTable2.Lookup(-2076958639), subjectValue);
                SetProperty(StringTable2.Lookup(-2076958653), keywordsValue);
                // Only groups whose name matches exactly are read; each of their child elements
                // supplies one name/value pair.
                foreach (var property in properties.Elements().Where(element => element.Name == System.Xml.Linq.XName.Get(StringTable2.Lookup(-2076909840), StringTable2.Lookup(-2077004194))).Elements())
                {
                    var propertyName = property.Element(System.Xml.Linq.XName.Get(StringTable2.Lookup(-2076909838), StringTable2.Lookup(-2077003915)))?.Value;
                    var propertyValue = property.Element(System.Xml.Linq.XName.Get(StringTable2.Lookup(-2076909841), StringTable2.Lookup(-2077003915)))?.Value;
                    // A custom entry whose name equals one of the known names is routed to the
                    // typed setter, not to extraProperties.
                    SetProperty(propertyName, propertyValue);
                }
            }
        }
        catch (System.Exception exception) when (exception is System.Xml.XmlException || exception is System.NotImplementedException)
        {
        }
    }
    /// <summary>
    /// Central dispatch for every name/value pair: known names go to their field, and any other
    /// non-blank name lands in extraProperties.
    /// </summary>
    private void SetProperty(string name, string value)
    {
        // Blank or whitespace-only names are dropped, so they never create an extraProperties
        // entry.
        if (string.IsNullOrWhiteSpace(name))
        {
            return;
        }
    
        // A null value leaves the existing field untouched, while an empty string is stored.
        if (value == null)
        {
            return;
        }
    
        if (name == StringTable2.Lookup(-2076958678))
        {
            SetTitle(value);
        }
        else if (name == StringTable2.Lookup(-2076958682))
        {
            SetAuthor(value);
        }
        else if (name == StringTable2.Lookup(-2076958639))
        {
            SetSubject(value);
        }
        else if (name == StringTable2.Lookup(-2076958653))
        {
            SetKeywords(value);
        }
        else if (name == StringTable2.Lookup(-2076958596))
        {
            SetCompany(value);
        }
        else if (name == StringTable2.Lookup(-2076958610))
        {
            SetProducer(value);
        }
        else if (name == StringTable2.Lookup(-2076958561))
        {
            // An unparseable date stores null, which clears any earlier value for this field.
            SetLastModified(ParseDate(value));
        }
        else if (name == StringTable2.Lookup(-2076958580))
        {
            SetCreated(ParseDate(value));
        }
        else if (name == StringTable2.Lookup(-2076958530))
        {
            // Text that bool.TryParse rejects stores null instead of keeping the previous value.
            SetTrusted(bool.TryParse(value, out var parsed) ? parsed : (bool?)null);
        }
        else
        {
            // extraProperties is created on the first unrecognised name.
            if (extraProperties == null)
            {
                extraProperties = new System.Collections.Generic.Dictionary<string, string>();
            }

            // The indexer overwrites earlier values, so duplicate names keep the last value.
            extraProperties[name] = value;
        }
    }
}
/// <summary>
/// Holds the numeric settings of one list level; subclasses supply the number style and the value
/// accessors, and the scale fields start at 1 rather than 0.
/// </summary>
internal abstract class ListLevelBase
{
    public abstract int NumberStyle();
    public abstract object GetValue();
    public abstract void SetValue(object value);
    public int startValue;
    public int levelNumber;
    public int textPosition;
    public int numberPosition;
    public CellRange range;
    public int indent;
    public int tabPosition;
    public int alignment;
    public int trailingCharacter;
    public int restart;
    public float fontScale = 1f;
    public double horizontalScale = 1.0;
    public double verticalScale = 1.0;
    public int styleIndex;
    public int flags;
    protected ListLevelBase()
    {
    }
    /// <summary>
    /// Builds a debugging description by joining every field with label strings from the table; the
    /// style name is empty for NumberStyle values other than 0, 1, 3 and 4.
    /// </summary>
    public override string ToString()
    {
        var styleName = string.Empty;
        switch (NumberStyle())
        {
            case 0:
                styleName = StringTable2.Lookup(-2076509162);
                break;
            case 1:
                styleName = StringTable2.Lookup(-2076509126);
                break;
            case 3:
                styleName = StringTable2.Lookup(-2076509130);
                break;
            case 4:
                styleName = StringTable2.Lookup(-2076509152);
                break;
        }
    
        return StringTable2.Lookup(-2076504808) + startValue.ToString() + StringTable2.Lookup(-2076517342) + levelNumber.ToString() + StringTable2.Lookup(-2076536306) + numberPosition.ToString() + StringTable2.Lookup(-2076897292) + textPosition.ToString() + StringTable2.Lookup(-2076536264) + indent.ToString() + StringTable2.Lookup(-2076517302) + tabPosition.ToString() + StringTable2.Lookup(-2076536268) + alignment.ToString() + StringTable2.Lookup(-2076508996) + trailingCharacter.ToString() + StringTable2.Lookup(-2076536281) + fontScale.ToString() + StringTable2.Lookup(-2076536246) + horizontalScale.ToString() + StringTable2.Lookup(-2076536205) + verticalScale.ToString() + StringTable2.Lookup(-2076509011) + styleName + StringTable2.Lookup(-2076536223) + restart.ToString() + StringTable2.Lookup(-2076536176) + styleIndex.ToString() + StringTable2.Lookup(-2076536187) + flags.ToString();
    }
}
/// <summary>
/// Writes the start and end markup around paragraphs, frames and lists through the visitor's
/// content writer, and keeps the frame start paragraph between the start and end calls.
/// </summary>
internal sealed class ParagraphListWriter
{
    [ZenbeMex.XAttr.LinkAttribute]
    private readonly OdtWriterVisitor visitor;
    private readonly AttributeSource attributes;
    private readonly DocumentWriter2 writer;
    /// <summary>
    /// Set by VisitParagraph or WriteFrameProperties to the paragraph GetFrameStart chose, and read
    /// by VisitParagraphEnd when it ends a frame group; it can be null.
    /// </summary>
    private ZenbeMex.Paragraph frameParagraph;
    /// <summary>
    /// True only while VisitParagraph runs; the finally block resets it even when writing throws.
    /// </summary>
    private bool isVisiting;
    internal ParagraphListWriter(OdtWriterVisitor visitor, AttributeSource attributes, DocumentWriter2 writer)
    {
        this.visitor = visitor;
        this.attributes = attributes;
        this.writer = writer;
    }
    /// <summary>
    /// Returns Continue on every path, including the skipped ones; what gets written depends on
    /// whether the visitor is paginated or in text layout mode, and nothing is written in any other
    /// mode.
    /// </summary>
    internal ZenbeMex.VisitorAction VisitParagraph(ZenbeMex.Paragraph paragraph)
    {
        isVisiting = true;
        try
        {
            var currentNode = visitor.GetCurrentNode();
            // A boundary node is replaced by its fgzc() node, so the frame and skip checks below
            // compare against that node.
            if (currentNode != null && NodeUtils.HasBoundaryType(currentNode))
            {
                currentNode = currentNode.fgzc();
            }
    
            if (ShouldSkip(paragraph, currentNode) || IsTocFieldParagraph(paragraph))
            {
                return ZenbeMex.VisitorAction.Continue;
            }
    
            var contentWriter = visitor.GetContentWriter();
            var pageBreak = HasBreakCharacter(paragraph, '\f');
            var columnBreak = HasBreakCharacter(paragraph, '\u000E');
            var needsBreak = NeedsBreak(pageBreak, columnBreak);
            // Frame detection compares the paragraph with the current node only when that node is
            // a paragraph; any other node counts as null here.
            var startsFrame = StartsFrame(paragraph, currentNode as ZenbeMex.Paragraph);
            if (visitor.IsPaginated())
            {
                if (startsFrame)
                {
                    // frameParagraph is updated even when GetFrameStart returns null, which tells
                    // VisitParagraphEnd that no new frame group started.
                    frameParagraph = GetFrameStart(paragraph);
                    if (frameParagraph != null)
                    {
                        WriteParagraphStart(frameParagraph, needsBreak, pageBreak, columnBreak);
                    }
    
                    writer.WriteParagraphFormat(paragraph);
                }
    
                if (ShouldWriteStyle(paragraph))
                {
                    WriteParagraphStart(paragraph, needsBreak, pageBreak, columnBreak);
                }
            }
            else if (visitor.IsTextLayoutMode())
            {
                if (startsFrame)
                {
                    WriteFrameProperties(paragraph);
                }
    
                // Runs for every paragraph that was not skipped, whether or not it starts a frame.
                WriteTextParagraph(paragraph, needsBreak, contentWriter);
            }
    
            return ZenbeMex.VisitorAction.Continue;
        }
        finally
        {
            isVisiting = false;
        }
    }
    /// <summary>
    /// Writes the frame start as two nested elements; VisitParagraphEnd ends them in reverse order
    /// when the frame's last paragraph ends.
    /// </summary>
    private void WriteFrameProperties(ZenbeMex.Paragraph paragraph)
    {
        var contentWriter = visitor.GetContentWriter();
        var frameFormat = paragraph.fhfa();
        frameParagraph = GetFrameStart(paragraph);
        if (frameParagraph != null)
        {
            contentWriter.efsg(visitor.GetParagraphStyleName(frameParagraph));
            // A named frame wrapper is written only when GetFrameStart found a frame start
            // paragraph.
            contentWriter.cmvb(StringTable2.Lookup(-2076599540), attributes.efef());
        }
    
        contentWriter.efsg(StringTable2.Lookup(-2076600461));
        contentWriter.cmvb(StringTable2.Lookup(-2076600478), visitor.FormatLength(frameFormat.GetHorizontalOffset()));
        contentWriter.cmvb(StringTable2.Lookup(-2076600418), visitor.FormatLength(frameFormat.GetVerticalOffset()));
        // The wrap distance attribute is left out when the distance is absent or zero; in that
        // case the unit attribute is written on the inner element instead.
        if (frameFormat.HasWrapDistance() && frameFormat.GetWrapDistance() != 0)
        {
            contentWriter.cmvb(StringTable2.Lookup(-2076598947), visitor.FormatLength(frameFormat.GetWrapDistance()));
        }
    
        // With a row height, a height attribute is written only for the Exactly rule, and AtLeast
        // is written later on the inner element; without a row height, any rule other than Auto
        // gets a fixed length of 1440 passed through FormatLength.
        if (frameFormat.HasRowHeight())
        {
            if (frameFormat.GetHeightRule() == ZenbeMex.HeightRule.Exactly)
            {
                contentWriter.cmvb(StringTable2.Lookup(-2076598963), visitor.FormatLength(frameFormat.GetRowHeight()));
            }
        }
        else if (frameFormat.GetHeightRule() != ZenbeMex.HeightRule.Auto)
        {
            contentWriter.cmvb(StringTable2.Lookup(-2076598963), visitor.FormatLength(1440));
        }
    
        contentWriter.cmvb(StringTable2.Lookup(-2076598997), attributes.efei());
        // Page positioning needs both the vertical and the horizontal reference to be Page; any
        // other mix takes the other value.
        contentWriter.cmvb(StringTable2.Lookup(-2076587075), IsPagePositioned(frameFormat) ? StringTable2.Lookup(-2076800281) : StringTable2.Lookup(-2076734781));
        contentWriter.cmvb(StringTable2.Lookup(-2076600438), StringTable2.Lookup(-2076847721));
        contentWriter.efsg(StringTable2.Lookup(-2076600385));
        if (frameFormat.HasRowHeight() && frameFormat.GetHeightRule() == ZenbeMex.HeightRule.AtLeast)
        {
            contentWriter.cmvb(StringTable2.Lookup(-2076600413), visitor.FormatLength(frameFormat.GetRowHeight()));
        }
    
        if (!frameFormat.HasWrapDistance() || frameFormat.GetWrapDistance() == 0)
        {
            contentWriter.cmvb(StringTable2.Lookup(-2076600361), visitor.GetMeasureUnitName());
        }
    }
    private static bool IsPagePositioned(ParagraphFormatData2 frameFormat)
    {
        return frameFormat.GetRelativeVerticalPosition() == ZenbeMex.Drawing.RelativeVerticalPosition.Page && frameFormat.GetRelativeHorizontalPosition() == ZenbeMex.Drawing.RelativeHorizontalPosition.Page;
    }
    /// <summary>
    /// Checks the paragraph's own start first, then the end of the visitor's current paragraph. A
    /// paragraph that both starts and ends with the character is matched only by its start, so the
    /// same break is not counted twice.
    /// </summary>
    private bool HasBreakCharacter(ZenbeMex.Paragraph paragraph, char character)
    {
        if (this.StartsWithCharacter(paragraph, character))
        {
            return true;
        }
    
        if (EndsWithCharacter(visitor.GetCurrentParagraph(), character) && !this.StartsWithCharacter(visitor.GetCurrentParagraph(), character))
        {
            return true;
        }
    
        return false;
    }
    private bool StartsWithCharacter(ZenbeMex.Paragraph paragraph, char character)
    {
        // Needs the first character of fhfw() to match, no embedded font, and fhfw() to be the
        // paragraph's FirstChild itself, so a match inside a later node does not count.
        if (GetFirstCharacter(paragraph) == character && !visitor.IsFontEmbedded() && paragraph.FirstChild == paragraph.fhfw())
        {
            return true;
        }
    
        return false;
    }
    private bool EndsWithCharacter(ZenbeMex.Paragraph paragraph, char character)
    {
        if (GetLastCharacter(paragraph) == character && !visitor.IsFontEmbedded() && paragraph.LastChild == paragraph.fhfx())
        {
            return true;
        }
    
        return false;
    }
    /// <summary>
    /// The style can be written twice: once when a break is needed, with styleName then passed to
    /// efsh, and again after the list start when ShouldWriteStyle holds.
    /// </summary>
    private void WriteTextParagraph(ZenbeMex.Paragraph paragraph, bool needsBreak, AttributeWriter2 contentWriter)
    {
        if (ShouldWriteStyle(paragraph))
        {
            attributes.efeo();
        }
    
        var styleName = visitor.GetParagraphStyleName(paragraph);
        if (needsBreak)
        {
            visitor.WriteParagraphStyle(paragraph, styleName);
            contentWriter.efsh(styleName);
        }
    
        if (IsWritableListItem(paragraph))
        {
            WriteListStart(paragraph);
        }
    
        if (ShouldWriteStyle(paragraph))
        {
            visitor.WriteParagraphStyle(paragraph, styleName);
        }
    }
    /// <summary>
    /// With a break, a paragraph without break flags is written first, so the page or column break
    /// flag is carried only by the second write.
    /// </summary>
    private void WriteParagraphStart(ZenbeMex.Paragraph paragraph, bool needsBreak, bool pageBreak, bool columnBreak)
    {
        if (needsBreak)
        {
            writer.WriteParagraphWithFlags(paragraph, false, false);
        }
    
        writer.WriteParagraphWithFlags(paragraph, pageBreak, columnBreak);
    }
    /// <summary>
    /// Only honoured when the visitor has no current node, such as the first paragraph in the
    /// visitor's current context.
    /// </summary>
    private bool NeedsBreak(bool pageBreak, bool columnBreak)
    {
        return (pageBreak || columnBreak) && visitor.GetCurrentNode() == null;
    }
    /// <summary>
    /// Returns null when the current node is a plain paragraph and this paragraph is not a single
    /// shape, which means an open frame carries on. Otherwise it follows the fgzh() chain while it
    /// yields paragraphs and returns the first non-plain one, unless that one is an empty section
    /// end. For example, plain A then plain B then non-plain C returns C when called on A.
    /// </summary>
    private ZenbeMex.Paragraph GetFrameStart(ZenbeMex.Paragraph paragraph)
    {
        if (visitor.GetCurrentNode() is ZenbeMex.Paragraph current && OdtWriterVisitor.IsPlainParagraph(current) && !ContainsSingleShape(paragraph))
        {
            return null;
        }
    
        for (var next = paragraph.fgzh() as ZenbeMex.Paragraph; next != null; next = next.fgzh() as ZenbeMex.Paragraph)
        {
            if (!OdtWriterVisitor.IsPlainParagraph(next))
            {
                if (IsEmptySectionEnd(next))
                {
                    return paragraph;
                }
    
                return next;
            }
        }
    
        return paragraph;
    }
    /// <summary>
    /// True for fhew() and cell paragraphs, plain paragraphs, and when the current node is not a
    /// paragraph; otherwise true only when the current paragraph is not plain.
    /// </summary>
    private bool ShouldWriteStyle(ZenbeMex.Paragraph paragraph)
    {
        if (paragraph.fhew() || paragraph.IsInCell)
        {
            return true;
        }
    
        if (OdtWriterVisitor.IsPlainParagraph(paragraph))
        {
            return true;
        }
    
        if (!(visitor.GetCurrentNode() is ZenbeMex.Paragraph current))
        {
            return true;
        }
    
        return !OdtWriterVisitor.IsPlainParagraph(current);
    }
    /// <summary>
    /// A plain paragraph starts a new frame when there is no neighbour, when the neighbour is not
    /// plain, when the neighbour's frame format differs, or when the neighbour is an empty section
    /// end.
    /// </summary>
    private static bool StartsFrame(ZenbeMex.Paragraph paragraph, ZenbeMex.Paragraph other)
    {
        if (!OdtWriterVisitor.IsPlainParagraph(paragraph))
        {
            return false;
        }
    
        if (other == null)
        {
            return true;
        }
    
        if (!OdtWriterVisitor.IsPlainParagraph(other))
        {
            return true;
        }
    
        if (!paragraph.fhfa().EqualsFormat(other.fhfa()))
        {
            return true;
        }
    
        return IsEmptySectionEnd(other);
    }
    /// <summary>
    /// In text layout mode this writes the end markup in the reverse of VisitParagraph's order:
    /// paragraph, list, then frame. The current paragraph and node are updated in every mode, and
    /// the next VisitParagraph, StartsNewList and ContinuesList calls read them.
    /// </summary>
    internal ZenbeMex.VisitorAction VisitParagraphEnd(ZenbeMex.Paragraph paragraph)
    {
        if (visitor.IsTextLayoutMode())
        {
            var isPlain = OdtWriterVisitor.IsPlainParagraph(paragraph);
            // The neighbour checked here is paragraph.fgzh(), not the visitor's current node as in
            // VisitParagraph.
            var startsFrame = StartsFrame(paragraph, paragraph.fgzh() as ZenbeMex.Paragraph);
            if (!ShouldSkip(paragraph, paragraph) || (isPlain && IsSpacingContinuation(paragraph, paragraph)))
            {
                visitor.GetContentWriter().efsh(visitor.GetParagraphStyleName(paragraph));
                if (IsWritableListItem(paragraph))
                {
                    WriteListEnd(paragraph);
                }
    
                if (startsFrame)
                {
                    visitor.GetContentWriter().efsh(StringTable2.Lookup(-2076600385));
                    visitor.GetContentWriter().efsh(StringTable2.Lookup(-2076600461));
                    // When the frame starts at this paragraph, its own style name ends the
                    // wrapper; otherwise the stored frameParagraph is used, and only at the end of
                    // the frame group.
                    if (GetFrameStart(paragraph) == paragraph)
                    {
                        visitor.GetContentWriter().efsh(visitor.GetParagraphStyleName(paragraph));
                    }
                    else if (EndsFrameGroup(paragraph) && frameParagraph != null)
                    {
                        visitor.GetContentWriter().efsh(visitor.GetParagraphStyleName(frameParagraph));
                    }
                }
            }
        }
    
        visitor.SetCurrentParagraph(paragraph);
        visitor.SetCurrentNode(paragraph, paragraph.ParentSection);
        return ZenbeMex.VisitorAction.Continue;
    }
    private static bool EndsFrameGroup(ZenbeMex.Paragraph paragraph)
    {
        // True at a section end, or when the fgzh() node is a paragraph that is an empty section
        // end.
        return paragraph.IsEndOfSection || paragraph.fgzh().NodeType == ZenbeMex.NodeType.Paragraph && IsEmptySectionEnd(paragraph.fgzh() as ZenbeMex.Paragraph);
    }
    /// <summary>
    /// List markup is left out inside comments and while the visitor is writing a sub-document,
    /// such as during WriteParagraph.
    /// </summary>
    private bool IsWritableListItem(ZenbeMex.Paragraph paragraph)
    {
        return paragraph.IsListItem && !(paragraph.ParentNode is ZenbeMex.Comment) && !visitor.IsSubDocument();
    }
    private bool ShouldSkip(ZenbeMex.Paragraph paragraph, ZenbeMex.Node currentNode)
    {
        // Layout mode value 6 skips every paragraph before any other check.
        if (visitor.GetLayoutMode() == (ExportFlags3)6)
        {
            return true;
        }
    
        // In flow layout, a paragraph for which fhfy() is false is also skipped.
        if (IsImageInGroupShape(paragraph) || !paragraph.fhfy() && visitor.IsFlowLayout())
        {
            return true;
        }
    
        if (IsEmptySectionEnd(paragraph))
        {
            return true;
        }
    
        return IsSpacingContinuation(paragraph, currentNode);
    }
    private static bool IsImageInGroupShape(ZenbeMex.Paragraph paragraph)
    {
        return paragraph.ParentNode is ZenbeMex.Drawing.Shape shape && shape.ParentNode is ZenbeMex.Drawing.GroupShape && paragraph.fgzc() == null && paragraph.fgzh() == null && ContainsOnlyImage(paragraph) && ContainsOnlyImage(paragraph);
    }
    /// <summary>
    /// True only when the single direct child is a shape that is an image; text or a second child
    /// makes it false.
    /// </summary>
    private static bool ContainsOnlyImage(ZenbeMex.Paragraph paragraph)
    {
        var children = paragraph.GetChildNodes(ZenbeMex.NodeType.Any, false);
        return children.Count == 1 && children[0] is ZenbeMex.Drawing.Shape shape && shape.IsImage;
    }
    private static bool IsTocFieldParagraph(ZenbeMex.Paragraph paragraph)
    {
        return StartsWithTocField(paragraph) || EndsWithTocField(paragraph);
    }
    /// <summary>
    /// A matching field end counts when fgzi() is false and fgzj() is true, or when the field end
    /// is the paragraph's only child.
    /// </summary>
    private static bool EndsWithTocField(ZenbeMex.Paragraph paragraph)
    {
        var fieldEnds = paragraph.GetChildNodes(ZenbeMex.NodeType.FieldEnd, false);
        foreach (ZenbeMex.Fields.FieldEnd fieldEnd in fieldEnds)
        {
            if (FormatHelper3.IsTocOrIndexField(fieldEnd))
            {
                if (!fieldEnd.fgzi() && fieldEnd.fgzj() || paragraph.GetChildNodes(ZenbeMex.NodeType.Any, false).Count == 1)
                {
                    return true;
                }
            }
        }
    
        return false;
    }
    private static bool StartsWithTocField(ZenbeMex.Paragraph paragraph)
    {
        var firstChild = paragraph.FirstChild;
        return firstChild != null && firstChild.NodeType == ZenbeMex.NodeType.FieldStart && FormatHelper3.IsTocOrIndexField((ZenbeMex.Fields.FieldStart)firstChild);
    }
    /// <summary>
    /// An empty paragraph that ends a section but not the document, in a story for which fima() is
    /// false.
    /// </summary>
    private static bool IsEmptySectionEnd(ZenbeMex.Paragraph paragraph)
    {
        return paragraph.IsEndOfSection && !paragraph.HasChildNodes && !paragraph.IsEndOfDocument && !paragraph.ParentStory.fima();
    }
    /// <summary>
    /// Writes the list and item starts before the paragraph text. For example, a new list at fgeb()
    /// level 2 with openLevel 0 writes the list and item starts, then two further nested list and
    /// item pairs.
    /// </summary>
    private void WriteListStart(ZenbeMex.Paragraph paragraph)
    {
        var contentWriter = visitor.GetContentWriter();
        var level = paragraph.ListFormat.fgeb();
        bool isStrict;
        string continueReference;
        var currentParagraph = visitor.GetCurrentParagraph();
        var lastTracked = GetLastTrackedParagraph();
        // Computed before anything is written, so the nesting loop below uses the state as it was
        // before this paragraph.
        var openLevel = this.GetOpenLevel(paragraph, currentParagraph, lastTracked);
        if (StartsNewList(paragraph))
        {
            isStrict = visitor.GetSaveOptions().IsStrictSchema11;
            contentWriter.efsg(StringTable2.Lookup(-2076302608));
            // In non-strict mode the list reference is built from edqw(), which the code here
            // treats as the number of tracked paragraphs, so it is the index this paragraph gets
            // once WriteListEnd passes it to edqv.
            contentWriter.cmvb(StringTable2.Lookup(-2076599540), string.Format(StringTable2.Lookup(-2076600380), paragraph.ListFormat.List.ListId));
            if (!isStrict)
            {
                contentWriter.cmvb(StringTable2.Lookup(-2076600336), FormatListReference(visitor.GetPageTracker().edqw()));
            }
    
            continueReference = GetContinueListReference(paragraph);
            if (StringHelper.IsValid(continueReference))
            {
                // Strict mode writes a fixed attribute instead of the reference to the earlier
                // list.
                if (isStrict)
                {
                    contentWriter.cmvb(StringTable2.Lookup(-2076600349), StringTable2.Lookup(-2076897078));
                }
                else
                {
                    contentWriter.cmvb(StringTable2.Lookup(-2076600819), continueReference);
                }
            }
    
            contentWriter.efsg(StringTable2.Lookup(-2076302046));
        }
    
        // For a new list this adds no second item start, because ContinuesList needs a current
        // list item with the same list id and no first-in-cell position.
        if (ContinuesList(paragraph))
        {
            contentWriter.efsg(StringTable2.Lookup(-2076302046));
        }
    
        while (level > openLevel)
        {
            contentWriter.efsg(StringTable2.Lookup(-2076302608));
            contentWriter.efsg(StringTable2.Lookup(-2076302046));
            level--;
        }
    }
    private bool IsLastBeforeSectionBreak(ZenbeMex.Paragraph paragraph, ZenbeMex.Paragraph next)
    {
        return (IsEmptySectionEnd(next) || paragraph.IsEndOfSection) && visitor.GetCurrentSection().NextSibling != null;
    }
    private static string FormatListReference(int index)
    {
        return index != -1 ? string.Format(StringTable2.Lookup(-2076600780), index) : null;
    }
    /// <summary>
    /// Bullet lists never continue numbering. In non-strict mode the first tracked list item with
    /// the same fgeg() id is referenced; in strict mode only a match at the last tracked index
    /// gives a reference.
    /// </summary>
    private string GetContinueListReference(ZenbeMex.Paragraph paragraph)
    {
        if (paragraph.fhgg().NumberStyle == ZenbeMex.NumberStyle.Bullet)
        {
            return null;
        }
    
        var tracker = visitor.GetPageTracker();
        for (var index = 0; index < tracker.edqw(); index++)
        {
            var tracked = tracker[index];
            if (tracked.IsListItem && paragraph.ListFormat.fgeg() == tracked.ListFormat.fgeg())
            {
                if (visitor.GetSaveOptions().IsStrictSchema11)
                {
                    if (index == tracker.edqw() - 1)
                    {
                        return FormatListReference(index);
                    }
                }
                else
                {
                    return FormatListReference(index);
                }
            }
        }
    
        return null;
    }
    /// <summary>
    /// Mirrors WriteListStart: two ends close the list and its item, one end closes an item that
    /// the next paragraph continues, and each level above the preceding level closes one more
    /// nested pair.
    /// </summary>
    private void WriteListEnd(ZenbeMex.Paragraph paragraph)
    {
        var contentWriter = visitor.GetContentWriter();
        var level = paragraph.ListFormat.ListLevelNumber;
        var next = paragraph.fgzh() as ZenbeMex.Paragraph;
        var previousItem = FindPreviousListItem(paragraph);
        var precedingLevel = this.GetPrecedingLevel(paragraph, next, previousItem);
        if (ClosesList(paragraph))
        {
            contentWriter.efsg();
            contentWriter.efsg();
        }
    
        if (ClosesItem(paragraph))
        {
            contentWriter.efsg();
        }
    
        while (level > precedingLevel)
        {
            contentWriter.efsg();
            contentWriter.efsg();
            level--;
        }
    
        // The paragraph is handed to the tracker after its ends are written, so later list starts
        // can find it by index.
        visitor.GetPageTracker().edqv(paragraph);
    }
    /// <summary>
    /// A new list starts when there is no current paragraph, when it is not a list item, when the
    /// last tracked paragraph has a different list id (-1 when none is tracked), or when this is
    /// the first paragraph in a cell or footnote.
    /// </summary>
    private bool StartsNewList(ZenbeMex.Paragraph paragraph)
    {
        var listId = paragraph.ListFormat.fgeg();
        var current = visitor.GetCurrentNode() as ZenbeMex.Paragraph;
        var lastTracked = this.GetLastTrackedParagraph();
        var lastListId = lastTracked == null ? -1 : lastTracked.ListFormat.fgeg();
        var isFirstInContainer = (paragraph.IsInCell || paragraph.ParentNode is ZenbeMex.Notes.Footnote) && paragraph.fgzc() == null;
        return current == null || !current.IsListItem || lastListId != listId || isFirstInContainer;
    }
    private bool ContinuesList(ZenbeMex.Paragraph paragraph)
    {
        int listId = paragraph.ListFormat.fgeg();
        int level = paragraph.ListFormat.fgeb();
        var current = visitor.GetCurrentNode() as ZenbeMex.Paragraph;
        var lastTracked = this.GetLastTrackedParagraph();
        int lastListId = lastTracked == null ? -1 : lastTracked.ListFormat.fgeg();
        int openLevel = this.GetOpenLevel(paragraph, current, lastTracked);
        var isFirstInCell = paragraph.IsInCell && paragraph.fgzc() == null;
        return current != null && current.IsListItem && lastListId == listId && level <= openLevel && !isFirstInCell;
    }
    /// <summary>
    /// The depth already open is the last tracked paragraph's level, unless the list was
    /// interrupted, in which case nesting counts from 0.
    /// </summary>
    private int GetOpenLevel(ZenbeMex.Paragraph paragraph, ZenbeMex.Paragraph current, ZenbeMex.Paragraph lastTracked)
    {
        if (!IsListInterrupted(paragraph, current, lastTracked))
        {
            return lastTracked.ListFormat.fgeb();
        }
    
        return 0;
    }
    private bool IsListInterrupted(ZenbeMex.Paragraph paragraph, ZenbeMex.Paragraph current, ZenbeMex.Paragraph lastTracked)
    {
        // With nothing tracked the list counts as interrupted, which also keeps GetOpenLevel from
        // reading a null lastTracked.
        if (lastTracked == null)
        {
            return true;
        }
    
        // With a tracked paragraph but no current paragraph, the open depth is kept.
        if (current == null)
        {
            return false;
        }
    
        return !current.IsListItem || current.fhff() || IsBlockEnd(current, paragraph) || IsBeforeSectionBreak(current) || IsFirstInFootnote(paragraph);
    }
    private static bool IsFirstInFootnote(ZenbeMex.Paragraph paragraph)
    {
        return paragraph.ParentNode is ZenbeMex.Notes.Footnote && paragraph.fgzc() == null;
    }
    /// <summary>
    /// Same rule as GetOpenLevel, but measured against the previous list item and the next
    /// paragraph.
    /// </summary>
    private int GetPrecedingLevel(ZenbeMex.Paragraph paragraph, ZenbeMex.Paragraph next, ZenbeMex.Paragraph previousItem)
    {
        if (!IsPrecedingListInterrupted(paragraph, next, previousItem))
        {
            return previousItem.ListFormat.fgeb();
        }
    
        return 0;
    }
    private bool IsPrecedingListInterrupted(ZenbeMex.Paragraph paragraph, ZenbeMex.Paragraph next, ZenbeMex.Paragraph previousItem)
    {
        if (previousItem == null)
        {
            return true;
        }
    
        if (next == null)
        {
            return false;
        }
    
        return !next.IsListItem || IsBlockEnd(paragraph, next) || IsBeforeSectionBreak(paragraph) || IsFirstInFootnote(paragraph);
    }
    private static bool IsBlockEnd(ZenbeMex.Paragraph paragraph, ZenbeMex.Paragraph other)
    {
        return paragraph.IsEndOfCell || other.fheo() || paragraph.IsEndOfSection;
    }
    private bool IsBeforeSectionBreak(ZenbeMex.Paragraph paragraph)
    {
        return (IsEmptySectionEnd(paragraph) || paragraph.IsEndOfSection) && visitor.GetCurrentSection().NextSibling != null;
    }
    /// <summary>
    /// Closes the whole list when no list paragraph follows, when the list id changes, when the
    /// fgzg() node is a table, when the paragraph is last in its cell, or before a section break
    /// with a following section.
    /// </summary>
    private bool ClosesList(ZenbeMex.Paragraph paragraph)
    {
        var listId = paragraph.ListFormat.fgeg();
        var next = paragraph.fgzh() as ZenbeMex.Paragraph;
        var previousItem = FindPreviousListItem(paragraph);
        var previousListId = previousItem == null ? -1 : previousItem.ListFormat.fgeg();
        return next == null || !next.IsListItem || previousListId != listId || paragraph.fgzg() is ZenbeMex.Tables.Table || IsLastInCell(paragraph) || IsLastBeforeSectionBreak(paragraph, next);
    }
    private bool ClosesItem(ZenbeMex.Paragraph paragraph)
    {
        int listId = paragraph.ListFormat.fgeg();
        int level = paragraph.ListFormat.fgeb();
        var next = paragraph.fgzh() as ZenbeMex.Paragraph;
        var previousItem = FindPreviousListItem(paragraph);
        int previousListId = previousItem == null ? -1 : previousItem.ListFormat.fgeg();
        int precedingLevel = this.GetPrecedingLevel(paragraph, next, previousItem);
        // Needs a following list item in the same list at a level no deeper than this one, and no
        // cell or section boundary after this paragraph.
        return next != null && next.IsListItem && previousListId == listId && level >= precedingLevel && !IsLastInCell(paragraph) && !IsLastBeforeSectionBreak(paragraph, next);
    }
    private static bool IsLastInCell(ZenbeMex.Paragraph paragraph)
    {
        return paragraph.IsInCell && paragraph.fgzh() == null;
    }
    private ZenbeMex.Paragraph GetLastTrackedParagraph()
    {
        if (visitor.GetPageTracker().edqw() <= 0)
        {
            return null;
        }
    
        return visitor.GetPageTracker()[visitor.GetPageTracker().edqw() - 1];
    }
    /// <summary>
    /// Searches back through fgzg() paragraphs for the nearest list item, starting from the cell's
    /// fhet() node for a cell end paragraph; the walk stops at a table or at any node that is not a
    /// paragraph.
    /// </summary>
    private static ZenbeMex.Paragraph FindPreviousListItem(ZenbeMex.Paragraph paragraph)
    {
        if (HasNoPreviousListItem(paragraph))
        {
            return null;
        }
    
        ZenbeMex.Node node = paragraph.IsEndOfCell ? paragraph.fhet().fgzg() : paragraph.fgzg();
        while (node != null && !(node is ZenbeMex.Tables.Table))
        {
            if (node is ZenbeMex.Paragraph previous && previous.IsListItem)
            {
                return previous;
            }
    
            node = node.fgzg() as ZenbeMex.Paragraph;
        }
    
        return null;
    }
    private static bool HasNoPreviousListItem(ZenbeMex.Paragraph paragraph)
    {
        var previous = paragraph.fgzg() as ZenbeMex.Paragraph;
        // Nothing is searched when fgzi() is true or when the fgzg() paragraph is an empty section
        // end.
        return paragraph.fgzi() || previous != null && IsEmptySectionEnd(previous);
    }
    /// <summary>
    /// Handles a paragraph on its own in sub-document mode: the end side runs before the start
    /// side, and sub-document mode turns off list markup in both.
    /// </summary>
    internal void WriteParagraph(ZenbeMex.Paragraph paragraph)
    {
        visitor.SetSubDocument(true);
        if (!IsTocFieldParagraph(paragraph))
        {
            this.VisitParagraphEnd(paragraph);
        }
    
        this.VisitParagraph(paragraph);
        visitor.SetSubDocument(false);
    }
    /// <summary>
    /// Returns '\0' when the paragraph or its fhfw() node is null or its text is empty, so no break
    /// character can match.
    /// </summary>
    private static char GetFirstCharacter(ZenbeMex.Paragraph paragraph)
    {
        if (paragraph != null)
        {
            if (paragraph.fhfw() != null)
            {
                var text = paragraph.fhfw().Text;
                if (StringHelper.IsValid(text))
                {
                    return text[0];
                }
            }
        }
    
        return '\0';
    }
    private static char GetLastCharacter(ZenbeMex.Paragraph paragraph)
    {
        // Runs.Count must be positive before fhfx() is read; every missing case returns '\0'.
        if (paragraph == null || paragraph.Runs.Count <= 0)
        {
            return '\0';
        }
    
        var lastRun = paragraph.fhfx();
        if (lastRun == null)
        {
            return '\0';
        }
    
        string text = lastRun.Text;
        if (!StringHelper.IsValid(text))
        {
            return '\0';
        }
    
        return text[text.Length - 1];
    }
    /// <summary>
    /// True only when the other node is a paragraph with both bfvz(1450) and bfvz(1440) set, its
    /// fgzh() node is a paragraph, it is not in a cell and is not a single shape, and the paragraph
    /// itself is not plain and fhew() is false for it.
    /// </summary>
    private static bool IsSpacingContinuation(ZenbeMex.Paragraph paragraph, ZenbeMex.Node node)
    {
        if (node == null || !(node is ZenbeMex.Paragraph))
        {
            return false;
        }
    
        var other = (ZenbeMex.Paragraph)node;
        bool hasSpacing = other.fhfa().bfvz(1450) && other.fhfa().bfvz(1440);
        var isNested = other.IsInCell || paragraph.fhew();
        bool result = !OdtWriterVisitor.IsPlainParagraph(paragraph) && !ContainsSingleShape(other) && other.fgzh() is ZenbeMex.Paragraph && !isNested && hasSpacing;
        return result;
    }
    private static bool ContainsSingleShape(ZenbeMex.Paragraph paragraph)
    {
        return paragraph.FirstChild is ZenbeMex.Drawing.Shape && paragraph.FirstChild.NextSibling == null;
    }
    /// <summary>
    /// Checks the paragraph against itself, so its own spacing and its own fgzh() node decide the
    /// result.
    /// </summary>
    internal static bool IsListContinuation(ZenbeMex.Paragraph paragraph)
    {
        return IsSpacingContinuation(paragraph, paragraph);
    }
}
/// <summary>
/// Has no state, so the shared Instance can be used by every caller.
/// </summary>
internal sealed class LastFieldTrimmer : NodeVisitorBase
{
    public LastFieldTrimmer()
    {
    }
    public static readonly LastFieldTrimmer Instance = new LastFieldTrimmer();
    /// <summary>
    /// Calls bacu() twice, discards the first result, and passes edrb() of the second result to
    /// bacn.
    /// </summary>
    public override void abio(EvalStack stack)
    {
        stack.bacu();
        var value = stack.bacu().edrb();
        stack.bacn(value);
    }
}
/// <summary>
/// Initialize must be called before NextKey, because order and random stay null until then.
/// </summary>
internal sealed class DistinctKeyFactory : IBorderCollection2
{
    private BigNumber order;
    private RandomSource3 random;
    public DistinctKeyFactory()
    {
    }
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsReadOnly()
    {
        return false;
    }
    public void Initialize(BigNumber order, RandomSource3 random)
    {
        this.order = order;
        this.random = random;
    }
    public void InitializeFromBytes(BigNumber order, BigNumber key, byte[] message)
    {
        throw new System.InvalidOperationException(StringTable2.Lookup(-2077785777));
    }
    /// <summary>
    /// Redraws candidates with the order's axjc() bit length until axjm() is at least 1 and the
    /// candidate is below order, so each result lies in the range this check allows; the loop keeps
    /// running until a candidate passes.
    /// </summary>
    public BigNumber NextKey()
    {
        int bitLength = order.axjc();
        BigNumber candidate;
        do
        {
            candidate = new BigNumber(bitLength, random);
        }
        while (candidate.axjm() < 1 || candidate.CompareTo(order) >= 0);
        return candidate;
    }
}
