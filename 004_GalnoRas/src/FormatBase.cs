/// <summary>
/// Abstract base holding two Measurement values alongside abstract operations, implemented by
/// subclasses, that produce EllipticCurvePoint objects from two big numbers, from bytes or from
/// nothing. Two instances are equal when both Measurement fields are equal, whatever their concrete
/// type. The hash XORs the two field hashes, so equal instances hash alike.
/// </summary>
internal abstract class FormatBase
{
	internal Measurement primaryFormat;

	internal Measurement secondaryFormat;

	public abstract int Count();

	public abstract Measurement Lookup(BigNumber value);

	public abstract EllipticCurvePoint Build(BigNumber first, BigNumber second, bool flag);

	public abstract EllipticCurvePoint Build(byte[] data);

	public abstract EllipticCurvePoint Create();

	public Measurement GetPrimaryFormat()
	{
		return primaryFormat;
	}

	public Measurement GetSecondaryFormat()
	{
		return secondaryFormat;
	}

	public override bool Equals(object obj)
	{
		if (obj == (object)this)
		{
			return true;
		}
		FormatBase other = obj as FormatBase;
		if (other == null)
		{
			return false;
		}
		return AreFormatsEqual(other);
	}

	protected bool AreFormatsEqual(FormatBase other)
	{
		if (primaryFormat.Equals(other.primaryFormat))
		{
			return secondaryFormat.Equals(other.secondaryFormat);
		}
		return false;
	}

	public override int GetHashCode()
	{
		return primaryFormat.GetHashCode() ^ secondaryFormat.GetHashCode();
	}
}
