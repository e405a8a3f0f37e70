/*
 * Multiplies a value by the inherited amount only when the direction is 1, returns it unchanged
 * for any other direction, and writes that amount as a numeric element under a string-table name.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Drawing.Ole;

internal sealed class HorizontalScale : ScaleBase
{
	public override ScaleKind GetUnitCode()
	{
		return ScaleKind.Horizontal;
	}

	protected override ScalarBase CreateClone()
	{
		return new HorizontalScale();
	}

	protected override double ScaleValue(double value, int direction)
	{
		if (direction != 1)
		{
			return value;
		}

		return value * GetAmount();
	}
	
	public override void WriteUnitText(string name, AttributeWriter2 attributeWriter)
	{
		WriteNumericElement(StringTable.cgza(1247260311), name, GetAmount(), attributeWriter);
	}
}
