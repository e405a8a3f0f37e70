/// <summary>
/// Wraps a possibly null string as a BaseValue that reports it through GetText and ToString.
/// </summary>
internal sealed class TextHolder : BaseValue
{
	private readonly string text;

	public TextHolder(string name = null)
	{
		this.text = name;
	}

	public string GetText() => this.text;

	/// <summary>
	/// Duplicate always throws NotSupportedException, so instances cannot be copied through
	/// BaseValue.
	/// </summary>
	public override BaseValue Duplicate() => throw new System.NotSupportedException();

	public override string ToString() => this.GetText();
}
