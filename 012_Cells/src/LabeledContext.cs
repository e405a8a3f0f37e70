/// <summary>
/// Context carrying a key and a label string, always reporting the Text record kind.
/// </summary>
internal sealed class LabeledContext : ContextBase2
{
	internal string Key;

	internal string Label;

	internal LabeledContext(string name, string value)
	{
		Key = name;
		Label = value;
	}

	internal override RecordKind GetContext()
	{
		return RecordKind.Text;
	}
}
