/*
 * Sets a shape's horizontal rule alignment from two margin attributes. Both ezmc gives Center,
 * left ezlw with right ezmc gives Left, and left ezmc with right ezlw gives Right. Any other
 * pairing, or a missing attribute, leaves the alignment untouched.
 */
using ZenbeMex.Drawing;

internal static class HorizontalRuleAligner {
	internal static void ApplyAlignment(ArgumentSet attributes, Shape shape)
	{
		PropertyEntry leftMargin = attributes[StringTable.cgza(1247618061)];
		PropertyEntry rightMargin = attributes[StringTable.cgza(1247615968)];
		if (leftMargin != null && rightMargin != null)
		{
			if (leftMargin.bmlt().cssb(ColorKind2.ezmc) && rightMargin.bmlt().cssb(ColorKind2.ezmc))
			{
				shape.fenp().fbey(HorizontalRuleAlignment.Center);
				return;
			}
			if (leftMargin.bmlt().cssb(ColorKind2.ezlw) && rightMargin.bmlt().cssb(ColorKind2.ezmc))
			{
				shape.fenp().fbey(HorizontalRuleAlignment.Left);
				return;
			}
			if (leftMargin.bmlt().cssb(ColorKind2.ezmc) && rightMargin.bmlt().cssb(ColorKind2.ezlw))
			{
				shape.fenp().fbey(HorizontalRuleAlignment.Right);
			}
		}
	}
}
