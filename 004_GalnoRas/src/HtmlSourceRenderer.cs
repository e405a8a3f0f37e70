/*
 * Turns source text into HTML. RenderDocument wraps the output in a div that carries the
 * language's CSS class and in a pre element, and the parser calls back into RenderNodes with the
 * text and its nested scopes. RenderNodes flattens the scopes into position-sorted insertion
 * points for opening spans and closing tags, and HTML-encodes the text between them. The writer
 * field is shared state set at the start of RenderDocument, so the write helpers only work during
 * a render. BuildCssStyles separately emits the class rules that the spans name.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Renders parsed source code as HTML with CSS classes.
/// </summary>
internal sealed class HtmlSourceRenderer : SourceFormatterBase
{
    private TextWriter writer;

    private TextWriter GetWriter()
    {
        return this.writer;
    }

    private void SetWriter(TextWriter value)
    {
        this.writer = value;
    }

    public string RenderDocument(string source, IMetadataSource language)
    {
        // Starting at twice the source length leaves room for markup and encoded characters. The
        // StringBuilder grows if more is needed.
        var buffer = new StringBuilder(source.Length * 2);
        using (TextWriter textWriter = new StringWriter(buffer))
        {
            this.SetWriter(textWriter);
            this.WriteHeader(language);
            // Parse reports its results through OnParsed, which writes into the current writer
            // between the header and the footer.
            this.Parser.Parse(source, language, this.OnParsed);
            this.WriteFooter(language);
            textWriter.Flush();
        }

        return buffer.ToString();
    }

    public string BuildCssStyles()
    {
        var css = new StringBuilder();
        ScopeInfo plainText = this.Styles["Plain Text"];
        // The Plain Text style's label is used as is for the body background. The class rules
        // below pass their colors through LastSixCharsWithHash instead.
        if (plainText != null && !CollectionUtilities2.IsBlankOrSpace(plainText?.GetLabel()))
        {
            css.Append("body{background-color:" + plainText.GetLabel() + ";}");
        }

        foreach (ScopeInfo style in this.Styles)
        {
            // Each style becomes one class rule named by its description. The prefix sets the text
            // color and the label sets the background. The enabled flag adds italics and the
            // read-only flag adds bold.
            css.Append(" ." + style.GetDescription() + "{");
            if (!CollectionUtilities2.IsBlankOrSpace(style.GetPrefix()))
            {
                css.Append("color:" + CollectionUtilities2.LastSixCharsWithHash(style.GetPrefix()) + ";");
            }

            if (!CollectionUtilities2.IsBlankOrSpace(style.GetLabel()))
            {
                css.Append("background-color:" + CollectionUtilities2.LastSixCharsWithHash(style.GetLabel()) + ";");
            }

            if (style.GetIsEnabled())
            {
                css.Append("font-style: italic;");
            }

            if (style.GetIsReadOnly())
            {
                css.Append("font-weight: bold;");
            }

            css.Append('}');
        }

        return css.ToString();
    }

    protected override void RenderNodes(string text, IList<OwnerInfo> scopes)
    {
        var insertions = new List<Preferences>();
        foreach (OwnerInfo scope in scopes)
        {
            CollectInsertions(scope, insertions);
        }

        // The sort must be stable so that insertions at the same offset keep the order in which
        // CollectInsertions added them. For example, a scope at 0 with length 5 and a child at 0
        // with length 2 give: open at 0, open at 0, close at 2, close at 5.
        CollectionUtilities2.StableSort<Preferences>(insertions, (x, y) => x.GetWidth().CompareTo(y.GetWidth()));

        int offset = 0;
        foreach (Preferences insertion in insertions)
        {
            // Writes the encoded text between the previous insertion point and this one. Two
            // insertions at the same offset write an empty substring here.
            this.GetWriter().Write(HtmlEncoder.Encode(text.Substring(offset, insertion.GetWidth() - offset)));
            // An insertion with no label marks an opening point and becomes a span for its scope.
            // A closing point carries the literal closing tag as its label.
            if (string.IsNullOrEmpty(insertion.GetLabel()))
            {
                this.WriteScopeStart(insertion.GetOwner());
            }
            else
            {
                this.GetWriter().Write(insertion.GetLabel());
            }

            offset = insertion.GetWidth();
        }

        // Writes the text after the last insertion point, or all of the text when there are no
        // scopes.
        this.GetWriter().Write(HtmlEncoder.Encode(text.Substring(offset)));
    }

    private void WriteFooter(IMetadataSource language)
    {
        Guard2.ThrowIfNull(language, "language");
        this.GetWriter().WriteLine();
        this.WriteClosePre();
        this.WriteCloseDiv();
    }

    private void WriteHeader(IMetadataSource language)
    {
        Guard2.ThrowIfNull(language, "language");
        this.WriteOpenDiv(language);
        this.WriteOpenPre();
        this.GetWriter().WriteLine();
    }

    /// <summary>
    /// Walks the scopes depth first. A scope's opening point goes in before its children's points
    /// and its closing point after them, which keeps the tags nested once they are sorted stably.
    /// </summary>
    private static void CollectInsertions(OwnerInfo scope, ICollection<Preferences> insertions)
    {
        var start = new Preferences();
        start.SetWidth(scope.GetIndex());
        start.SetOwner(scope);
        insertions.Add(start);

        foreach (OwnerInfo child in scope.GetChildren())
        {
            CollectInsertions(child, insertions);
        }

        var end = new Preferences();
        end.SetWidth(scope.GetIndex() + scope.GetLength());
        end.SetLabel("</span>");
        insertions.Add(end);
    }

    private void WriteScopeStart(OwnerInfo scope)
    {
        // A scope with no matching style gets an empty class, so WriteOpenTag leaves out the class
        // attribute.
        string cssClass = "";
        if (this.Styles.Contains(scope.GetName()))
        {
            cssClass = this.Styles[scope.GetName()].GetDescription();
        }

        this.WriteOpenTag("span", cssClass);
    }

    private void WriteCloseDiv()
    {
        this.WriteCloseTag("div");
    }

    private void WriteCloseTag(string tagName)
    {
        this.GetWriter().Write("</{0}>", tagName);
    }

    private void WriteClosePre()
    {
        this.WriteCloseTag("pre");
    }

    private void WriteOpenPre()
    {
        this.WriteOpenTag("pre");
    }

    private void WriteOpenDiv(IMetadataSource language)
    {
        this.WriteOpenTag("div", language.GetCssClassName());
    }

    private void WriteOpenTag(string tagName)
    {
        this.WriteOpenTag(tagName, "");
    }

    private void WriteOpenTag(string tagName, string cssClass)
    {
        this.GetWriter().Write("<{0}", tagName);
        if (!string.IsNullOrEmpty(cssClass))
        {
            this.GetWriter().Write(" class=\"{0}\"", cssClass);
        }

        this.GetWriter().Write(">");
    }

    private void OnParsed(string text, IList<OwnerInfo> scopes)
    {
        this.RenderNodes(text, scopes);
    }
}
