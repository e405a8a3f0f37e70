/// <summary>
/// Turns runs of packed pixel bytes into opaque ARGB integers, stepping bitPerPixel / 8 bytes per
/// pixel and writing each result at the caller's running index i.
/// </summary>
internal sealed class ArgbRowDecoder : PackedBitReader
    { 
    private readonly int bytesPerPixel;
		public ArgbRowDecoder(int bitPerPixel, int colorComponentCount, int height, Aspose.PSD.Rectangle area) : base(bitPerPixel, colorComponentCount, height, area)
    {
      bytesPerPixel = bitPerPixel / 8;

    }

		protected override void EmitRun(object data, ref int i, System.Collections.Generic.IList<byte> buffer, int index, int linePixelIndex, int pixelCount)
    {
      var argb = (int[]) data;
      for (var j = 0; j < pixelCount; j++)
        {
          var red = buffer[index] << 16;
          var green = buffer[index + 1] << 8;
          var blue = buffer[index + 2];
          // Alpha is forced to 255, and only the first three bytes of each pixel are read.
          var rgb = -16777216 | red | green | blue;
          argb[i++] = rgb;
          index += bytesPerPixel;
        }
    }

    }
