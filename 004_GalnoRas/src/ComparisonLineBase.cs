/// <summary>
/// Line style with a settable color string, weight, compound type, pattern number and rounding, and
/// a redeclared Equals(object).
/// </summary>
internal interface ComparisonLineBase : ComparisonStyle2
{
	string LineColor { get; set; }

	double LineWeight { get; set; }

	ShapeCompoundType CompoundType { get; set; }

	int LinePattern { get; set; }

	double Rounding { get; set; }

	bool Equals(object obj);
}
