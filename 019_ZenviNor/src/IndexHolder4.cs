/// <summary>
/// Holds a nullable index that stays null until SetIndex stores one.
/// </summary>
internal sealed class IndexHolder4
{
	private int? index;
	public int? GetIndex()
	{
		return index;
	}
	public void SetIndex(int? value)
	{
		index = value;
	}
}
