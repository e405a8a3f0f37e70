/// <summary>
/// Holds an array with an offset, a length and an ImageRegion source; the two-argument constructor
/// covers the whole array, from offset zero to items.Length.
/// </summary>
internal sealed class ArraySlice<T>
	{
		public readonly T[] Items;

		public readonly ImageRegion Source;

		public readonly long Offset;

		public readonly long Length;

		public ArraySlice(T[] items, ImageRegion source)
			: this(items, 0L, (long)items.Length, source)
		{
		}

		public ArraySlice(T[] items, long offset, long length, ImageRegion source)
		{
			this.Items = items;
			this.Offset = offset;
			this.Length = length;
			this.Source = source;
		}
	}
