/// <summary>
/// Bundles image and scan values as plain fields behind get and set pairs: width, height, component
/// count, precision, a scan start and end, an array of DecoderState6 components, a length, and two
/// MipPyramid tables stored under the dc and ac names. No setter validates its value; each stores
/// the reference it is given, so callers share the components array and the tables. Every field
/// stays zero or null until it is set.
/// </summary>
internal sealed class DecoderState3
{
	private int width;

	private int height;

	private int componentCount;

	private int precision;

	private uint scanStart;

	private uint scanEnd;

	private DecoderState6[] components;

	private uint length;

	private MipPyramid dcTable;

	private MipPyramid acTable;

	public int GetWidth()
	{
		return width;
	}

	public void SetWidth(int value)
	{
		width = value;
	}

	public int GetHeight()
	{
		return height;
	}

	public void SetHeight(int value)
	{
		height = value;
	}

	public int GetComponentCount()
	{
		return componentCount;
	}

	public void SetComponentCount(int value)
	{
		componentCount = value;
	}

	public int GetPrecision()
	{
		return precision;
	}

	public void SetPrecision(int value)
	{
		precision = value;
	}

	public uint GetScanStart()
	{
		return scanStart;
	}

	public void SetScanStart(uint value)
	{
		scanStart = value;
	}

	public uint GetScanEnd()
	{
		return scanEnd;
	}

	public void SetScanEnd(uint value)
	{
		scanEnd = value;
	}

	public DecoderState6[] GetComponents()
	{
		return components;
	}

	public void SetComponents(DecoderState6[] value)
	{
		components = value;
	}

	public uint GetLength()
	{
		return length;
	}

	public void SetLength(uint value)
	{
		length = value;
	}

	public MipPyramid GetDcTable()
	{
		return dcTable;
	}

	public void SetDcTable(MipPyramid value)
	{
		dcTable = value;
	}

	public MipPyramid GetAcTable()
	{
		return acTable;
	}

	public void SetAcTable(MipPyramid value)
	{
		acTable = value;
	}
}
