/// <summary>
/// An RGa with a shared instance built from MIa.d; b tests for exactly that single value, and c to
/// f test for MIa.r, s, t and u through i.
/// </summary>
internal sealed class ULa : RGa
{
	internal ULa(MIa unit) : base(unit)
	{
	}

	internal ULa(nMa argSet) : base(argSet)
	{
	}

	internal ULa(RGa source) : base(source)
	{
	}

	internal static readonly ULa a = new ULa(MIa.d);

	internal bool b()
	{
		return base.d() == 1 && ((MIa)base.q()).Qc(MIa.d);
	}

	internal bool c()
	{
		return this.i(MIa.r);
	}

	internal bool d()
	{
		return this.i(MIa.s);
	}

	internal bool e()
	{
		return this.i(MIa.t);
	}

	internal bool f()
	{
		return this.i(MIa.u);
	}
}
