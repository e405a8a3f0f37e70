/// <summary>
/// Mutable integer X and Y pair compared by value; Equals, == and != all go through IsEqualTo, and
/// GetHashCode XORs X × 397 with Y, so (1, 2) hashes to 399.
/// </summary>
internal struct MotionVector
{
	private int xValue;

	private int yValue;

	public MotionVector(int x, int y)
	{
		// The struct must be fully assigned before its instance setters can be called from the
		// constructor.
		this = default(MotionVector);
		this.SetX(x);
		this.SetY(y);
	}

	public int GetX()
	{
		return this.xValue;
	}

	public void SetX(int value)
	{
		this.xValue = value;
	}

	public int GetY()
	{
		return this.yValue;
	}

	public void SetY(int value)
	{
		this.yValue = value;
	}

	public static MotionVector Zero()
	{
		MotionVector vector;
		vector = default(MotionVector);
		vector.SetX(0);
		vector.SetY(0);
		return vector;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		return obj is MotionVector && this.IsEqualTo((MotionVector)obj);
	}

	public override int GetHashCode()
	{
		return this.GetX() * 397 ^ this.GetY();
	}

	public bool IsEqualTo(MotionVector other)
	{
		return this.GetX() == other.GetX() && this.GetY() == other.GetY();
	}

	public static bool operator ==(MotionVector left, MotionVector right)
	{
		return left.IsEqualTo(right);
	}

	public static bool operator !=(MotionVector left, MotionVector right)
	{
		return !left.IsEqualTo(right);
	}
}
