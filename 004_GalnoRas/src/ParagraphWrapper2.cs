/*
 * Returns the wrapped content node as a Paragraph; the cast throws for any other node type.
 */
using ZenbeMex;

internal sealed class ParagraphWrapper2 : LayoutEntity2
{
    public Paragraph GetParagraph()
    {
        return (Paragraph)GetContentNode();
    }
}
