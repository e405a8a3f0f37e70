/// <summary>
/// Accepts items with no value or with a value equal to the name; Grant sets the name only on items
/// that lack a value.
/// </summary>
internal sealed class ValueFilter2 : IAccessController
{
	private readonly string name;
	internal ValueFilter2(string name)
	{
		this.name = name;
	}
	bool IAccessController.CanAccess(FilterItem2 item)
	{
		return !item.HasValue() || name == item.GetValue();
	}
	void IAccessController.Grant(FilterItem2 item)
	{
		if (!item.HasValue())
		{
			item.SetValue(name);
		}
	}
}
