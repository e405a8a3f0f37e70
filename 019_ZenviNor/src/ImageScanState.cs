/*
 * Holds per-scan state for an image shape: scan index, header, restart interval, points,
 * coefficients, MCU count and color mode. ReadByte and WriteByte only forward to the base class
 * byte accessors. The progressive flag is not a field here; it is kept in the base class bit
 * storage.
 */
using ZenviNor;

internal sealed class ImageScanState : ShapeBase3
{
	private int scanIndex;
	private LayerFlags scanHeader;
	private int restartInterval;
	private PointF[] points;
	private short[] coefficients;
	private int mcuCount;
	private AffineMatrix7 colorMode;

	public byte ReadByte()
	{
		return GetByte();
	}

	public void WriteByte(byte value)
	{
		SetByte(value);
	}

	public int GetScanIndex()
	{
		return scanIndex;
	}

	public void SetScanIndex(int value)
	{
		scanIndex = value;
	}

	public LayerFlags GetScanHeader()
	{
		return scanHeader;
	}

	public void SetScanHeader(LayerFlags value)
	{
		scanHeader = value;
	}

	public int GetRestartInterval()
	{
		return restartInterval;
	}

	public void SetRestartInterval(int value)
	{
		restartInterval = value;
	}

	public PointF[] GetPoints()
	{
		return points;
	}

	public void SetPoints(PointF[] value)
	{
		points = value;
	}

	public short[] GetCoefficients()
	{
		return coefficients;
	}

	public void SetCoefficients(short[] value)
	{
		coefficients = value;
	}

	/// <summary>
	/// Bit 15 of the base bit storage holds this flag, so other users of that storage must not
	/// reuse bit 15.
	/// </summary>
	public bool IsProgressive()
	{
		return GetBit(15);
	}

	public void SetProgressive(bool value)
	{
		SetBit(15, value);
	}

	public int GetMcuCount()
	{
		return mcuCount;
	}

	public void SetMcuCount(int value)
	{
		mcuCount = value;
	}

	public AffineMatrix7 GetColorMode()
	{
		return colorMode;
	}

	public void SetColorMode(AffineMatrix7 value)
	{
		colorMode = value;
	}
}
