/// <summary>
/// Comparison state with read-write X, Y, scale and rotation values.
/// </summary>
internal interface ITransformValues : ComparisonStateBase
{
	void SetX(double x);

	double X();

	void SetY(double y);

	double Y();

	double Scale();

	void SetScale(double scale);

	double Rotation();

	void SetRotation(double rotation);
}
