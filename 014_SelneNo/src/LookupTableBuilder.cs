/// <summary>
/// For each byte value 0 to 255, builds the r, g, b, a bytes of the ayhl colorTable entries packed
/// into that byte, each read as ckbq bits, masked by ayhm, from the high bits down.
/// </summary>
internal sealed class LookupTableBuilder : LookupTableBaseType
{
	protected override byte[][] BuildLookupTable(int[] colorTable)
	{
		int i, j;
		byte[][] ret = new byte[256][];
		int ldiv = ayhj * ayhl;
		for (i = 0; i < 256; i++)
		{
			ret[i] = new byte[ldiv];
			j = 0;
			for (int e = 0; e < ayhl; e++)
			{
				int pix = (i >> (8 - (e + 1) * ckbq)) & ayhm;
				int c = colorTable[pix];
				byte a = (byte)(c >> 24);
				byte r = (byte)(c >> 16);
				byte g = (byte)(c >> 8);
				byte b = (byte)(c);
				ret[i][j++] = r;
				ret[i][j++] = g;
				ret[i][j++] = b;
				ret[i][j++] = a;

			}

		}

		return ret;
	}
}
