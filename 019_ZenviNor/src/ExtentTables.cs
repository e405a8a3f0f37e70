/// <summary>
/// Plain data holders: a table holds its offset, length, entry count and an entries array, and each
/// entry holds start, size, position and flags.
/// </summary>
internal sealed class ExtentTables
{
	public struct ExtentTable
	{
		public uint StartOffset;

		public uint Length;

		public uint EntryCount;

		public ExtentEntry[] Entries;
	}

	public struct ExtentEntry
	{
		public uint Start;

		public uint Size;

		public uint Position;

		public uint Flags;
	}
}
