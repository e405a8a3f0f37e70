/// <summary>
/// Base for keys compared through canonical forms. Equals matches when this key's AsCanonical
/// result and the other object, taken as an OffsetValue, share a raw value. Failing that, it
/// matches when AsCanonicalToken and the other object, taken as a NamedToken, share text. The
/// operators route to Equals and treat two nulls as equal.
/// </summary>
internal abstract class EquatableKey
{
	public abstract override string ToString();

	public abstract override int GetHashCode();

	internal EquatableKey()
	{
	}

	public static bool operator ==(EquatableKey left, object right)
	{
		if ((object)left != null)
		{
			return left.Equals(right);
		}
		else
		{
			if (right == null)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	}

	public static bool operator !=(EquatableKey left, object right)
	{
		if ((object)left != null)
		{
			return !left.Equals(right);
		}
		else
		{
			if (right == null)
			{
				return false;
			}
			else
			{
				return true;
			}
		}
	}

	public override bool Equals(object obj)
	{
		// Both canonical hooks return null in this base, so a key that overrides neither of them
		// equals no object.
		OffsetValue offset = AsCanonical();
		OffsetValue otherOffset = obj as OffsetValue;
		if ((object)otherOffset != null && (object)offset != null)
		{
			return offset.GetRawValue() == otherOffset.GetRawValue();
		}
		NamedToken token = AsCanonicalToken();
		NamedToken otherToken = obj as NamedToken;
		return (object)token != null && (object)otherToken != null && token.GetText() == otherToken.GetText();
	}

	public virtual OffsetValue AsCanonical()
	{
		return null;
	}

	public virtual NamedToken AsCanonicalToken()
	{
		return null;
	}
}
