/// <summary>
/// Stores a custom line cap's data type and data, compares records by both, and turns itself into a
/// drawable cap object. CreateLineCap takes the adjustable-arrow path when the type says so;
/// otherwise it treats the data as a DrawState and copies its anchors, width, fill and height
/// settings into the result.
/// </summary>
internal sealed class LineCapRecord : HandleHolder3
{
	private CustomLineCapDataType dataType;

	private UnsupportedFeatureHandler data;

	internal CustomLineCapDataType GetDataType()
	{
		return dataType;
	}

	internal void SetDataType(CustomLineCapDataType value)
	{
		dataType = value;
	}

	internal UnsupportedFeatureHandler GetData()
	{
		return data;
	}

	internal void SetData(UnsupportedFeatureHandler value)
	{
		data = value;
	}

	public override string ToString()
	{
		return string.Format(ResourceStrings2.GetString(-923731018), base.ToString(), dataType, data);
	}

	protected bool IsEqualTo(LineCapRecord other)
	{
		if (dataType == other.dataType)
		{
			return object.Equals(data, other.data);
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
		return IsEqualTo((LineCapRecord)obj);
	}

	public override int GetHashCode()
	{
		// The 397 multiplier spreads the type before it is XORed with the data hash; null data
		// hashes as 0, which matches Equals treating two null data values as equal.
		int num = (int)dataType * 397;
		int hashCode = ((data != null) ? data.GetHashCode() : 0);
		return num ^ hashCode;
	}

	internal override int GetKind()
	{
		return 8 + data.GetKind();
	}

	internal GraphicsContext CreateLineCap()
	{
		if (GetDataType() == CustomLineCapDataType.CustomLineCapDataTypeAdjustableArrow)
		{
			// The double cast throws InvalidCastException when the data is not a RenderState.
			RenderState renderState = (RenderState)(object)GetData();
			AngleSet arrowCap = new AngleSet(renderState.GetThreshold(), renderState.GetOffset(), renderState.IsEnabled());
			arrowCap.SetThird(renderState.GetScale());
			arrowCap.SetAnchors((LineCap3)renderState.GetSource(), (LineCap3)renderState.GetTarget());
			arrowCap.SetFill((LineJoinStyle)renderState.GetMode());
			arrowCap.SetHeight(renderState.GetBlend());
			return arrowCap;
		}
		DrawState drawState = (DrawState)(object)GetData();
		PathBuilder5 fillPath = null;
		PathBuilder5 linePath = null;
		// Bit 1 of the brush value asks for a fill path and bit 2 for a line path. For example, 3
		// builds both, 2 builds only the line path, and an unset bit leaves that path null.
		if (((int)drawState.GetBrush() & 1) != 0)
		{
			fillPath = drawState.GetEffect().bsii().eafw().cfwj();
		}
		if (((int)drawState.GetBrush() & 2) != 0)
		{
			linePath = drawState.GetEffect().bsik().ctbc().cfwj();
		}
		GraphicsContext customCap = new GraphicsContext(fillPath, linePath);
		customCap.SetAnchor((LineCap3)drawState.GetPen());
		customCap.SetWidth(drawState.GetWidth());
		customCap.SetAnchors((LineCap3)(int)drawState.GetFlags(), (LineCap3)(int)drawState.GetMode());
		customCap.SetFill((LineJoinStyle)drawState.GetTransform());
		customCap.SetHeight(drawState.GetOffset());
		return customCap;
	}
}
