/*
 * Places 32-bit pixels with rows and columns swapped and both axes reversed. Source column c goes
 * to target row Height - (c + Left) - 1, and source row r goes to target column Width - (r + Top)
 * - 1. The work runs in parallel, into the bsip() list when present and otherwise into the bsiq()
 * stream at 4 bytes per pixel.
 */
using System.Threading.Tasks;
using SelneNo;
using SelneNo.Sources;
internal sealed class RotatingProcessor : PixelProcessorBase
{
	private sealed class RotationContext
	{
		public int Height;

		public int Left;

		public int Width;

		public int Top;

		public System.Collections.Generic.IList<int> TargetList;

		public int SourceWidth;

		public int SourceHeight;

		public RotatingProcessor Owner;

		public unsafe int* SourcePixels;

		internal unsafe void CopyColumn(int column)
		{
			// With Height 5, Width 4 and no offset, source pixel (0, 0) lands at index 4 * 4 + 3 =
			// 19.
			int num = (Height - (column + Left) - 1) * Width;
			for (int i = 0; i < SourceHeight; i++)
			{
				int num2 = Width - (i + Top) - 1;
				TargetList[num2 + num] = SourcePixels[column + i * SourceWidth];
			}
		}

		internal unsafe void WriteColumn(int row)
		{
			int num = Width - (row + Top) - 1;
			int num2 = row * SourceWidth;
			for (int i = 0; i < SourceWidth; i++)
			{
				int num3 = (Height - (i + Left) - 1) * Width;
				int num4 = (num + num3) * 4;
				// Seek and write are locked together because source rows run in parallel on one
				// stream.
				lock (Owner.bsiq().SyncRoot)
				{
					Owner.bsiq().Seek(num4, SeekOrigin.Begin);
					Owner.bsiq().Write(System.BitConverter.GetBytes(SourcePixels[num2 + i]), 0, 4);
				}
			}
		}
	}

	public unsafe override void Process(SelneNo.Rectangle rectangle, int[] values, SelneNo.Point targetRectPoint, SelneNo.Point targetDrawingObjSize)
	{
		RotationContext context = new RotationContext();
		context.Owner = this;
		context.Height = bsir().Height;
		context.Width = bsir().Width;
		context.SourceWidth = rectangle.Width;
		context.SourceHeight = rectangle.Height;
		context.Top = rectangle.Top;
		context.Left = rectangle.Left;
		context.TargetList = bsip();
		using PinnedArray<int> pinned = new PinnedArray<int>(values);
		context.SourcePixels = pinned.GetPointer();
		// Parallel.For returns only after every iteration finishes, so the pointer stays valid
		// until the using block unpins the array.
		if (context.TargetList != null)
		{
			Parallel.For(0, context.SourceWidth, context.CopyColumn);
		}
		else
		{
			Parallel.For(0, context.SourceHeight, context.WriteColumn);
		}
	}
}
