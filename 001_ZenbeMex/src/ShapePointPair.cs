/*
 * A record that, when InitializePoints runs, copies eprf().bzvr() into position and eprf().bzvl()
 * into offset; the SetValue overload is picked by argument type.
 */
using System.Drawing;

internal sealed class ShapePointPair : RecordBase3
{
	private PointF position;

	private ColorValue2 offset;

	public ShapePointPair()
	{
	}

	protected override void InitializePoints()
	{
		SetValue(eprf().bzvr());
		SetValue(eprf().bzvl());
	}

	public PointF GetPosition()
	{
		return position;
	}

	private void SetValue(PointF value)
	{
		position = value;
	}

	public ColorValue2 GetOffset()
	{
		return offset;
	}

	private void SetValue(ColorValue2 value)
	{
		offset = value;
	}
}
