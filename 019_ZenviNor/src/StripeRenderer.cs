/// <summary>
/// Describes a fixed 195×47 image without alpha whose four byte planes are returned as the stored
/// arrays themselves, so callers share and can change them.
/// </summary>
internal sealed class StripeRenderer : ImageBase2
{
	private readonly byte[,] pixelsA;

	private readonly byte[,] pixelsB;

	private readonly byte[,] pixelsC;

	private readonly byte[,] pixelsD;

	public override bool HasAlpha()
	{
		return false;
	}

	public override int GetWidth()
	{
		return 195;
	}

	public override int GetHeight()
	{
		return 47;
	}

	public override byte[,] GetPixelsA()
	{
		return pixelsA;
	}

	public override byte[,] GetPixelsB()
	{
		return pixelsB;
	}

	public override byte[,] GetPixelsC()
	{
		return pixelsC;
	}

	public override byte[,] GetPixelsD()
	{
		return pixelsD;
	}
}
