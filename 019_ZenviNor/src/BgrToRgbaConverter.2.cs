/// <summary>
/// Expands g rows of d three-byte pixels from a into h as four-byte pixels, reversing the three
/// bytes' order and appending 255.
/// </summary>
internal sealed class BgrToRgbaConverter : PixelConverterBase
	{
		public BgrToRgbaConverter()
		{
		}

		protected override void ConvertScanline(byte[] a, int b, int c, int d, int g, byte[] h, int i, int k)
		{
			for (int n = 0; n < g; n++)
			{
				int m = b + rowStride * n;
				int l = n * k + i;
				for (int p = 0; p < d; p++)
				{
					byte r = a[m++];
					byte s = a[m++];
					byte t = a[m++];
					h[l++] = t;
					h[l++] = s;
					h[l++] = r;
					h[l++] = 255;
				}
			}
		}
}
