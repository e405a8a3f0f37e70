/*
 * Sets a shape's horizontal rule alignment from its "noshade" and "align" attributes, acting only
 * when both are present. If both match MIa.l, the result is Center. Noshade MIa.g with align MIa.l
 * gives Left, and noshade MIa.l with align MIa.g gives Right. Any other combination leaves the
 * alignment unchanged.
 */
using ZenbeMex;
using ZenbeMex.Drawing;

namespace ZenbeMex
{
    internal static class PJa
    {
        internal static void a(gJa attributes, Shape shape)
        {
            UIa shadeAttribute = attributes["noshade"];
            UIa alignAttribute = attributes["align"];
            if (shadeAttribute != null && alignAttribute != null)
            {
                if (shadeAttribute.f().h(MIa.l) && alignAttribute.f().h(MIa.l))
                {
                    shape.za().j(HorizontalRuleAlignment.Center);
                }
                else if (shadeAttribute.f().h(MIa.g) && alignAttribute.f().h(MIa.l))
                {
                    shape.za().j(HorizontalRuleAlignment.Left);
                }
                else if (shadeAttribute.f().h(MIa.l) && alignAttribute.f().h(MIa.g))
                {
                    shape.za().j(HorizontalRuleAlignment.Right);
                }
            }
        }
    }
}
