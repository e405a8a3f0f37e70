/*
 * Matches an element when its value under B() equals b(), or starts with b() followed by a fixed
 * suffix; WUA.u(B()) picks MN.B3 over plain == for both comparisons.
 */
using ZenbeMex.Shared;

using ZenbeMex;
using ZenbeMex.Fonts;

namespace ZenbeMex.Fonts
{
	internal sealed class tUw : cUw
	{
		internal tUw(OU1 owner, string name, string value) : base(owner, name, YFP.O(-746429915), value)
		{
		}

		internal override bool oUAiFv(ZCr element, GU9 context)
		{
			if (this.m().O() && !this.m().u())
			{
				return false;
			}
			string text = element.ZCriFB(this.B());
			if (text == null)
			{
				return false;
			}
			if (WUA.u(this.B()))
			{
				if (MN.B3(text, this.b()))
				{
					return true;
				}
			}
			else if (text == this.b())
			{
				return true;
			}
			string prefix = this.b() + YFP.O(-745849237);
			// A value shorter than the prefix cannot start with it, and Substring would throw on
			// it.
			if (text.Length < prefix.Length)
			{
				return false;
			}
			string head = text.Substring(0, prefix.Length);
			if (WUA.u(this.B()))
			{
				return MN.B3(head, prefix);
			}
			return head == prefix;
		}
	}
}
