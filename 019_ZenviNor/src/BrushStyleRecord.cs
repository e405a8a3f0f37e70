/// <summary>
/// Holds a brush point, a packed pen colour and an image value on top of StyleBase2 state, with
/// value equality. Equals requires the exact same runtime type, and IsEqualTo then checks the base
/// state through IsSameAs, compares brush and pen with null-tolerant object.Equals, and compares
/// image with ==. GetHashCode folds the same fields through a multiply-by-397 and xor chain,
/// counting null references as 0, so equal records hash alike.
/// </summary>
internal sealed class BrushStyleRecord : StyleBase2
{
	private IntegerPoint brush;

	private PackedColor5 pen;

	private ImageData2 image;

	internal IntegerPoint GetBrush()
	{
		return brush;
	}

	internal void SetBrush(IntegerPoint value)
	{
		brush = value;
	}

	internal PackedColor5 GetPen()
	{
		return pen;
	}

	internal void SetPen(PackedColor5 value)
	{
		pen = value;
	}

	internal ImageData2 GetImage()
	{
		return image;
	}

	internal void SetImage(ImageData2 value)
	{
		image = value;
	}

	protected bool IsEqualTo(BrushStyleRecord other)
	{
		if (IsSameAs(other) && object.Equals(brush, other.brush) && object.Equals(pen, other.pen))
		{
			return image == other.image;
		}
		return false;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (this == obj)
		{
			return true;
		}
		if (obj.GetType() != GetType())
		{
			return false;
		}
		return IsEqualTo((BrushStyleRecord)obj);
	}

	public override int GetHashCode()
	{
		return ((base.GetHashCode() * 397 ^ ((brush != null) ? brush.GetHashCode() : 0)) * 397 ^ ((pen != null) ? pen.GetHashCode() : 0)) * 397 ^ (int)image;
	}
}
