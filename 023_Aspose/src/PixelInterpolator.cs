/// <summary>
/// Splits a weight between two neighbouring positions from a fixed-point coordinate with 16
/// fraction bits. After half a unit is added, the integer part picks position n. The top 8 fraction
/// bits weight n, and 255 minus that weight goes to n-1; each weight is sent to d().YU2iFd only
/// when it is nonzero. HU2iFd scales the weights by c for one pixel, while HU2iFv covers x1 to x2.
/// </summary>
internal sealed class PixelInterpolator : RangeCoderBase
{
	public PixelInterpolator()
	{
	}

   public override int HU2iFd(int x1, int x2, int y, int c)
   {
      x2 += 32768;
      int num = x2 >> 16;
      int num2 = (int)((byte)(x2 >> 8));
      uint num3 = (uint)FixedPoint.MulShiftRight6(num2, c);
      if (num3 != 0u)
      {
         this.d().YU2iFd(num, x1, 1, (byte)num3);
      }
      num3 = (uint)FixedPoint.MulShiftRight6(255 - num2, c);
      if (num3 != 0u)
      {
         this.d().YU2iFd(num - 1, x1, 1, (byte)num3);
      }
      return x2 - 32768;
   }

   public override int HU2iFv(int x1, int x2, int y, int c)
	{
      y += 32768;
      int num = y >> 16;
      int num2 = (int)((byte)(y >> 8));
      if (num2 != 0)
      {
         this.d().YU2iFd(num, x1, x2 - x1, (byte)num2);
      }
      num2 = 255 - num2;
      if (num2 != 0)
      {
         this.d().YU2iFd(num - 1, x1, x2 - x1, (byte)num2);
      }
      return y - 32768;
   }
}
