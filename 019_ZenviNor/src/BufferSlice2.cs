/// <summary>
/// Marks a span of an int array by offset and length, and does no bounds checking of its own.
/// </summary>
internal struct BufferSlice2
{
	internal int[] Buffer;
	
	internal int Offset;
	
	internal int Length;
}
