/// <summary>
/// Where a line sits against its boundary, inside, centred or outside, stored as a short.
/// </summary>
[StringValue]
internal enum LineAlignment : short {

	Inside,

	Center,

	Outside
}
