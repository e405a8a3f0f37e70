/*
 * Writes a rectangle of 32-bit pixels into the image transposed, with both axes reversed. Process
 * copies the geometry into a RotationState and spreads the copy over threads: by column into the
 * int buffer when GetIntBuffer returns one, otherwise by row into the stream buffer.
 */
using System.Collections.Generic;
using SelneNo;

internal sealed class TransposedRawDataWriter : Argb32PixelBuffer
{
	public TransposedRawDataWriter(int width, int height)
		: base(new Size(width, height))
	{
	}

	public override unsafe void Process(Rectangle rectangle, int[] pixels, Point start, Point end)
	{
		RotationState state = new RotationState();
		state.Owner = this;
		state.ImageHeight = GetSize().Height;
		state.ImageWidth = GetSize().Width;
		state.RectWidth = rectangle.Width;
		state.RectHeight = rectangle.Height;
		state.RectTop = rectangle.Top;
		state.RectLeft = rectangle.Left;
		state.Destination = GetIntBuffer();
		// The source pointer is valid only while pixels stay pinned, so both parallel loops run
		// inside this block.
		using (PinnedArray<int> pinned = new PinnedArray<int>(pixels))
		{
			state.Source = pinned.GetPointer();
			if (state.Destination != null)
			{
				ParallelRunner.ParallelForRange(0, state.RectWidth, new Action1<int>(state.CopyRow));
				return;
			}
			ParallelRunner.ParallelForRange(0, state.RectHeight, new Action1<int>(state.WriteColumn));
		}
	}

	private sealed class RotationState
	{
		public int ImageHeight;

		public int RectLeft;

		public int ImageWidth;

		public int RectTop;

		public IList<int> Destination;

		public int RectWidth;

		public int RectHeight;

		public TransposedRawDataWriter Owner;

		public unsafe int* Source;

		internal unsafe void CopyRow(int column)
		{
			// Example: ImageWidth 10, ImageHeight 8, RectLeft 2, RectTop 1, column 0 and row 0
			// give offset 50 and x 8, so source pixel 0 goes to index 58.
			int rowOffset = (ImageHeight - (column + RectLeft) - 1) * ImageWidth;
			for (int row = 0; row < RectHeight; row++)
			{
				int x = ImageWidth - (row + RectTop) - 1;
				Destination[x + rowOffset] = Source[column + row * RectWidth];
			}
		}

		internal unsafe void WriteColumn(int row)
		{
			int x = ImageWidth - (row + RectTop) - 1;
			int rowStart = row * RectWidth;
			for (int column = 0; column < RectWidth; column++)
			{
				int rowOffset = (ImageHeight - (column + RectLeft) - 1) * ImageWidth;
				int position = (x + rowOffset) * 4;
				// Seek and Write share one stream position, so the lock keeps each pair together
				// across threads; the byte offset is the pixel index times 4.
				lock (Owner.GetStreamBuffer().SyncRoot)
				{
					Owner.GetStreamBuffer().Seek(position, SeekOrigin.Begin);
					Owner.GetStreamBuffer().Write(System.BitConverter.GetBytes(Source[rowStart + column]), 0, 4);
				}
			}
		}
	}
}
