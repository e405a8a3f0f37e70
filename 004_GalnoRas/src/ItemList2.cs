/// <summary>
/// Wraps a fixed array of SignatureStreamWriter items, built from a shallow clone of the caller's
/// array, so later changes to that array do not show here, or from one item; Length and Count
/// return the same value.
/// </summary>
internal sealed class ItemList2 : ElementBase2
{
	public ItemList2(SignatureStreamWriter[] coordinates)
	{
		this.items = ((SignatureStreamWriter[])coordinates.Clone());
	}

	public ItemList2(SignatureStreamWriter coordinate)
	{
		this.items = new SignatureStreamWriter[] { coordinate };
	}

	public SignatureStreamWriter this[int index]
	{
		get
		{
			return this.items[index];
		}
	}

	public SignatureStreamWriter GetItem(int index)
	{
		return this[index];
	}

	public int Length()
	{
		return this.items.Length;
	}

	public int Count()
	{
		return this.items.Length;
	}

	public bool IsEmpty()
	{
		return this.items.Length == 0;
	}

	private readonly SignatureStreamWriter[] items;
}
