internal sealed partial class KernelResampler
{
	private sealed class ResultWriter
	{
		public KernelResampler Owner;

		public long[] Source;

		public int Stride;

		public int Breadth;

		public int Depth;

		/// <summary>
		/// Each anchor yields one pixel, written through a at the patch's Height * Stride + Width.
		/// Channel 0 goes in bits 48-63 and channel 3 in bits 0-15.
		/// </summary>
		internal unsafe void WriteRow(long* a, long* b)
		{
			for (int i = 0; i < Depth; i++)
			{
				for (int j = 0; j < Breadth; j++)
				{
					PatchGrid grid = Owner.BuildPatchGrid(Source, Stride, j, i);
					BitmapHeader m = Owner.EvaluatePatch(grid);
					a[m.Height() * Stride + m.Width()] = (long)m.BitsPerPixel() << 48 | (long)m.Planes() << 32 | (long)m.Compression() << 16 | m.ScanlineAlign();
				}
			}
		}
	}
}
