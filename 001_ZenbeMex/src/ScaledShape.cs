/// <summary>
/// Scales a color through AngleCalculator: Resolve multiplies atsn() by GetAmount() and builds a
/// new ColorValue from color.azgy() and that product. GetPath reports kind 13, and SetProperty
/// writes the amount.
/// </summary>
internal sealed class ScaledShape : ScalarBase
{
	public ScaledShape()
	{
	}

	public override ColorValue Resolve(ColorValue color)
	{
		AngleCalculator calculator = new AngleCalculator(color);
		calculator.atsl(calculator.atsn() * GetAmount());
		return new ColorValue(color.azgy(), calculator.atsl());
	}

	public override ScaleKind GetPath()
	{
		return (ScaleKind)13;
	}

	protected override ScalarBase CreateEmpty()
	{
		return new ScaledShape();
	}

	public override void SetProperty(string name, AttributeWriter2 attributeWriter)
	{
		ScalarBase.WriteNumericElement(StringTable.cgza(1247260249), name, GetAmount(), attributeWriter);
	}
}
