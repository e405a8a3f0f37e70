/// <summary>
/// Holds a gradient fill's source box, flag word, stop points and transform kinds as settable
/// fields, and gives the type value equality. Equals accepts only an object of exactly the same
/// runtime type. ContentEquals then checks the base members, the source, the flags and both arrays
/// element by element. GetHashCode mixes the base hash with each of these fields, using a 397
/// multiplier and XOR.
/// </summary>
internal sealed class GradientFill : StyleBase2
{
	private GridBox source;

	private uint flags;

	private ShortPoint[] stops;

	private FlagKind[] transforms;

	internal GridBox GetSource()
	{
		return source;
	}

	internal void SetSource(GridBox value)
	{
		source = value;
	}

	internal uint GetFlags()
	{
		return flags;
	}

	internal void SetFlags(uint value)
	{
		flags = value;
	}

	internal ShortPoint[] GetStops()
	{
		return stops;
	}

	internal void SetStops(ShortPoint[] value)
	{
		stops = value;
	}

	internal FlagKind[] GetTransforms()
	{
		return transforms;
	}

	internal void SetTransforms(FlagKind[] value)
	{
		transforms = value;
	}

	protected bool ContentEquals(GradientFill other)
	{
		if (!MembersEqual(other))
		{
			return false;
		}
		// object.Equals treats two null sources as equal, and a null source against a non-null one
		// as unequal.
		if (!object.Equals(source, other.source))
		{
			return false;
		}
		if (flags == other.flags && TextLayout2.ArraysEqual<ShortPoint>(stops, other.stops))
		{
			return TextLayout2.ArraysEqual<FlagKind>(transforms, other.transforms);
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
		return ContentEquals((GradientFill)obj);
	}

	public override int GetHashCode()
	{
		int hash = base.GetHashCode() * 397;
		int sourceHash = (source != null) ? source.GetHashCode() : 0;
		// Arrays are hashed by their contents, matching how Equals compares them.
		return (((hash ^ sourceHash) * 397 ^ (int)flags) * 397 ^ ArrayHelper.GetArrayHashCode(stops)) * 397 ^ ArrayHelper.GetArrayHashCode(transforms);
	}
}
