/// <summary>
/// Mutable key wrapping one uint, compared and hashed by its current value. Equality with anything
/// that is not an OffsetValue is false, and the operators treat two nulls as equal. AsCanonical
/// returns the instance itself, and GetZero returns one shared instance that SetRawValue can
/// change.
/// </summary>
internal sealed class OffsetValue : EquatableKey
{
	private static readonly OffsetValue Zero = new OffsetValue(0u);
	private uint value;

	public OffsetValue(uint value)
	{
		this.value = value;
	}

	public static OffsetValue GetZero()
	{
		return Zero;
	}

	public uint GetRawValue()
	{
		return value;
	}

	public void SetRawValue(uint value)
	{
		this.value = value;
	}

	public override string ToString()
	{
		return value.ToString();
	}

	public override bool Equals(object obj)
	{
		OffsetValue other = obj as OffsetValue;
		return (object)other != null && value == other.value;
	}

	public static bool operator ==(OffsetValue left, object right)
	{
		if ((object)left != null)
		{
			return left.Equals(right);
		}
		return right == null;
	}

	public static bool operator !=(OffsetValue left, object right)
	{
		if ((object)left != null)
		{
			return !left.Equals(right);
		}
		return right != null;
	}

	public override int GetHashCode()
	{
		return value.GetHashCode();
	}

	public override EquatableKey AsCanonical()
	{
		return this;
	}
}
