/*
 * Holds a line-cap entry as a data type plus cap data, and turns it into a System.Drawing line
 * cap. Equality and hashing compare both fields. GetSize adds 8 bytes to the cap data's own size.
 * CreateCustomLineCap uses the data type to choose between an adjustable arrow and a path-based
 * custom cap, and casts the cap data to match.
 */
using System.Drawing.Drawing2D;
using System;

internal sealed class CustomLineCapEntry : CapEntryBase
{
	private CapDataType dataType;
	private CapData capData;
	public CustomLineCapEntry()
	{
	}
	internal CapDataType GetDataType()
	{
		return dataType;
	}
	internal void SetDataType(CapDataType value)
	{
		dataType = value;
	}
	internal CapData GetCapData()
	{
		return this.capData;
	}
	internal void SetCapData(CapData value)
	{
		this.capData = value;
	}
	public override string ToString()
	{
		return string.Format("CustomLineCap: {0}, dataType: {1}, data: {2}", base.ToString(), dataType, this.capData);
	}
	protected bool IsEqualTo(CustomLineCapEntry other)
	{
		// Cap data is compared through object.Equals, so two entries with null cap data and the
		// same type count as equal.
		return dataType == other.dataType && object.Equals(this.capData, other.capData);
	}
	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if ((object)this == obj)
		{
			return true;
		}
		if (obj.GetType() != GetType())
		{
			return false;
		}
		return this.IsEqualTo((CustomLineCapEntry)obj);
	}
	public override int GetHashCode()
	{
		// Null cap data contributes 0, so type value 1 with null data hashes to 397.
		return (int)dataType * 397 ^ (this.capData != null ? this.capData.GetHashCode() : 0);
	}
	internal override int GetSize()
	{
		// Cap data must be set before this is called.
		return 8 + this.capData.GetSize();
	}
	internal System.Drawing.Drawing2D.CustomLineCap CreateCustomLineCap()
	{
		AdjustableCapData arrowData;
		// Every type other than adjustable arrow is read as custom cap data, and the cast fails if
		// the data is of the other kind.
		if (this.GetDataType() == CapDataType.CustomLineCapDataTypeAdjustableArrow)
		{
			arrowData = (AdjustableCapData)GetCapData();
			System.Drawing.Drawing2D.AdjustableArrowCap arrowCap = new System.Drawing.Drawing2D.AdjustableArrowCap(arrowData.GetWidth(), arrowData.GetHeight(), arrowData.IsFilled())
			{
				MiddleInset = arrowData.GetMiddleInset()
			};
			arrowCap.SetStrokeCaps((System.Drawing.Drawing2D.LineCap)arrowData.GetStartCap(), (System.Drawing.Drawing2D.LineCap)arrowData.GetEndCap());
			arrowCap.StrokeJoin = (System.Drawing.Drawing2D.LineJoin)arrowData.GetStrokeJoin();
			arrowCap.WidthScale = arrowData.GetWidthScale();
			return arrowCap;
		}
		CustomCapData customData = (CustomCapData)GetCapData();
		System.Drawing.Drawing2D.GraphicsPath fillPath = null;
		System.Drawing.Drawing2D.GraphicsPath strokePath = null;
		// Flag bit 1 supplies a fill path and bit 2 a stroke path, and a cleared bit leaves that
		// path null; flags 3 build both.
		if (((int)customData.GetFlags() & 1) != 0)
		{
			fillPath = customData.GetOptionalData().GetFillData().GetFillPath().ToGraphicsPath();
		}
		if (((int)customData.GetFlags() & 2) != 0)
		{
			strokePath = customData.GetOptionalData().GetLineData().GetLinePath().ToGraphicsPath();
		}
		System.Drawing.Drawing2D.CustomLineCap customCap = new System.Drawing.Drawing2D.CustomLineCap(fillPath, strokePath)
		{
			BaseCap = (System.Drawing.Drawing2D.LineCap)customData.GetBaseCap(),
			BaseInset = customData.GetBaseInset()
		};
		customCap.SetStrokeCaps((System.Drawing.Drawing2D.LineCap)(int)customData.GetStrokeStartCap(), (System.Drawing.Drawing2D.LineCap)(int)customData.GetStrokeEndCap());
		customCap.StrokeJoin = (System.Drawing.Drawing2D.LineJoin)customData.GetStrokeJoin();
		customCap.WidthScale = customData.GetWidthScale();
		return customCap;
	}
}
