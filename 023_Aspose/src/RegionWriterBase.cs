/*
 * Takes pieces of one output region through Copy, gives them to subclasses through Emit as lazily
 * built PixelSource sequences, calls Flush on the last pass, and writes the pixels to the output.
 * If a subclass allows skipping and a piece is smaller than the region, the piece is copied into a
 * pooled int buffer that spans the whole region. Once a piece touching the region's right and
 * bottom edges arrives, the whole buffer is emitted, flushed, written chunk by chunk and released.
 * In that accumulating path, the piece at the bottom-right corner is treated as the last one.
 */
using System.Collections.Generic;

internal abstract class RegionWriterBase : DisposableBase, CopyStepBase
{
	private readonly ColorSpace3 output;
	private readonly IntRect outputRegion;
	private Buffer2<int> accumulator;

	protected abstract void Emit(ElementFactory<IEnumerable<PixelSource>> d);

	/// <summary>Initializes a new instance of the <see cref="RegionWriterBase"/> class.</summary>
	/// <param name="d">The output.</param>
	/// <param name="v">The output region.</param>
	protected RegionWriterBase(ColorSpace3 d, IntRect v) {
		output = d;
		outputRegion = v;
	}

	/// <summary>Gets the output.</summary>
	/// <returns>The output.</returns>
	protected ColorSpace3 IsDisposed() {
		return output;
	}

	/// <summary>Gets the output region.</summary>
	/// <returns>The output region.</returns>
	protected IntRect GetRegion() {
		return outputRegion;
	}

	protected virtual bool CanSkipCopy() {
		return false;
	}

	protected virtual bool SkipWrite() {
		return false;
	}

	public void Copy(IntRect d, int[] v, PackedPoint c, PackedPoint t) {
		var srcBuf = v;
		var region = d;
		var fullTile = this.outputRegion;

		// True when the piece ends on the region's right and bottom edges. For example, a 100x100
		// region and a full-width piece covering rows 90 to 99 give true.
		var reachesEnd = region.Right() == fullTile.Right() && region.Bottom() == fullTile.Bottom();

		// A piece covering the whole region, or any piece when the subclass does not allow
		// skipping, is emitted and written at once without buffering.
		if (region == fullTile || !CanSkipCopy()) {
			// The lambda captures the piece's buffer and rectangle, so the one-item list is built
			// only when the factory is invoked.
			var rows = new ElementFactory<IEnumerable<PixelSource>>(() => {
					var groups = new List<PixelSource>();

					var group = default(PixelSource);
					group.d(srcBuf);
					group.d(region);
					groups.Add(group);

					return groups;
				}
			);

			Emit(rows);

			if (reachesEnd)
				Flush();

			// The write comes after Emit and Flush, so subclasses see the pixels before they reach
			// the output.
			if (!SkipWrite())
				output.wFiFd(region, srcBuf);
		} else {
			this.Accumulate(region, srcBuf);

			if (reachesEnd) {
				Emit(new ElementFactory<IEnumerable<PixelSource>>(EnumerateAccumulated));

				Flush();

				if (!SkipWrite()) {
					foreach (var tile in this.accumulator.Y(true)) {
						output.wFiFd(tile.v, tile.d);
					}
				}

				// Setting the field to null makes the next Accumulate call allocate a fresh buffer
				// for a new pass.
				this.accumulator.Dispose();
				this.accumulator = null;
			}
		}
	}

	protected virtual void Flush() {
		// this is the last data pass, finalize output
	}

	/// <summary>Releases the resources.</summary>
	protected override void ReleaseManaged() {
		// The field is null if nothing was ever accumulated or if a pass has already finished and
		// released it.
		if (accumulator != null)
			accumulator.Dispose();

		base.ReleaseManaged();
	}

	private static PixelSource ToPixelSource(ChunkView<int> d) {
		PixelSource result = default(PixelSource);
		result.d(d.d);
		result.d(d.v);
		return result;
	}

	private void Accumulate(IntRect d, int[] v) {
		// a little obscure tile offset math follows
		// & mapping horz, vert coords of src row to 
		// beginning offset in a 0-based acc buffer

		if (this.accumulator == null)
				this.accumulator = output.iry().O<int>(outputRegion, true);

		// A full-width piece is contiguous in the buffer, so one copy is enough. For a width of
		// 100 and a piece starting 20 rows below the region's top with height 10, the copy starts
		// at offset 2000 and moves 1000 ints.
		if (d.Left() == outputRegion.Left() && d.GetWidth() == outputRegion.GetWidth())
			ArrayCopier.B<int>(v, 0L, accumulator, (long)(d.Top() - outputRegion.Top()) * (long)d.GetWidth(), (long)d.GetWidth() * (long)d.GetHeight());
		else {
			// Each row goes to (row - region top) * region width + (piece left - region left).
			for (var r = 0; r < d.GetHeight(); ++r)
				ArrayCopier.B<int>(v, (long)r * (long)d.GetWidth(), accumulator, (long)(d.Top() + r - outputRegion.Top()) * (long)outputRegion.GetWidth() + d.Left() - outputRegion.Left(), d.GetWidth());
		}
	}

	/// <summary>
	/// Wraps every chunk of the full buffer as a PixelSource for the final Emit.
	/// </summary>
	private IEnumerable<PixelSource> EnumerateAccumulated() {
		return Enumerable.d<ChunkView<int>>(this.accumulator.T(0L, this.accumulator.Count, false, false)).B<PixelSource>(new Converter2<ChunkView<int>, PixelSource>(ToPixelSource));
	}
}
