/*
 * A named container segment that holds a unit value and a width. It serialises them in big-endian
 * after the type constant that GetPayloadSize also returns.
 */
using ZenviNor;

[StringValue]
internal sealed class ParameterRecord : ContainerSegment
{
	private MeasureUnit curve;

	private double width;

	public override int GetPayloadSize()
	{
		return 1433302086;
	}

	internal ParameterRecord(CadName name, double widthValue, MeasureUnit curveValue)
		: base(name)
	{
		SetWidth(widthValue);
		SetCurve(curveValue);
	}

	public MeasureUnit GetCurve()
	{
		return curve;
	}

	public void SetCurve(MeasureUnit value)
	{
		curve = value;
	}

	public double GetWidth()
	{
		return width;
	}

	public void SetWidth(double value)
	{
		width = value;
	}

	/// <summary>
	/// Adds 4 bytes for an Int32 and 8 for a double to the base size, matching the two fields
	/// written after the constant.
	/// </summary>
	public override int GetRecordCount()
	{
		return GetSize() + 4 + 8;
	}

	protected override void __n73cb3aacec2c20472b9b6f77(StreamContainer stream)
	{
		// The same constant as GetPayloadSize is written first, so changing one without the other
		// breaks the layout.
		stream.Write(BigEndianConverter.Int32ToBigEndianBytes(1433302086));
		stream.Write(BigEndianConverter.Int32ToBigEndianBytes((int)GetCurve()));
		stream.Write(BigEndianConverter.DoubleToBigEndianBytes(GetWidth()));
	}
}
