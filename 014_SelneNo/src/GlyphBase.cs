/// <summary>
/// Base for values whose equality rests on a key. Equals compares this object's PackedColor key by
/// value when the other object is itself a PackedColor. Otherwise it compares the StringKey key
/// when the other is a StringKey, and returns false in every other case. Both keys are null here,
/// so subclasses override them. The operators also treat two nulls as equal.
/// </summary>
internal abstract class GlyphBase
{
	public abstract override string ToString();
	public abstract override int GetHashCode();
	public static bool operator ==(GlyphBase left, object right)
	{
		if ((object)left == null)
		{
			if (right == null)
			{
				return true;
			}
			return false;
		}
		return left.Equals(right);
	}
	public static bool operator !=(GlyphBase left, object right)
	{
		if ((object)left == null)
		{
			if (right == null)
			{
				return false;
			}
			return true;
		}
		return !left.Equals(right);
	}
	public override bool Equals(object other)
	{
		PackedColor ownColor = GetPrimaryKey();
		PackedColor otherColor = other as PackedColor;
		if ((object)ownColor != null && (object)otherColor != null)
		{
			return ownColor.GetValue() == otherColor.GetValue();
		}
		StringKey ownKey = GetSecondaryKey();
		StringKey otherKey = other as StringKey;
		if ((object)ownKey != null && (object)otherKey != null)
		{
			return ownKey.GetValue() == otherKey.GetValue();
		}
		return false;
	}
	public virtual PackedColor GetPrimaryKey()
	{
		return null;
	}
	public virtual StringKey GetSecondaryKey()
	{
		return null;
	}
}
