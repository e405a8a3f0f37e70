/// <summary>
/// Base for character codes compared by value. == and != treat two null references as equal and
/// otherwise defer to Equals. Equals matches only a CodePoint with a CodePoint, or a CharEntry with
/// a CharEntry, by comparing their d() results. Subclasses must supply ToString and GetHashCode.
/// </summary>
public abstract class CharCode
{
	internal CharCode()
	{
	}

	public static bool operator ==(CharCode d, object v)
	{
		if ((object)d != null)
		{
			return d.Equals(v);
		}
		if (v == null)
		{
			return true;
		}
		return false;
	}

	public static bool operator !=(CharCode d, object v)
	{
		if ((object)d != null)
		{
			return !d.Equals(v);
		}
		if (v == null)
		{
			return false;
		}
		return true;
	}

	public override bool Equals(object d)
	{
		if (this is CodePoint codePoint && d is CodePoint otherCodePoint)
		{
			return codePoint.d() == otherCodePoint.d();
		}
		if (this is CharEntry charEntry && d is CharEntry otherCharEntry)
		{
			return charEntry.d() == otherCharEntry.d();
		}
		return false;
	}

	public abstract override string ToString();

	public abstract override int GetHashCode();
}
