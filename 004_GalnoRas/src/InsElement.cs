/// <summary>
/// Uses the tag name ins; CloneNode builds a new InsElement and copies attributes into it through
/// AttributeCollection2.CopyExcept.
/// </summary>
internal sealed class InsElement : CitedTimeElement
{
	public const string TagName = "ins";
	public override string LocalName
	{
		get
		{
			return TagName;
		}
	}
	protected internal override CssNodeBase CloneNode()
	{
		var clone = new InsElement();
		AttributeCollection2.CopyExcept(GetAttributes(), clone.GetAttributes(), null);
		return clone;
	}
}
