/// <summary>
/// Sets a horizontal rule's alignment from two looked-up properties: both Auto centres it, Fixed
/// then Auto aligns it left, and Auto then Fixed aligns it right. Any other combination, or a
/// missing property, leaves the rule's alignment as it was.
/// </summary>
internal static class HorizontalRuleMapper {
    internal static void MapHorizontalRule(PropertyBag5 properties, ZenbeMex.Drawing.Shape shape) {
        PropertyItem2 first = properties[StringTable2.Lookup(-2076441935)];
        PropertyItem2 second = properties[StringTable2.Lookup(-2076441900)];
        if (first != null && second != null) {
            if (first.GetValue().IsKind(ValueKind3.Auto) && second.GetValue().IsKind(ValueKind3.Auto)) {
                shape.GetHorizontalRuleFormat().SetAlignment(ZenbeMex.Drawing.HorizontalRuleAlignment.Center);
                return;
            }
            if (first.GetValue().IsKind(ValueKind3.Fixed) && second.GetValue().IsKind(ValueKind3.Auto)) {
                shape.GetHorizontalRuleFormat().SetAlignment(ZenbeMex.Drawing.HorizontalRuleAlignment.Left);
                return;
            }
            if (first.GetValue().IsKind(ValueKind3.Auto) && second.GetValue().IsKind(ValueKind3.Fixed)) {
                shape.GetHorizontalRuleFormat().SetAlignment(ZenbeMex.Drawing.HorizontalRuleAlignment.Right);
            }
        }
    }
}
