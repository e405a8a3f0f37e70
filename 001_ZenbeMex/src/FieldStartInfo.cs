/*
 * Pairs a field start node with its rendered text; both are fixed at construction and returned
 * unchanged.
 */
using ZenbeMex.Fields;

internal sealed class FieldStartInfo
{
	public FieldStartInfo(FieldStart field, string renderedWordString)
	{
		this.fieldStart = field;
		this.text = renderedWordString;
	}

	internal FieldStart GetFieldStart()
	{
		return this.fieldStart;
	}

	internal string GetText()
	{
		return this.text;
	}

	private readonly FieldStart fieldStart;

	private readonly string text;
}
