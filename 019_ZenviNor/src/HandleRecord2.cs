/// <summary>
/// A value that carries an unsigned offset.
/// </summary>
internal sealed class HandleRecord2 : ValueBase3
{
	private uint offset;

	internal uint GetOffset()
	{
		return offset;
	}

	internal void SetOffset(uint value)
	{
		offset = value;
	}

	public override string ToString()
	{
		return string.Format(ResourceStrings2.GetString(-923736773), base.ToString(), GetOffset());
	}

	/// <summary>
	/// Two records match only when the base state agrees and the offsets are equal.
	/// </summary>
	protected bool IsEqualTo(HandleRecord2 other)
	{
		return IsSameAs(other) && offset == other.offset;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}

		if (ReferenceEquals(this, obj))
		{
			return true;
		}

		if (obj.GetType() != GetType())
		{
			return false;
		}

		return IsEqualTo((HandleRecord2)obj);
	}

	public override int GetHashCode()
	{
		// Casting the offset to int keeps its bits, so in the default unchecked context values
		// above int.MaxValue feed a negative number into the hash.
		return base.GetHashCode() * 397 ^ (int)offset;
	}
}
