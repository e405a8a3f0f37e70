/*
 * Maps the integer code from a() to an hU0 value, and passes this object to a visitor only when
 * its element passes two checks.
 */
namespace ZenbeMex.XP;

internal sealed class IUo : eUo
{
	internal IUo(GUZ owner)
		: base(owner)
	{
	}

	internal hU0 d()
	{
		int code = a();
		// Code 21857 becomes 21537 when the chained check is false, so it yields 3 instead of 5.
		if (code == 21857 && !((oU0)this).a().SUZiFO().SUZiFn().pU5iFI())
		{
			code = 21537;
		}
		switch (code)
		{
		case 21639:
			return (hU0)10;
		case 21536:
		case 21537:
			return (hU0)3;
		case 21577:
		case 21586:
		case 21595:
			return (hU0)4;
		case 10528:
		case 21788:
			return (hU0)1;
		case 21779:
			return (hU0)2;
		case 21513:
		case 21514:
			return (hU0)0;
		case 21858:
			return (hU0)6;
		case 21860:
			return (hU0)7;
		case 21857:
			return (hU0)5;
		case 21859:
			return (hU0)8;
		case 21861:
			return (hU0)9;
		// Any code not listed also yields 3.
		default:
			return (hU0)3;
		}
	}

	internal bool v()
	{
		return ((uUi)(object)h()).O();
	}

	internal override void oU0iFb(xP visitor)
	{
		bUi element = (bUi)(object)((oU0)this).a();
		// An element with code 21577 whose vr().I() holds is never visited.
		if (21577 == element.c && element.vr().I())
		{
			return;
		}
		if (!MN.t(element.n))
		{
			return;
		}
		visitor.xPiFy(this);
	}
}
