/// <summary>
/// Holds three vectors.
/// </summary>
internal struct CoordinateSet
{
	/// <summary>
	/// As a struct, copies are independent; setting a vector on a copy leaves the original
	/// unchanged.
	/// </summary>
	private Vector3D2 first;
	private Vector3D2 second;
	private Vector3D2 third;

	/// <summary>
	/// Gets the first vector.
	/// </summary>
	public Vector3D2 GetFirst()
	{
		// Unset vectors hold the default value of Vector3D2 until the matching setter runs.
		return this.first;
	}

	/// <summary>
	/// Sets the first vector.
	/// </summary>
	/// <param name="value">The value.</param>
	public void SetFirst(Vector3D2 value)
	{
		this.first = value;
	}

	/// <summary>
	/// Gets the second vector.
	/// </summary>
	public Vector3D2 GetSecond()
	{
		return this.second;
	}

	/// <summary>
	/// Sets the second vector.
	/// </summary>
	/// <param name="value">The value.</param>
	public void SetSecond(Vector3D2 value)
	{
		this.second = value;
	}

	/// <summary>
	/// Gets the third vector.
	/// </summary>
	public Vector3D2 GetThird()
	{
		return this.third;
	}

	/// <summary>
	/// Sets the third vector.
	/// </summary>
	/// <param name="value">The value.</param>
	public void SetThird(Vector3D2 value)
	{
		this.third = value;
	}
}
