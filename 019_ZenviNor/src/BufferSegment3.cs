/*
 * Groups, in read-only fields, an item array with long start and end positions and a Rectangle,
 * all set once in the constructor.
 */
using ZenviNor;

internal sealed class BufferSegment3<T>
{
	public readonly T[] Items;

	public readonly Rectangle Bounds;

	public readonly long Start;

	public readonly long End;

	public BufferSegment3(T[] items, long start, long end, Rectangle bounds)
	{
		Items = items;
		Start = start;
		End = end;
		Bounds = bounds;
	}
}
