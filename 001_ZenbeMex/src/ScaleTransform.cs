/// <summary>
/// A scalar adjustment that reports ScaleKind.VerticalScale. Resolve wraps the color in an
/// AngleCalculator, passes its atsp() value times the stored amount to atsn, and builds a new
/// ColorValue from the input's azgy() and the calculator's atsl(). SetProperty writes the amount as
/// a numeric element, and CreateEmpty returns a fresh instance.
/// </summary>
internal sealed class ScaleTransform : ScalarBase
{

	internal ScaleTransform()
	{
	}

	internal ScaleTransform(double amount)
	{
		this.SetAmount(amount);
	}

	public override ColorValue Resolve(ColorValue value)
	{
		AngleCalculator calculator = new AngleCalculator(value);
		calculator.atsn(calculator.atsp() * this.GetAmount());
		return new ColorValue(value.azgy(), calculator.atsl());
	}

	public override ScaleKind GetPath()
	{
		return ScaleKind.VerticalScale;
	}

	protected override ScalarBase CreateEmpty()
	{
		return new ScaleTransform();
	}

	public override void SetProperty(string name, AttributeWriter2 attributeWriter)
	{
		ScalarBase.WriteNumericElement(StringTable.cgza(1247260176), name, this.GetAmount(), attributeWriter);
	}
}
