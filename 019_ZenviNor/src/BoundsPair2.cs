internal sealed partial class BoundsPair2 : TypedWrapper
{
	private readonly Bound p1Mapper;

	private readonly Bound p2Mapper;

	/// <summary>
	/// Factory that passes the coded value straight to the constructor, with no checks of its own.
	/// </summary>
	internal static BoundsPair2 Create(CodedValue value)
	{
		return new BoundsPair2(value);
	}

	public Bound GetFirst()
	{
		return p1Mapper;
	}

	public Bound GetSecond()
	{
		return p2Mapper;
	}
}
