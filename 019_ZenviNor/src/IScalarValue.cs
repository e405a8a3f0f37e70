/// <summary>
/// Scalar that returns its value or scales it by a factor.
/// </summary>
internal interface IScalarValue
{
	double GetValue();

	double Scale(double factor);
}
