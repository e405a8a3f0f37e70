/// <summary>
/// Wraps a mutable int: ++ increments the same instance in place and returns it, so prefix and
/// postfix both yield the changed object. A null counter never equals an int, and Equals needs the
/// exact same runtime type and then compares values, in step with GetHashCode.
/// </summary>
internal sealed class Counter
{
	private int value;

	internal Counter(int initialValue)
	{
		this.value = initialValue;
	}

	public static Counter operator ++(Counter counter)
	{
		if (counter != null)
		{
			counter.value++;
		}
		return counter;
	}

	public static bool operator ==(Counter counter, int number)
	{
		if ((object)counter == null)
		{
			return false;
		}
		return counter.value == number;
	}

	public static bool operator !=(Counter counter, int number)
	{
		if ((object)counter == null)
		{
			return true;
		}
		return counter.value != number;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if ((object)this == obj)
		{
			return true;
		}
		if (obj.GetType() != GetType())
		{
			return false;
		}
		return this.ValueEquals((Counter)obj);
	}

	public override int GetHashCode()
	{
		return this.value;
	}

	protected bool ValueEquals(Counter other)
	{
		return this.value == other.value;
	}
}
