/// <summary>
/// A name paired with a reference target; the target is set only by the constructor, while the name
/// can be changed later.
/// </summary>
internal sealed class NamedReference
{
	private ReferenceTarget reference;

	private string name;

	internal NamedReference(string name, ReferenceTarget target)
	{
		SetName(name);
		SetReference(target);
	}

	internal ReferenceTarget GetReference()
	{
		return reference;
	}

	private void SetReference(ReferenceTarget target)
	{
		reference = target;
	}

	internal string GetName()
	{
		return name;
	}

	internal void SetName(string value)
	{
		name = value;
	}
}
