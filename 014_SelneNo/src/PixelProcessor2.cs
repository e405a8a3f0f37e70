/// <summary>
/// Shares channel sizes and lazily built per-channel state with pixel processing subclasses. Each
/// Get...Buffers method allocates a CurveSolver array on its first call and returns that same array
/// afterwards. The first array is sized opposite to the other two: with usePrimarySize true it gets
/// secondarySize slots, and the second and third arrays get primarySize. Sizes and the flag are
/// read only at allocation, so subclasses must set them before the first Get call. GetLookupTable
/// and GetColorMatrix likewise use their arguments only on their first call. The Raw accessors
/// return the fields without allocating, so each stays null until the matching Get runs.
/// </summary>
internal abstract class PixelProcessor2 : ObjectRecord
{
	protected byte primarySize;
	protected byte secondarySize;
	protected CurveSolver[] firstBuffers;
	protected CurveSolver[] secondBuffers;
	protected CurveSolver[] thirdBuffers;
	private PixelBlockDecoder lookupTable;
	private Matrix3 colorMatrix;
	protected bool usePrimarySize = true;
	private ColorSpaceSignature firstDataType = ColorSpaceSignature.UnknownData;
	private ColorSpaceSignature secondDataType = ColorSpaceSignature.UnknownData;

	protected PixelProcessor2()
	{
	}

	public CurveSolver[] GetFirstBuffers()
	{
		if (firstBuffers == null)
			firstBuffers = new CurveSolver[!usePrimarySize ? primarySize : secondarySize];
		return firstBuffers;
	}

	public PixelBlockDecoder GetLookupTable(byte inputChannels, byte outputChannels)
	{
		if (lookupTable == null)
			lookupTable = PixelBlockDecoder.Create(primarySize, secondarySize, inputChannels, outputChannels);
		return lookupTable;
	}

	public CurveSolver[] GetSecondBuffers()
	{
		if (secondBuffers == null)
			secondBuffers = new CurveSolver[usePrimarySize ? primarySize : secondarySize];
		return secondBuffers;
	}

	public Matrix3 GetColorMatrix(float[] values)
	{
		if (colorMatrix == null)
			colorMatrix = new Matrix3(values);
		return colorMatrix;
	}

	public CurveSolver[] GetThirdBuffers()
	{
		if (thirdBuffers == null)
			thirdBuffers = new CurveSolver[usePrimarySize ? primarySize : secondarySize];
		return thirdBuffers;
	}

	public virtual void SetDataTypes(ColorSpaceSignature first, ColorSpaceSignature second)
	{
		firstDataType = first;
		secondDataType = second;
	}

	public bool GetUsePrimarySize()
	{
		return this.usePrimarySize;
	}

	public byte GetPrimarySize()
	{
		return this.primarySize;
	}

	public byte GetSecondarySize()
	{
		return this.secondarySize;
	}

	public CurveSolver[] RawFirstBuffers()
	{
		return this.firstBuffers;
	}

	public CurveSolver[] RawSecondBuffers()
	{
		return this.secondBuffers;
	}

	public CurveSolver[] RawThirdBuffers()
	{
		return this.thirdBuffers;
	}

	public PixelBlockDecoder RawLookupTable()
	{
		return this.lookupTable;
	}

	public Matrix3 RawColorMatrix()
	{
		return this.colorMatrix;
	}
	public virtual bool IsPartial()
	{
		return false;
	}
}
