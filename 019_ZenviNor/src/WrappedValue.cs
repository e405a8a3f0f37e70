/// <summary>
/// Extends a style value with a wrapped grid box that takes part in its text, equality and hash.
/// Equality needs the exact same runtime type, the base IsSameAs check, and equal boxes, where null
/// matches null. The hash multiplies the base hash by 397 and XORs in the box's hash, or 0 when the
/// box is null.
/// </summary>
internal sealed class WrappedValue : StyleBase2
{
	private GridBox wrapped;

	internal GridBox GetWrapped()
	{
		return wrapped;
	}

	internal void SetWrapped(GridBox value)
	{
		wrapped = value;
	}

	public override string ToString()
	{
		string format = ResourceStrings2.GetString(-923737743);
		string text = base.ToString();
		string result = string.Format(format, text, GetWrapped());
		return result;
	}

	protected bool IsEqualTo(WrappedValue other)
	{
		if (!IsSameAs(other))
		{
			return false;
		}
		bool result = object.Equals(wrapped, other.wrapped);
		return result;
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
		return IsEqualTo((WrappedValue)obj);
	}

	public override int GetHashCode()
	{
		int num2 = base.GetHashCode() * 397;
		int num4 = 0;
		if (wrapped != null)
		{
			num4 = wrapped.GetHashCode();
		}
		return num2 ^ num4;
	}
}
