/*
 * Builds a result point from a and b by walking packed digits from BigMath.kve from last to first.
 * It picks table entries from subband and doubles by shift counts through kyl.
 */
using System;

internal sealed class ImageTransformBase : BinaryOperationBase
{
	protected override IPoint ComputeSubbandValue(IPoint a, BigNumber2 b)
	{
		int bits = BigMath.kve(b.anwa());
		Subband subband = BigMath.kve(a, bits, true);
		IPoint[] array = subband.bxej();
		IPoint[] array2 = subband.bxel();
		int num = subband.bxen();
		int[] array3 = BigMath.kve(num, b);
		IPoint point = a.brqt().ltx();
		int num2 = array3.Length;
		if (num2 > 1)
		{
			int num3 = array3[--num2];
			// The upper 16 bits hold a signed digit and the lower 16 hold a shift count. A
			// negative digit selects the second table.
			int num4 = num3 >> 16;
			int num5 = num3 & 0xFFFF;
			int num6 = Math.Abs(num4);
			IPoint[] array4 = ((num4 < 0) ? array2 : array);
			int num7;
			int num8;
			// Example with num = 4 and digit 3: 12 < 16, num9 = 2, num10 = 2 and num11 = 1. That
			// gives num7 = 7 and num8 = 5, so table entries 3 and 2 are combined and the shift
			// drops by 2.
			if (num6 * 4 < (1 << num))
			{
				int num9 = 32 - BitOps.CountLeadingZeros(num6);
				int num10 = num - num9;
				int num11 = num6 ^ (1 << num9 - 1);
				num7 = (1 << num - 1) - 1;
				num8 = (num11 << num10) + 1;
				point = array4[num7 >> 1].kyl(array4[num8 >> 1]);
				num5 -= num10;
			}
			else
			{
				point = array4[num6 >> 1];
			}
			point = point.kyl(num5);
		}
		while (num2 > 0)
		{
			int num3 = array3[--num2];
			int num4 = num3 >> 16;
			int num5 = num3 & 0xFFFF;
			int num6 = Math.Abs(num4);
			// Each remaining digit adds table entry |digit|/2 through kyn, then applies its shift.
			IPoint point2 = ((num4 < 0) ? array2 : array)[num6 >> 1];
			point = point.kyn(point2);
			point = point.kyl(num5);
		}
		return point;
	}
}
