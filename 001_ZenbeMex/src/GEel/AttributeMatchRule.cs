/*
 * Matches an element when its attribute named by B() matches the rule's value b() through MN.a.
 */
namespace GEel
{
	internal sealed class AttributeMatchRule : cUw
	{
		internal AttributeMatchRule(OU1 owner, string attributeName, string attributeValue) : base(owner, attributeName, YFP.O(-746429928), attributeValue)
		{
		}

		internal override bool oUAiFv(ZCr element, GU9 context)
		{
			// When m().O() holds, m().u() must hold too, or the rule fails before reading any
			// attribute.
			bool flag = this.m().O();
			if (flag)
			{
				bool flag2 = !this.m().u();
				if (flag2)
				{
					return false;
				}
			}
			// An empty rule value never matches, nor does an absent attribute.
			bool flag3 = this.b().Length == 0;
			bool result;
			if (flag3)
			{
				result = false;
			}
			else
			{
				string text = element.ZCriFB(this.B());
				bool flag4 = text == null;
				if (flag4)
				{
					result = false;
				}
				else
				{
					result = MN.a(text, this.b(), WUA.u(this.B()));
				}
			}
			return result;
		}
	}
}
