/*
 * Chooses a shape's horizontal rule alignment from two attributes: Center when both test as VU9.M,
 * Left for VU9.O then VU9.M, and Right for the reverse.
 */
using ZenbeMex.Drawing;
namespace ZenbeMex.Comparing
{
	internal static class HorizontalRuleBuilder
	{
		internal static void SetAlignment(zU9 attributes, Shape shape)
		{
			pU9 firstValue = attributes[YFP.O(-746427869)];
			pU9 secondValue = attributes[YFP.O(-746427896)];
			// A missing attribute or any other pairing leaves the alignment unchanged.
			if (firstValue != null && secondValue != null)
			{
				if (firstValue.B().m(VU9.M) && secondValue.B().m(VU9.M))
				{
					shape.H3().u(HorizontalRuleAlignment.Center);
					return;
				}
				if (firstValue.B().m(VU9.O) && secondValue.B().m(VU9.M))
				{
					shape.H3().u(HorizontalRuleAlignment.Left);
					return;
				}
				if (firstValue.B().m(VU9.M) && secondValue.B().m(VU9.O))
				{
					shape.H3().u(HorizontalRuleAlignment.Right);
				}
			}
		}
	}
}
