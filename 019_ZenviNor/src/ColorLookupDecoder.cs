internal sealed class ColorLookupDecoder : LookupRowConverterBase
	{
		public ColorLookupDecoder()
		{
		}

		/// <summary>
		/// Reads three bytes per pixel (luma, Cb, Cr) and writes four (B, G, R, 255 alpha). The
		/// clamp table plus its offset keeps out-of-range sums within 0 to 255.
		/// </summary>
		protected override void ConvertScanline(byte[] a, int b, int c, int d, int g, byte[] h, int i, int k)
		{
			int offset = ColorTableProvider.GetClampOffset();
			byte[] clamp = ColorTableProvider.GetClampTable();
			for (int n = 0; n < g; n++)
			{
				int m = b + rowStride * n;
				int l = n * k + i;
				for (int r = 0; r < d; r++)
				{
					byte luma = a[m++];
					byte cb = a[m++];
					byte cr = a[m++];
					h[l++] = clamp[offset + luma + cbBlueTable[cb]];
					// The green term is a sum of two scaled table values, shifted right by 16
					// bits.
					h[l++] = clamp[offset + luma + BitMath.ShiftRight(cbGreenTable[cb] + crGreenTable[cr], 16)];
					h[l++] = clamp[offset + luma + crRedTable[cr]];
					h[l++] = 255;
				}
			}
		}
}
