/// <summary>
/// Holds a width, a label and owner information in mutable fields with plain getters and setters,
/// with no validation or defaults beyond field defaults.
/// </summary>
internal sealed class Preferences
{
	private int width;

	private string label;

	private OwnerInfo owner;

	public int GetWidth()
	{
		return width;
	}

	public void SetWidth(int value)
	{
		width = value;
	}

	public string GetLabel()
	{
		return label;
	}

	public void SetLabel(string value)
	{
		label = value;
	}

	public OwnerInfo GetOwner()
	{
		return owner;
	}

	public void SetOwner(OwnerInfo value)
	{
		owner = value;
	}
}
