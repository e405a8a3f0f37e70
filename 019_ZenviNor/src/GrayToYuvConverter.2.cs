internal sealed class GrayToYuvConverter : PixelConverterBase
	{
		public GrayToYuvConverter()
		{
		}

		/// <summary>
		/// Writes a gray value with neutral chroma 128 for every input byte. The offsets and size
		/// arguments are not used.
		/// </summary>
		protected override void ConvertScanline(byte[] a, int b, int c, int d, int g, byte[] h, int i, int k)
		{
			int l = 0;
			for (int m = 0; m < a.Length; m++)
			{
				h[l++] = a[m];
				h[l++] = 128;
				h[l++] = 128;
			}
		}
}
