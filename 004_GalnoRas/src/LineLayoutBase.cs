/// <summary>
/// One laid-out line that can be aligned, shifted, offset and clipped, reports its length and
/// bounds, and converts to a drawing block.
/// </summary>
internal interface LineLayoutBase
{
	void Align(Alignment2 origin, double fontSize, double width);

	[MarkerAttribute2(true)]
	DrawingElement2 ToBlock();

	double GetShift();

	void Offset(double value);

	double Length();

	void SetShift(double value);

	IRectangle2 Bounds();

	bool IsClipped();

	void IsClipped(bool value);
}
