/// <summary>
/// Plain mutable holder for five integers and a byte array, each behind a getter and setter with no
/// checks or links between them. Values start at zero and null, and the array is kept by reference,
/// so the caller and this holder share it.
/// </summary>
internal sealed class ImageScanState
{
	private int lowerBound;

	private int upperBound;

	private int step;

	private int count;

	private int mark;

	private byte[] buffer;

	public ImageScanState()
	{
	}

	public int GetLowerBound()
	{
		return this.lowerBound;
	}

	public void SetLowerBound(int lowerBound)
	{
		this.lowerBound = lowerBound;
	}

	public int GetUpperBound()
	{
		return this.upperBound;
	}

	public void SetUpperBound(int upperBound)
	{
		this.upperBound = upperBound;
	}

	public int GetStep()
	{
		return this.step;
	}

	public void SetStep(int step)
	{
		this.step = step;
	}

	public int GetCount()
	{
		return this.count;
	}

	public void SetCount(int count)
	{
		this.count = count;
	}

	public int GetMark()
	{
		return this.mark;
	}

	public void SetMark(int mark)
	{
		this.mark = mark;
	}

	public byte[] GetBuffer()
	{
		return this.buffer;
	}

	public void SetBuffer(byte[] buffer)
	{
		this.buffer = buffer;
	}
}
