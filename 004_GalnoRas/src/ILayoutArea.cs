/// <summary>
/// Layout area with settable X, Y and height and a readable width; it accepts positioned items or
/// plain double amounts, and its bool CanAddItem checks a positioned item first.
/// </summary>
internal interface ILayoutArea
{
	void AddItem(LineLayoutBase position, IPointHandler value);

	bool CanAddItem(LineLayoutBase position, IPointHandler value);

	void AddItem(double value);

	void CanAddItem(double value);

	double Height();

	void SetHeight(double value);

	double Width();

	void SetY(double value);

	double X();

	void SetX(double value);

	double Y();
}
