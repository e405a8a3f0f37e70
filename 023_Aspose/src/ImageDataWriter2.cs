/*
 * Passes pixel tiles from a ColorSpace3 source to a CopyStepBase step, one rectangle at a time,
 * and reports byte sizes as element size times width for a row, times height for a tile.
 */
using System;

internal sealed class ImageDataWriter2 : IBytesSized, DecodeHandler, BufferProvider
{
	private readonly CopyStepBase step;
	private readonly ColorSpace3 source;

	public ImageDataWriter2(ColorSpace3 source, CopyStepBase step)
	{
		this.source = source;
		this.step = step;
	}

	public BufferFactory3 Layout
	{
		get => source.GetLayout();
		set => throw new NotSupportedException();
	}

	public void WriteTile(IntRect rect)
	{
		int[] pixels = source.LoadPixels(rect);
		step.Execute(rect, pixels, rect.GetLocation(), new PackedPoint(rect.Right, rect.Bottom));
		// When the flag is on and the pixel array sits in generation 2, where large arrays are
		// placed, that generation is collected after the step runs.
		if (ArrayCopier.ForceGarbageCollectionForBigArrays)
		{
			int generation = GC.GetGeneration(pixels);
			if (generation == 2)
			{
				GC.Collect(generation);
			}
		}
	}

	public ulong TileByteCount(IntRect rect)
	{
		return RowByteCount(rect) * (ulong)rect.GetHeight();
	}

	public ulong RowByteCount(IntRect rect)
	{
		return ElementByteSize() * (ulong)rect.GetWidth();
	}

	public ulong ElementByteSize()
	{
		return SizeCalculator.SizeOfArray<int>(1);
	}
}
