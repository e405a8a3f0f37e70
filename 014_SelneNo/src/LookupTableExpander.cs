/// <summary>
/// Precomputes, for each of the 256 byte values, the palette colours selected by its packed bit
/// fields, stored as consecutive blue-green-red bytes so a packed pixel byte maps directly to
/// output bytes.
/// </summary>
internal sealed class LookupTableExpander : afx
    {
        protected override byte[][] __n2dc2e2fae071a8850da82032(int[] a)
        {
            byte[][] b = new byte[256][];
            for (int i = 0; i < 256; i++)
            {
                b[i] = new byte[uce * ucg];
                int index = 0;
                for (int j = 0; j < ucg; j++)
                {
                    // Precedence makes this (i >> (8 - (j + 1) * scf)) & uch; for j 0 the shift is
                    // 8 - scf, so fields are read from the most significant bits downward.
                    int value = a[i >> 8 - (j + 1) * scf & uch];
                    byte red = (byte)(value >> 16);
                    byte green = (byte)(value >> 8);
                    byte blue = (byte)value;
                    // Channels are written low byte first, so the int's red-green-blue layout
                    // becomes blue, green, red.
                    b[i][index++] = blue;
                    b[i][index++] = green;
                    b[i][index++] = red;
                }
            }

            return b;
        }
    }
