/// <summary>
/// Holds a text string fixed at construction and always reports itself as enabled.
/// </summary>
internal sealed class TextLabel : BaseElement
{
	private readonly string label;

	public TextLabel(IEmbeddedResource resource, string text)
		: base(resource)
	{
		label = text;
	}

	public override bool IsEnabled()
	{
		return true;
	}

	public string GetLabel()
	{
		return label;
	}
}
