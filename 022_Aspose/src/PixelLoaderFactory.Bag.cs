/*
 * Nests an adapter that passes ARGB pixel batches from the partial loader interface on to an
 * ArgbSink.
 */
using Aspose.PSD;

internal static class PixelLoaderFactory
{
	/// <summary>
	/// Class to fill pixels via IPixelLoader interface
	/// </summary>
	private sealed class PartialArgbLoader : IPartialArgb32PixelLoader
	{
		#region Fields

		private readonly ArgbSink argbSink;

		#endregion

		public PartialArgbLoader(ArgbSink argbSink)
		{
			this.argbSink = argbSink;
		}

		#region IPixelLoader Members
		public void Process(Rectangle rectangle, int[] argb32Pixels, Point topLeftPoint, Point bottomRightPoint)
		{
			// Size comes from the corner points. A top-left of (2,3) and a bottom-right of (10,7)
			// give an 8 by 4 rectangle at (2,3).
			argbSink.rmf(argb32Pixels, new System.Drawing.Rectangle(topLeftPoint.X, topLeftPoint.Y, bottomRightPoint.X - topLeftPoint.X, bottomRightPoint.Y - topLeftPoint.Y));
		}
		#endregion
	}
}
