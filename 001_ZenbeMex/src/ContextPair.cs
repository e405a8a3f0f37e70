/*
 * Holds a FloatPoint and a SecondaryLayout side by side, and converts implicitly to and from
 * LayoutPair so either form can be passed where the other is expected. The getters expose each
 * part's Start and End.
 */
using System.Diagnostics;

internal struct ContextPair
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public FloatPoint Primary;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public SecondaryLayout Secondary;

	public LayoutValue GetSecondaryStart()
	{
		return Secondary.Start;
	}

	public LayoutValue GetSecondaryEnd()
	{
		return Secondary.End;
	}

	public LayoutValue GetPrimaryStart()
	{
		return Primary.Start;
	}

	public LayoutValue GetPrimaryEnd()
	{
		return Primary.End;
	}

	/// <summary>
	/// The casts require GetPrimary to return a FloatPoint and GetSecondary to return a
	/// SecondaryLayout.
	/// </summary>
	public static implicit operator ContextPair(LayoutPair pair)
	{
		return new ContextPair
		{
			Primary = (FloatPoint)pair.GetPrimary(),
			Secondary = (SecondaryLayout)pair.GetSecondary()
		};
	}

	public static implicit operator LayoutPair(ContextPair pair)
	{
		return new LayoutPair(pair.Primary, pair.Secondary);
	}
}
