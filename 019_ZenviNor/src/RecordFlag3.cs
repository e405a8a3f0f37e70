/// <summary>
/// Two record flags stored as ushort: Primary is 1 and Secondary is 2.
/// </summary>
internal enum RecordFlag3 : ushort
{
	Primary = 1,
	Secondary
}
