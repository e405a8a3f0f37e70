/*
 * Holds style properties for a shape record. The enabled switch lives in base flag 14 and the byte
 * value in the base flag byte, while the item index, two bounds rectangles and the fill style are
 * plain fields. The constructor sets a fixed layer info value.
 */
using ZenviNor;
internal sealed class ObjectStyleProperties : ShapeBase3
{
	private int itemIndex;

	private RectangleF primaryBounds;

	private RectangleF secondaryBounds;

	private RecordKind4 fillStyle;

	public ObjectStyleProperties(CadEntityFlags stream)
		: base(stream)
	{
		SetLayerInfo((CadLayerInfo)16410);
	}

	public bool IsEnabled()
	{
		return HasFlag(14);
	}

	public void SetEnabled(bool value)
	{
		SetFlag(14, value);
	}

	public byte GetByteValue()
	{
		return GetFlagByte();
	}

	public void SetByteValue(byte value)
	{
		SetFlagByte(value);
	}

	public int GetItemIndex()
	{
		ObjectStyleProperties obj = this;
		return obj.itemIndex;
	}

	public void SetItemIndex(int value)
	{
		itemIndex = value;
	}

	public RectangleF GetPrimaryBounds()
	{
		ObjectStyleProperties obj = this;
		return obj.primaryBounds;
	}

	public void SetPrimaryBounds(RectangleF value)
	{
		primaryBounds = value;
	}

	public RectangleF GetSecondaryBounds()
	{
		ObjectStyleProperties obj = this;
		return obj.secondaryBounds;
	}

	public void SetSecondaryBounds(RectangleF value)
	{
		secondaryBounds = value;
	}

	public RecordKind4 GetFillStyle()
	{
		ObjectStyleProperties obj = this;
		return obj.fillStyle;
	}

	public void SetFillStyle(RecordKind4 value)
	{
		fillStyle = value;
	}
}
