/// <summary>
/// Six arrow-head styles numbered 0 to 5, with None as 0.
/// </summary>
internal enum ArrowHeadStyle
{
	None,
	Arrow,
	ArrowStealth,
	ArrowDiamond,
	ArrowOval,
	ArrowOpen
}
