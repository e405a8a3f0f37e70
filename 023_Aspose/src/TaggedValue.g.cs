internal sealed class TaggedValue
{
	private XG info;
	private string label;
	public TaggedValue()
	{ }
	public string GetLabel()
	{
		return this.label;
	}
	public void SetLabel(string value)
	{
		this.label = value;
	}
	public XG GetInfo()
	{
		return info;
	}
	public void SetInfo(XG value)
	{
		info = value;
	}
}
