/// <summary>
/// Four axis placements: near the axis on either side, or outside its end or start.
/// </summary>
internal enum AxisPosition
{
	NearAxis,
	NearAxisOtherSide,
	OutsideEnd,
	OutsideStart
}
