/// <summary>
/// Holds four mutable double components with value equality: two instances are equal when x, y, z
/// and w all match under double.Equals, so NaN counts as equal to NaN, and the hash code is built
/// from the same four values. GetIdentity hands out one shared instance whose components start at
/// zero.
/// </summary>
internal sealed class Arc2 : ConvertedEntity, System.IEquatable<Arc2>
{
	private double x;

	private double y;

	private double z;

	private double w;

	private static readonly Arc2 identity = new Arc2();

	public double GetX()
	{
		return x;
	}

	public void SetX(double value)
	{
		x = value;
	}

	public double GetY()
	{
		return this.y;
	}

	public void SetY(double value)
	{
		this.y = value;
	}

	public double GetZ()
	{
		return this.z;
	}

	public void SetZ(double value)
	{
		this.z = value;
	}

	public double GetW()
	{
		return this.w;
	}

	public void SetW(double value)
	{
		this.w = value;
	}

	internal static Arc2 GetIdentity()
	{
		return identity;
	}

	public bool Equals(Arc2 other)
	{
		if ((object)other == null)
		{
			return false;
		}
		if ((object)this == other)
		{
			return true;
		}
		if (GetX().Equals(other.GetX()) && GetY().Equals(other.GetY()) && GetZ().Equals(other.GetZ()))
		{
			return GetW().Equals(other.GetW());
		}
		return false;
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
		return Equals((Arc2)obj);
	}

	public override int GetHashCode()
	{
		// Starts at 527 (17 × 31) and multiplies by 31 before adding each component. The setters
		// change the hashed fields, so an instance's hash changes after any setter call; it must
		// not be mutated while it is a dictionary key.
		return ((((527 + GetX().GetHashCode()) * 31) + GetY().GetHashCode()) * 31 + GetZ().GetHashCode()) * 31 + GetW().GetHashCode();
	}

	public static bool operator == (Arc2 left, Arc2 right)
	{
		// object.Equals returns true for two nulls and false for exactly one null before it
		// reaches the overridden Equals.
		return object.Equals(left, (object)right);
	}

	public static bool operator != (Arc2 left, Arc2 right)
	{
		return !object.Equals(left, (object)right);
	}
}
