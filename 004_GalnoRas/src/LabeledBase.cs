/// <summary>
/// Selector node with a name and an enabled flag, both set at construction; only the name can be
/// reassigned, and only by subclasses.
/// </summary>
internal abstract class LabeledBase : SelectorNode
{
	protected string name;

	private readonly bool isEnabled;

	protected LabeledBase(SubstringView source, SelectorNode parent, string name, bool isEnabled)
		: base(source, parent)
	{
		this.name = name;
		this.isEnabled = isEnabled;
	}

	public string Name()
	{
		return this.name;
	}

	public bool IsEnabled()
	{
		return this.isEnabled;
	}
}
