/*
 * Returns its layout node through a direct cast to Paragraph.
 */
using ZenbeMex;

internal sealed class ParagraphHolder : LayoutEntity
{
	public Paragraph GetParagraph()
	{
		return (Paragraph)GetNode();
	}
}
