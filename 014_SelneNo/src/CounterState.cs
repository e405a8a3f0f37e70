/// <summary>
/// Holds an offset, a length and a stride as mutable fields.
/// </summary>
internal sealed class CounterState
{
	internal int Offset;
	internal int Length;
	internal int Stride;
}
