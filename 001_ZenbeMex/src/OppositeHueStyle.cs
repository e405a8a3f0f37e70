/// <summary>
/// Resolve adds 0.5 to the calculator's atsn() value and subtracts 1 when the sum exceeds 1, so 0.7
/// becomes 0.2. It then returns the adjusted color. Copy makes a fresh instance, and GetPath
/// reports ScaleKind.Opposite.
/// </summary>
internal sealed class OppositeHueStyle : StyleBase
{
	public OppositeHueStyle()
	{
	}

	public override ColorValue Resolve(ColorValue color)
	{
		AngleCalculator calculator = new AngleCalculator(color);
		double angle = calculator.atsn() + 0.5;
		if (angle > 1.0)
		{
			angle -= 1.0;
		}
		calculator.atsl(angle);
		return calculator.atsl();
	}

	public override IPathHolder Copy()
	{
		return new OppositeHueStyle();
	}

	public override void SetProperty(string value, AttributeWriter2 attributeWriter)
	{
		attributeWriter.GetSettings().brds($" SET CRYPTPROVIDERTYPE {value}");
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override ScaleKind GetPath()
	{
		return ScaleKind.Opposite;
	}
}
