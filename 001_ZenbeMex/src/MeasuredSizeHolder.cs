/*
 * Keeps the size that the record reader yields during OnMeasure; GetMeasuredSize returns an empty
 * SizeF until measuring has run.
 */
using System.Drawing;

internal sealed class MeasuredSizeHolder : RecordBase3
{
	private SizeF measuredSize;

	public MeasuredSizeHolder()
	{
	}

	protected override void OnMeasure()
	{
		SetMeasuredSize(GetReader().ReadSize());
	}

	public SizeF GetMeasuredSize()
	{
		return measuredSize;
	}

	private void SetMeasuredSize(SizeF value)
	{
		measuredSize = value;
	}
}
