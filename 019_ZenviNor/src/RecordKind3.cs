/// <summary>
/// Record kinds stored as ushort, with Unspecified 0, Standard 1 and Extended 8.
/// </summary>
internal enum RecordKind3 : ushort
{
	Unspecified = 0,

	Standard = 0x1,

	Extended = 0x8
}
