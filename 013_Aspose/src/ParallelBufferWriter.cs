using System;
using System.Collections.Generic;
using System.Threading.Tasks;


/// <summary>
/// Block writer that copies blocks of values into its target list, or into its stream when
/// there is no list, using parallel loops.
/// </summary>
sealed class ParallelBufferWriter : BlockWriterBase
{
	#region Construction

	/// <summary>
	/// Constructor.
	/// </summary>
	/// <param name="rows">Row count.</param>
	/// <param name="columns">Column count.</param>
	public ParallelBufferWriter(int rows, int columns)
		: base(new Bitmap3(rows, columns)) {
	}

	#endregion
	#region BlockWriterBase Members

	/// <summary>
	/// Not supported for int data.
	/// </summary>
	/// <param name="props">Block's geometric properties.</param>
	/// <param name="input">Input data buffer to copy from.</param>
	/// <param name="options">Unused in this implementation.</param>
	/// <param name="config">Unused in this implementation.</param>
	public override void FillInts(
		BlockRegion props, int[] input, ColorBuffer options, ColorBuffer config) {
		throw new NotSupportedException();
	}

	/// <summary>
	/// Transpose and copy a block from the input buffer to this store.
	/// </summary>
	/// <param name="props">Block's geometric properties.</param>
	/// <param name="input">Input data buffer to copy from.</param>
	/// <param name="options">Unused in this implementation.</param>
	/// <param name="config">Unused in this implementation.</param>
	/// <remarks>
	/// This method performs a parallel loop as it copies data to the underlying store, so
	/// calling it from a managed parallel loop may lead to undesired results. Keep this in
	/// mind.
	/// </remarks>
	public override void FillLongs(
		BlockRegion props, long[] input, ColorBuffer options, ColorBuffer config) {
		// The geometry is read once, before the parallel loop, so every iteration works with the
		// same values.
		int		rowStride = kut().GetWidth(),
				blockWidth = props.c(),
				blockHeight = props.t(),
				columnOffset = props.B(),
				rowOffset = props.n();
		// A non-null list takes the indexed path. Otherwise values go to the stream.
		IList<long>		out_ = d();

		if (out_ != null){
			Parallel.For(0, blockWidth, _blockY =>
			{
				int		rowY = (_blockY + rowOffset) * rowStride;

				for (int _blockX = 0; _blockX < blockHeight; ++_blockX) {
					// For example, with rowStride 100, rowOffset 3, columnOffset 2, _blockY 1 and
					// _blockX 2, the output index is 404. The input is read at 1 + 2 * blockWidth.
					out_[_blockX + columnOffset + rowY] =
						input[_blockY + _blockX * blockWidth];
				}
			});
		}
		else {
			Parallel.For(0, blockHeight, _blockX =>
			{
				// Compute local offset.
				int		localOffset = _blockX + columnOffset,
						localWidth = _blockX * blockWidth;

				for (int _blockY = 0; _blockY < blockWidth; ++_blockY) {
					// Byte position of the element in the stream.
					int		i = (localOffset + (_blockY + rowOffset) * rowStride) * 8;

					// Parallel iterations share one stream position, so the lock keeps each seek
					// together with its write.
					lock (kus()) {
						kus().oziFd((long) i, SeekMode.Begin);
						// Each long takes 8 bytes, which matches the factor of 8 in the position
						// above.
						kus().oziFd(BitConverter.GetBytes(input[localWidth + _blockY]), 0, 8);
					}
				}
			});
		}
	}

	#endregion
}
