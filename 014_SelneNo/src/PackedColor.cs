/// <summary>
/// Wraps a mutable uint color with value equality: Equals and GetHashCode both use only the uint,
/// and GetDefault returns one shared instance holding 0. Normalize returns the same instance.
/// </summary>
internal sealed class PackedColor : GlyphBase
{
	private static readonly PackedColor defaultInstance;

	private uint color;

	public PackedColor(uint color)
	{
		this.color = color;
	}

	static PackedColor()
	{
		defaultInstance = new PackedColor(0u);
	}

	public static PackedColor GetDefault()
	{
		return defaultInstance;
	}

	public uint GetValue()
	{
		return color;
	}

	public void SetValue(uint value)
	{
		color = value;
	}

	public override string ToString()
	{
		return color.ToString();
	}

	public override bool Equals(object obj)
	{
		PackedColor other = obj as PackedColor;
		if ((object)other == null)
		{
			return false;
		}
		return color == other.color;
	}

	/// <summary>
	/// Accepts any object on the right; a null left equals only a null right, otherwise Equals
	/// decides, so objects that are not PackedColor are never equal.
	/// </summary>
	public static bool operator ==(PackedColor left, object right)
	{
		if ((object)left == null)
		{
			return right == null;
		}
		return left.Equals(right);
	}

	public static bool operator !=(PackedColor left, object right)
	{
		if ((object)left == null)
		{
			return right != null;
		}
		return !left.Equals(right);
	}

	public override int GetHashCode()
	{
		return color.GetHashCode();
	}

	public override PackedColor Normalize()
	{
		return this;
	}
}
