/// <summary>
/// Holds a ColorProfileData array, and both accessors pass the same array reference.
/// </summary>
internal sealed class ItemArrayHolder2
{
private ColorProfileData[]items;
public ColorProfileData[]GetItems()
=>this.items;
public void SetItems(ColorProfileData[]value)
{
this.items=value;
}
}
