/*
 * Writes per-block byte buffers through a sink built from the layout. For each index i, data[i],
 * lengths[i] and the layout's i-th entry are combined into one spec, and the layout's mode picks
 * which sink method gets the whole spec array.
 */
using System;
using System.Collections.Generic;

internal sealed class ChunkedBlockWriter : BlockWriterBase
{
	private readonly IList<byte>[] data;

	private readonly int[] lengths;

	private readonly BlockLayout layout;

	public ChunkedBlockWriter(IList<byte>[] data, int[] lengths, BlockLayout layout)
	{
		this.data = data;
		this.lengths = lengths;
		this.layout = layout;
	}

	public override void Write(DataWriter writer)
	{
		BlockSink sink = BlockWriterBase.d(writer, layout, layout.krz());
		BlockSpec[] specs = new BlockSpec[layout.B()];
		// The block count comes from the layout, so data and lengths need at least that many
		// entries.
		for (int i = 0; i < layout.B(); i++)
		{
			specs[i] = BlockWriterBase.d(i, data[i], lengths[i], layout, layout.ksd()[i]);
		}
		switch (layout.kry())
		{
		case LayoutMode.GrayscaleAlpha:
			sink.d(specs);
			break;
		case LayoutMode.ColorAlpha:
			sink.v(specs);
			break;
		default:
			// Only the two alpha modes are handled; any other LayoutMode throws before anything is
			// passed to the sink.
			throw new ArgumentOutOfRangeException();
		}
	}
}
