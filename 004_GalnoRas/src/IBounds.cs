/// <summary>
/// Mutable box description with four edges plus height, a unit string, a scale, an alignment and an
/// offset, each with a getter and a setter. Copy returns an IBounds, and Equals is redeclared on
/// the interface.
/// </summary>
internal interface IBounds
{
	double Left();

	void SetLeft(double left);

	double Top();

	void SetTop(double top);

	double Right();

	void SetRight(double right);

	double Bottom();

	void SetBottom(double bottom);

	double Height();

	void SetHeight(double height);

	string Unit();

	void SetUnit(string unit);

	double Scale();

	void SetScale(double scale);

	AlignmentKind Alignment();

	void SetAlignment(AlignmentKind alignment);

	OffsetValue Offset();

	void SetOffset(OffsetValue offset);

	IBounds Copy();

	new bool Equals(object obj);
}
