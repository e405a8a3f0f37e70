/// <summary>
/// Stores an immutable 4×4 matrix of floats, tagged with ValueKind5.Matrix for its base. The
/// constructor keeps each of the sixteen values in the field of the matching name. The getters
/// return them unchanged, and ToString formats all sixteen with a shared culture.
/// </summary>
internal sealed class Matrix4x4Record : ResultBase
{
	private readonly float m11;

	private readonly float m12;

	private readonly float m13;

	private readonly float m14;

	private readonly float m21;

	private readonly float m22;

	private readonly float m23;

	private readonly float m24;

	private readonly float m31;

	private readonly float m32;

	private readonly float m33;

	private readonly float m34;

	private readonly float m41;

	private readonly float m42;

	private readonly float m43;

	private readonly float m44;

	/// <summary>
	/// Parameters fill fields by position: the first four are m11 to m14, the next four m21 to m24,
	/// and so on. Swapping two arguments therefore moves entries without any error.
	/// </summary>
	public Matrix4x4Record(float m11, float m12, float m13, float m14, float m21, float m22, float m23, float m24, float m31, float m32, float m33, float m34, float m41, float m42, float m43, float m44)
		: base(ValueKind5.Matrix)
	{
		this.m11 = m11;
		this.m12 = m12;
		this.m13 = m13;
		this.m14 = m14;
		this.m21 = m21;
		this.m22 = m22;
		this.m23 = m23;
		this.m24 = m24;
		this.m31 = m31;
		this.m32 = m32;
		this.m33 = m33;
		this.m34 = m34;
		this.m41 = m41;
		this.m42 = m42;
		this.m43 = m43;
		this.m44 = m44;
	}

	public float GetM11()
	{
		return m11;
	}

	public float GetM12()
	{
		return m12;
	}

	public float GetM13()
	{
		return m13;
	}

	public float GetM14()
	{
		return m14;
	}

	public float GetM21()
	{
		return m21;
	}

	public float GetM22()
	{
		return m22;
	}

	public float GetM23()
	{
		return m23;
	}

	public float GetM24()
	{
		return m24;
	}

	public float GetM31()
	{
		return m31;
	}

	public float GetM32()
	{
		return m32;
	}

	public float GetM33()
	{
		return m33;
	}

	public float GetM34()
	{
		return m34;
	}

	public float GetM41()
	{
		return m41;
	}

	public float GetM42()
	{
		return m42;
	}

	public float GetM43()
	{
		return m43;
	}

	public float GetM44()
	{
		return m44;
	}

	public override string ToString()
	{
		// Passing this culture to string.Format makes number formatting follow
		// WeightedOwner.Culture rather than the current thread culture.
		System.Globalization.CultureInfo culture = WeightedOwner.Culture;
		string format = ResourceStrings2.GetString(-923578812);
		object[] obj = new object[16];
		// Array order is m11, m12 … m44, so placeholder {0} is m11 and {15} is m44. The first two
		// come through getters and the rest straight from fields, which yield the same values.
		obj[0] = GetM11();
		obj[1] = GetM12();
		obj[2] = m13;
		obj[3] = m14;
		obj[4] = m21;
		obj[5] = m22;
		obj[6] = m23;
		obj[7] = m24;
		obj[8] = m31;
		obj[9] = m32;
		obj[10] = m33;
		obj[11] = m34;
		obj[12] = m41;
		obj[13] = m42;
		obj[14] = m43;
		obj[15] = m44;
		return string.Format(culture, format, obj);
	}
}
