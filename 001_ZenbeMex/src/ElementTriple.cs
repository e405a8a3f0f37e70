/// <summary>
/// Holds two geometries and a path.
/// </summary>
internal sealed class ElementTriple
{
	/// <summary>
	/// All three values are set once in the constructor and returned unchanged; null is not
	/// checked.
	/// </summary>
	readonly Geometry2 mPrimary;

	readonly Geometry2 mSecondary;

	readonly PathData mContext;

	/// <summary>
	/// Create new instance of this class.
	/// </summary>
	public ElementTriple(Geometry2 primary, Geometry2 secondary, PathData context)
	{
		mPrimary = primary;
		mSecondary = secondary;
		mContext = context;
	}

	public Geometry2 GetPrimary()
	{
		return mPrimary;
	}

	public Geometry2 GetSecondary()
	{
		return mSecondary;
	}

	public PathData GetContext()
	{
		return mContext;
	}
}
