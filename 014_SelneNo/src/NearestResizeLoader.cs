/*
 * Fills destination rows by nearest-neighbour sampling through raw int pointers. All offsets,
 * scales and strides come from one shared SamplingParameters object.
 */
using SelneNo;

internal sealed class NearestResizeLoader : ResizeLoaderBase
{
	private sealed class RowSampler
	{
		public unsafe int* Destination;

		public unsafe int* Source;

		public SamplingParameters Parameters;

		internal unsafe void SampleRow(int row)
		{
			int rowOffset = row * Parameters.DestinationStride;
			for (int i = 0; i < Parameters.RowLength; i++)
			{
				// Maps each destination pixel centre back through the scale and rebases it on
				// SourceBounds, truncating toward zero. With ScaleX 2, DestinationX+OriginX 0 and
				// i 3, this gives (int)(2*3.5)=7 minus SourceBounds.Left. Nothing is
				// bounds-checked, so the parameters must keep indices inside both buffers.
				int sourceX = (int)(Parameters.ScaleX * (i + Parameters.DestinationX + Parameters.OriginX + 0.5)) - Parameters.SourceBounds.Left;
				int sourceY = (int)(Parameters.ScaleY * (row + Parameters.DestinationY + Parameters.OriginY + 0.5)) - Parameters.SourceBounds.Top;
				Destination[i + rowOffset] = Source[sourceX + sourceY * Parameters.SourceStride];
			}
		}
	}

	private sealed class SamplingParameters
	{
		public Rectangle SourceBounds;

		public int DestinationStride;

		public double ScaleX;

		public int DestinationX;

		public int OriginX;

		public double ScaleY;

		public int DestinationY;

		public int OriginY;

		public int SourceStride;

		public int RowLength;
	}
}
