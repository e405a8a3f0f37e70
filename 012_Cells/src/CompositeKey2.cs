/// <summary>
/// Equality key holding either two ints or two longs, depending on the constructor used. The pair
/// that was not set stays zero, and Equals compares all four fields, so the int key (1,2) and the
/// long key (1,2) are unequal.
/// </summary>
internal sealed class CompositeKey2
{
	private int firstInt;

	private int secondInt;

	private long firstLong;

	private long secondLong;

	public CompositeKey2(int first, int second)
	{
		this.firstInt = first;
		this.secondInt = second;
	}

	public CompositeKey2(long first, long second)
	{
		this.firstLong = first;
		this.secondLong = second;
	}

	public int GetSecondInt()
	{
		return this.secondInt;
	}

	public int GetFirstInt()
	{
		return this.firstInt;
	}

	public long GetSecondLong()
	{
		return this.secondLong;
	}

	public long GetFirstLong()
	{
		return this.firstLong;
	}

	public override bool Equals(object obj)
	{
		CompositeKey2 other = obj as CompositeKey2;
		return other != null && other.secondInt == this.secondInt && other.firstInt == this.firstInt && other.secondLong == this.secondLong && other.firstLong == this.firstLong;
	}

	public override int GetHashCode()
	{
		// Because of the XOR, (3,5) and (5,3) share a hash, and an int key and a long key with the
		// same small values collide as well; Equals still tells them apart.
		return this.secondInt.GetHashCode() ^ this.firstInt.GetHashCode() ^ this.secondLong.GetHashCode() ^ this.firstLong.GetHashCode();
	}
}
