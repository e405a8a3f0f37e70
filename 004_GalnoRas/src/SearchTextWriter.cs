using System;
using System.Diagnostics;
using SearchOutputFormat = GalnoRas.Search.Options.OutputFormat;

/// <summary>
/// Provides access to the plain text serialization.
/// </summary>
internal abstract class SearchTextWriter : SearchOutputWriter
{
    /// <summary>
    /// The tags are written only around text passed to SetReady in plain text output.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string openTag;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string closeTag;

    /// <summary>
    /// Writes the text as it is.
    /// </summary>
    /// <param name="text">Text to write.</param>
    protected abstract void WriteRaw(string text);

    /// <summary>
    /// Initializes a new instance of the <see cref="SearchTextWriter"/> class.
    /// </summary>
    /// <param name="format">Representation format.</param>
    /// <param name="openTag">The open tag.</param>
    /// <param name="closeTag">The close tag.</param>
    public SearchTextWriter(SearchOutputFormat format, string openTag, string closeTag) :
        base(format)
    {
        this.openTag = openTag;
        this.closeTag = closeTag;
    }

    /// <summary>
    /// Always false.
    /// </summary>
    public override bool IsReady()
    {
        return false;
    }

    /// <summary>
    /// Writes the specified text, wrapped in the tags for plain text.
    /// </summary>
    /// <param name="text">Text to write.</param>
    public override void SetReady(string text)
    {
        // In plain text the text is wrapped in the open and close tags. Other formats get the text
        // unwrapped.
        if (this.OutputFormat() == SearchOutputFormat.PlainText)
        {
            this.WriteRaw(this.openTag);
            this.WriteRaw(text);
            this.WriteRaw(this.closeTag);
        }
        else
        {
            this.WriteRaw(text);
        }
    }

    /// <summary>
    /// Writes the specified text.
    /// </summary>
    /// <param name="text">Text to write.</param>
    public override void SetOutputFormat(string text)
    {
        this.WriteRaw(text);
    }

    /// <summary>
    /// Writes the specified text for HTML output only.
    /// </summary>
    /// <param name="text">Text to write.</param>
    public override void Open(string text)
    {
        // Written only for HTML. Every other format drops this text.
        if (this.OutputFormat() == SearchOutputFormat.Html)
        {
            this.WriteRaw(text);
        }
    }

    /// <summary>
    /// Writes the specified text.
    /// </summary>
    /// <param name="text">Text to write.</param>
    public override void Write(string text)
    {
        this.WriteRaw(text);
    }

    /// <summary>
    /// Writes the specified text and a line break for plain text.
    /// </summary>
    /// <param name="text">Text to write.</param>
    public override void Rename(string text)
    {
        // Written only for plain text, followed by a line break. Other formats drop the text.
        if (this.OutputFormat() == SearchOutputFormat.PlainText)
        {
            this.WriteRaw(text);
            this.WriteRaw(Environment.NewLine);
        }
    }

    /// <summary>
    /// Writes the paragraph marker for plain text.
    /// </summary>
    public override void Flush()
    {
        // Three line breaks mark a paragraph end in plain text. Other formats write nothing.
        if (this.OutputFormat() == SearchOutputFormat.PlainText)
        {
            this.WriteRaw(Environment.NewLine);
            this.WriteRaw(Environment.NewLine);
            this.WriteRaw(Environment.NewLine);
        }
    }

    /// <summary>
    /// Nothing is held between writes, so there is nothing to reset.
    /// </summary>
    public override void Reset()
    {
    }
}
