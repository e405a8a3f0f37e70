/// <summary>
/// Immutable pair of a boolean flag and a value of any type, both fixed at construction.
/// </summary>
internal sealed class FlaggedValue<T>
{
	private readonly bool flag;

	private readonly T item;

	internal FlaggedValue(bool flag, T item)
	{
		this.flag = flag;
		this.item = item;
	}

	internal bool GetFlag()
	{
		return flag;
	}

	internal T GetItem()
	{
		return item;
	}
}
