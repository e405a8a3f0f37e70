/// <summary>
/// A run collection that reports itself as non-empty and as containing every code; setters and
/// writing do nothing.
/// </summary>
internal sealed class NullRunCollection : IImageProvider
{
	internal NullRunCollection(FontMatch layoutEntity)
		: base(layoutEntity)
	{
	}

	internal override bool IsEmpty()
	{
		return false;
	}

	internal override void SetRange(int start, int end)
	{
	}

	internal override void SetRangeArray(int start, int[] values)
	{
	}

	internal override etu GetBounds()
	{
		// The bounds always span the full Windows-1252 code range.
		return new etu(Windows1252Codec.GetFirstCode(), Windows1252Codec.GetLastCode(), cffw(Windows1252Codec.GetFirstCode(), Windows1252Codec.GetLastCode()));
	}

	protected override bool Contains(int code)
	{
		return true;
	}

	internal override void SetItem(IBinaryWriter writer)
	{
	}
}
