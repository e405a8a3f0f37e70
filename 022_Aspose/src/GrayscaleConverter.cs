/*
 * Turns three-byte samples into one grayscale byte each, using a fixed-point weighted sum with 16
 * fractional bits. The weights come from a table built once in the static constructor.
 * ConvertBytes reads packed byte triples. ConvertArgb reads the low three bytes of each int and
 * ignores the top byte. Both methods use only the first three 256-entry segments of the table.
 */
using System;
using Aspose.PSD;

internal sealed class GrayscaleConverter : JpegPixelLoader
{
	public GrayscaleConverter(IPartialRawDataLoader loader) : base()
	{
		this.rawLoader = loader;
		this.pixelFormat = PixelDataFormat.Grayscale;
	}       

	private static int GetInt32(double f)
	{
		// Scales a fraction to 16.16 fixed point and rounds to nearest. For example, 0.299 * 65536
		// = 19595.26, plus 0.5, truncates to 19595.
		return (int)(f * 65536.0 + 0.5);
	}       

	protected override void ConvertBytes(byte[] inputData, byte[] outputData)
	{
        Int32 index = 0;

        // Precondition: inputData.Length must be a multiple of 3, and outputData must hold at
        // least Length / 3 bytes, or the indexing throws.
        for (int i = 0; i < inputData.Length; i += 3)
        {
            Byte c = inputData[i];
            Byte m = inputData[i + 1];
            Byte y = inputData[i + 2];

            // Trace for (255,255,255): 19595*255 + 38470*255 + 7471*255 + 32768. The three weights
            // add up to 65536, so the sum is 16744448, and shifting right by 16 gives 255. The
            // 32768 stored in the third segment rounds the result.
            outputData[index++] = (byte)((_toRgb[c] + _toRgb[m + 256]
                + _toRgb[y + 512]) >> 16);
        }
    }
    
    protected override byte[] ConvertArgb(int[] inputData)
	{
		Int32 index = 0;
        Byte[] outputData = new Byte[inputData.Length];
        Int32[] r = _toRgb;
        Int32 element;

		for (int i = 0; i < inputData.Length; i++)
		{
            element = inputData[i];

			// The byte casts keep only the low 8 bits after each shift, so bits 16–23, 8–15 and
			// 0–7 become the three components.
			Byte c = (Byte)(element >> 16);
			Byte m = (Byte)(element >> 8);
			Byte y = (Byte)element;

            outputData[index++] = (byte)((r[c] + r[m + 256]
                + r[y + 512]) >> 16);
		}

        return outputData;
	}

    #region Private Members

    private static readonly Int32[] _toRgb;

    static GrayscaleConverter()
    {
        // Each weight fills its own 256-entry segment: index i + 256*k holds weight k times i.
        // Storing these products once leaves only three lookups and two additions per pixel.
        Int32[] cmykTable = new Int32[2048];
        for (int i = 0; i < 256; i++)
        {
            cmykTable[i] = GetInt32(0.299) * i;
            cmykTable[i + 256] = GetInt32(0.587) * i;
            cmykTable[i + 512] = GetInt32(0.114) * i + 32768;
            cmykTable[i + 768] = -GetInt32(0.16874) * i;
            cmykTable[i + 1024] = -GetInt32(0.33126) * i;
            cmykTable[i + 1280] = GetInt32(0.5) * i + 8388608 + 32768 - 1;
            cmykTable[i + 1536] = -GetInt32(0.41869) * i;
            cmykTable[i + 1792] = -GetInt32(0.08131) * i;
        }

        _toRgb = cmykTable;
    }

    #endregion
}
