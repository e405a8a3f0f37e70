/*
 * Stores a rectangle as an IRegionInfo position and a FloatPoint2 size, converting implicitly to
 * FloatRect and back by casting Location into Part and Size into Layer.
 */
using System.Diagnostics;

internal struct NativeRect
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IRegionInfo Part;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public FloatPoint2 Layer;

	public Scalar GetLayerPrimary()
	{
		return Layer.erew;
	}

	public Scalar GetLayerSecondary()
	{
		return Layer.erex;
	}

	public Scalar GetPartPrimary()
	{
		return Part.baog;
	}

	public Scalar GetPartSecondary()
	{
		return Part.baoh;
	}

	public static implicit operator NativeRect(FloatRect value)
	{
		return new NativeRect()
		{
			Part = (IRegionInfo)value.Location(),
			Layer = (FloatPoint2)value.Size()
		};
	}

	public static implicit operator FloatRect(NativeRect value)
	{
		// The reverse conversion casts Part to FloatVector2 and Layer to NonNegativePair.
		return new FloatRect((FloatVector2)value.Part, (NonNegativePair)value.Layer);
	}
}
