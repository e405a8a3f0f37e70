/// <summary>
/// A tree node holding fixed text, which it passes to the writer's WriteText when visited.
/// </summary>
internal sealed class TextNode2 : TreeNode3
{
	internal TextNode2(string text)
	{
		this.text = text;
	}

	internal override void Accept(HtmlStreamWriter writer)
	{
		writer.WriteText(this.text);
	}

	internal string GetText()
	{
		return this.text;
	}

	private readonly string text;
}
