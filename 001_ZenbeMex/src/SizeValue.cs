/// <summary>
/// A mutable width and height pair with value equality and a Clone that copies both fields.
/// </summary>
internal sealed class SizeValue
{
	private double width;

	private double height;

	public override bool Equals(object obj)
	{
		if (obj == this)
		{
			return true;
		}
		// ArgumentGuard.IsSameType turns away objects of other types. Width is compared first and
		// height only if the widths match, both through MathUtil.AreEqual.
		if (!ArgumentGuard.IsSameType(this, obj))
		{
			return false;
		}
		SizeValue other = (SizeValue)obj;
		if (MathUtil.AreEqual(other.Width(), Width()))
		{
			return MathUtil.AreEqual(other.Height(), Height());
		}
		return false;
	}

	public override int GetHashCode()
	{
		return 0 ^ Width().GetHashCode() ^ Height().GetHashCode();
	}

	internal double Width()
	{
		return width;
	}

	internal void Width(double value)
	{
		width = value;
	}

	internal double Height()
	{
		return height;
	}

	internal void Height(double value)
	{
		height = value;
	}

	public SizeValue Clone()
	{
		SizeValue obj = new SizeValue();
		obj.Height(Height());
		obj.Width(Width());
		return obj;
	}
}
