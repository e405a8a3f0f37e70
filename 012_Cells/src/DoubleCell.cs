using System;

/// <summary>
/// Cell holding a double; other numeric cell kinds are converted into it on copy.
/// </summary>
internal sealed class DoubleCell : CellBase
{
	public double GetValue()
	{
		return this.value;
	}

	public void SetValue(double value)
	{
		this.value = value;
	}

	public override object GetObjectValue()
	{
		return this.GetValue();
	}

	public override void SetObjectValue(object value)
	{
		this.SetValue(Convert.ToDouble(value));
	}

	public override CellBase Clone()
	{
		DoubleCell clone = new DoubleCell();
		clone.SetValue(this.value);
		clone.SetFormat(this.GetFormat());
		return clone;
	}

	/// <summary>
	/// Copies the format first, then converts the value by the source's kind code; any kind not
	/// listed throws ArgumentOutOfRangeException after the format has already been replaced.
	/// </summary>
	public override CellBase CopyFrom(CellBase source)
	{
		this.SetFormat(source.GetFormat());
		int kind = source.GetKind();
		switch (kind)
		{
			case 1:
				this.SetValue((double)((ObjectVariant)source).GetValue());
				break;
			case 3:
				this.SetValue((double)((Int32Variant)source).GetValue());
				break;
			case 7:
				this.SetValue(Convert.ToDouble(((ValueNode3)source).Payload()));
				break;
			case 8:
				this.SetValue(((DoubleCell)source).GetValue());
				break;
			case 12:
				this.SetValue((double)((ByteValue)source).GetByte());
				break;
			case 13:
				this.SetValue((double)((CharVariant)source).GetValue());
				break;
			case 14:
				this.SetValue((double)((Int64Variant)source).GetValue());
				break;
			case 16:
				this.SetValue((double)((SingleVariant)source).GetValue());
				break;
			case 17:
				this.SetValue((double)((SByteVariant)source).GetValue());
				break;
			case 22:
				this.SetValue((double)((UInt16Variant)source).GetValue());
				break;
			case 26:
				this.SetValue((double)((Int16Variant)source).GetValue());
				break;
			default:
				throw new ArgumentOutOfRangeException();
		}
		return this;
	}

	private double value;
}
