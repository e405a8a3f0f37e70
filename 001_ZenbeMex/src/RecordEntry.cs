/// <summary>
/// Plain holder for a title, index, text and reference, with no behavior.
/// </summary>
internal sealed class RecordEntry
{
	public string Title;

	public int Index;

	public string Text;

	public string Reference;
}
