/*
 * Collects lines of text as a paragraph-level block. Flush joins the lines into one inline
 * fragment, merges it into an existing block or appends it, then clears the lines and resets
 * state. WriteTo emits the formatted text between the node's open and close calls.
 */
using System.Text;

/// <summary>
/// A block that collects lines of text.
/// </summary>
internal abstract class TextBuffer : BlockContainer
{
    protected TextBuffer()
    {
    }

    internal override void Flush()
    {
        // The text must be taken before the lines are cleared below, since GetText reads them.
        InlineFragment fragment = new InlineFragment(GetText());
        if (!TryMergeBlock(fragment))
            AppendBlock(fragment);

        this.GetLines().Clear();
        ResetState();
    }

    internal override void WriteTo(MarkdownWordWriter writer)
    {
        writer.OpenNode(this);
        // The writer receives GetFormattedText, not the joined text from GetText.
        writer.GetBuilder().Write(GetFormattedText());
        writer.CloseNode(this);
    }

    protected override string GetText()
    {
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < this.GetLines().Count; i++)
        {
            builder.Append(this.GetLines()[i]);
            if (i < this.GetLines().Count - 1)
                builder.Append('\u000B');
        }
        return builder.ToString();
    }

    internal override BlockLevel Kind => BlockLevel.Paragraph;
}
