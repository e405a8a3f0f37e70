/// <summary>
/// Read-only fields for a byte array, an offset and length into it, and a short tag; the array is
/// shared, not copied.
/// </summary>
internal sealed class RawBlock
{
		public readonly byte[] Data;
		public readonly int Offset;
		public readonly int Length;
		public readonly short Tag;

		public RawBlock(byte[] data, int offset, int length, short tag)
		{
			Data = data;
			Offset = offset;
			Length = length;
			Tag = tag;
		}
}
