/*
 * A record that holds one double scale, which is serialised big-endian after a fixed 32-bit tag.
 */
using ZenviNor;

[StringValue]
internal sealed class ScaleRecord : ContainerSegment
{
	private double scale;

	internal ScaleRecord(CadName newHeader, double newHeight)
		: base(newHeader)
	{
		SetScale(newHeight);
	}

	public double GetScale()
	{
		return scale;
	}

	public void SetScale(double value)
	{
		scale = value;
	}

	public override int GetPayloadSize()
	{
		return 1685026146;
	}

	/// <summary>
	/// Adds 8 to the base GetSize result.
	/// </summary>
	public override int GetRecordCount()
	{
		return GetSize() + 8;
	}

	protected override void __n73cb3aacec2c20472b9b6f77(StreamContainer container)
	{
		// Writes the same constant that GetPayloadSize returns, then the scale as eight big-endian
		// bytes.
		container.Write(BigEndianConverter.Int32ToBigEndianBytes(1685026146));
		container.Write(BigEndianConverter.DoubleToBigEndianBytes(GetScale()));
	}
}
