internal sealed class GrayToYuvConverter : PixelConverterBase
	{
		public GrayToYuvConverter()
		{
		}

		/// <summary>
		/// Writes a gray value with neutral chroma 128 for every input byte, d bytes a row for g
		/// rows, read from b and the source row stride and written at i with row stride k.
		/// </summary>
		protected override void ConvertScanline(byte[] a, int b, int c, int d, int g, byte[] h, int i, int k)
		{
			for (int n = 0; n < g; n++)
			{
				int m = b + rowStride * n;
				int l = n * k + i;
				for (int x = 0; x < d; x++, m++)
				{
					h[l++] = a[m];
					h[l++] = 128;
					h[l++] = 128;
				}
			}
		}
}
