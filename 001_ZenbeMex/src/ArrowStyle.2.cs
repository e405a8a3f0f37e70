/// <summary>
/// Eight values, numbered zero to seven in declaration order, with None as zero.
/// </summary>
internal enum ArrowStyle
{
	None,
	CellRange,
	Constant,
	ErrorMargin,
	Percentage,
	StandardDeviation,
	StandardError,
	Variance
}
