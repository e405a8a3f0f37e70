/*
 * Pixel buffer writer for 32-bit int samples backed by a MappedIntArray. CreateBuffer allocates
 * that storage, and row assignment and the writers all copy through BufferCopier over the same
 * storage.
 */
using System;

[Category(CategoryKind.Serializable)]
internal sealed class Int32Codec : BufferWriterBase<int>
{
	[ConstructorMarker]
	private Int32Codec()
	{
	}

	internal Int32Codec(int width, int height, ColorPalette3 palette, MemoryBudget budget)
		: base(width, height, palette, budget, 32)
	{
	}

	internal Int32Codec(int width, int height, MemoryBudget budget, int[] bits)
		: base(width, height, budget, 32, bits)
	{
	}

	public override void AssignRows(ImageRegion packet, int[] pixelRow)
	{
		new BufferCopier(false, (MappedIntArray)GetBuffer()).CopyFromArray(packet, pixelRow);
	}

	public override ICursor CreateView(ImageSource2 newParams)
	{
		// When NoOpPredicates.Reject returns true, this instance is reused with its Value
		// replaced; otherwise a separate ArrayWriter views the same buffer.
		if (NoOpPredicates.Reject((BindingSource)newParams))
		{
			((ElementBase)this).Value = newParams;
			return this;
		}
		return new ArrayWriter((MappedIntArray)GetBuffer(), newParams);
	}

	protected override ISetResult<int> CreateWriter(bool hasMask, IStorage<int> storage)
	{
		return new BufferCopier(hasMask, (MappedIntArray)storage);
	}

	protected override IStorage<int> CreateBuffer(int width, int height, MemoryBudget budget, ColorPalette3 palette)
	{
		MappedIntArray obj = new MappedIntArray(width, height, budget)
		{
			c = palette
		};
		obj.Allocate();
		return obj;
	}
}
