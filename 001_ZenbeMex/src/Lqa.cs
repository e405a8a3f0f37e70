/// <summary>
/// Maps G's code to a pqa value. Code 21857 first becomes 21537, and so yields 3, when the owner's
/// Gla1RIr check is false, and unlisted codes also yield 3. sqa1RIg skips the visitor for a 21577
/// item whose Zb().q() holds, or when VO.d rejects e.
/// </summary>
internal sealed class Lqa : Fqa
{
	internal Lqa(gla owner) : base(owner)
	{
	}

	internal pqa a()
	{
		int code = this.G();
		if (code == 21857 && !((sqa)this).b.Vka1RIi().Vka1RIe().Gla1RIr())
		{
			code = 21537;
		}
		switch (code)
		{
		case 21639:
			return (pqa)10;
		case 21536:
		case 21537:
			return (pqa)3;
		case 21577:
		case 21586:
		case 21595:
			return (pqa)4;
		case 10528:
		case 21788:
			return (pqa)1;
		case 21779:
			return (pqa)2;
		case 21513:
		case 21514:
			return (pqa)0;
		case 21858:
			return (pqa)6;
		case 21860:
			return (pqa)7;
		case 21857:
			return (pqa)5;
		case 21859:
			return (pqa)8;
		case 21861:
			return (pqa)9;
		default:
			return (pqa)3;
		}
	}

	internal bool b()
	{
		return ((Toa)(object)this.T()).i();
	}

	internal override void sqa1RIg(XT visitor)
	{
		Qoa item = (Qoa)(object)((sqa)this).b;
		if (21577 == item.c && item.Zb().q())
		{
			return;
		}
		if (!VO.d(item.e))
		{
			return;
		}
		visitor.XT1RIy(this);
	}
}
