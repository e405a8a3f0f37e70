/// <summary>
/// Holds one Jpeg2000Tile and one Jpeg2000Header through plain getters and setters, with no checks,
/// so either may be null or replaced.
/// </summary>
internal sealed class CodecContextHolder
{
	private Jpeg2000Tile primaryContext;

	private Jpeg2000Header secondaryContext;

	public Jpeg2000Tile GetPrimaryContext()
	{
		return primaryContext;
	}

	public void SetPrimaryContext(Jpeg2000Tile value)
	{
		primaryContext = value;
	}

	public Jpeg2000Header GetSecondaryContext()
	{
		return secondaryContext;
	}

	public void SetSecondaryContext(Jpeg2000Header value)
	{
		secondaryContext = value;
	}
}
