/// <summary>
/// Holds an array of layout names through a read-write property.
/// </summary>
internal interface ILayoutHolder
{
	string[] Layouts
	{
		get;
		set;
	}
}
