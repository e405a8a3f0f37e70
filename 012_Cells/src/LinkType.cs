/// <summary>
/// Byte-backed link kinds with values 1, 2, 4, 8 and 9.
/// </summary>
internal enum LinkType : byte
{
	Sheet = 1,
	External,
	Consolidation = 4,
	Scenario = 8,
	Unknown = 9
}
