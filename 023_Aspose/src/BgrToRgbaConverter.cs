/// <summary>
/// Expands packed three-byte pixels into four-byte pixels row by row, swapping the first and third
/// bytes and setting the fourth to 255. Source rows advance by the inherited row step u, and
/// destination rows advance by destinationStride.
/// </summary>
internal sealed class BgrToRgbaConverter : PixelConverter4
{
	public BgrToRgbaConverter()
	{
	}

   protected override void LQiFd(byte[] source, int sourceOffset, int sourceSize, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
   {
      for (int i = 0; i < height; i++)
      {
         int num = sourceOffset + this.u * i;
         int num2 = i * destinationStride + destinationOffset;
         int num3 = num;
         for (int j = 0; j < width; j++)
         {
            byte b = source[num3++];
            byte b2 = source[num3++];
            byte b3 = source[num3++];
            destination[num2++] = b3;
            destination[num2++] = b2;
            destination[num2++] = b;
            destination[num2++] = byte.MaxValue;
         }
      }
   }
}
