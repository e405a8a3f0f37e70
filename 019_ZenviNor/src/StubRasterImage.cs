internal sealed partial class StubRasterImage : RasterImage
	{
		/// <summary>
		/// Holds only the given width and height along with the source and palette of a, and always
		/// reports 32 bits per pixel.
		/// </summary>
		internal StubRasterImage(ZenviNor.Image a, int b, int c)
		{
			this.width = b;
			this.height = c;
			this.Accept(a.GetSource());
			this.SetPalette(a.Palette);
		}

		public sealed override int BitsPerPixel()
		{
			return 32;
		}

		public sealed override int Height()
		{
			int a = this.height;
			return a;
		}

		public sealed override int Width()
		{
			int a = this.width;
			return a;
		}
}
