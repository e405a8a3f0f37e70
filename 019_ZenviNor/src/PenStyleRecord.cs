/// <summary>
/// Cache key carrying a mode and a StyleRecord3 on top of CacheKeyBase state. Two records are equal
/// only when they have the same runtime type, IsSameAs holds for the base part, the modes match and
/// the fonts match by null-tolerant object.Equals. The hash combines the same three parts, with a
/// null font counting as 0.
/// </summary>
internal sealed class PenStyleRecord : CacheKeyBase
{
	private uint mode;

	private StyleRecord3 font;

	internal uint GetMode()
	{
		return mode;
	}

	internal void SetMode(uint value)
	{
		mode = value;
	}

	internal StyleRecord3 GetFont()
	{
		return font;
	}

	internal void SetFont(StyleRecord3 value)
	{
		font = value;
	}

	protected bool IsEqualTo(PenStyleRecord other)
	{
		if (IsSameAs(other) && mode == other.mode)
		{
			return object.Equals(font, other.font);
		}
		return false;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (this == obj)
		{
			return true;
		}
		if (obj.GetType() != GetType())
		{
			return false;
		}
		return IsEqualTo((PenStyleRecord)obj);
	}

	public override int GetHashCode()
	{
		return (base.GetHashCode() * 397 ^ (int)mode) * 397 ^ ((font != null) ? font.GetHashCode() : 0);
	}
}
