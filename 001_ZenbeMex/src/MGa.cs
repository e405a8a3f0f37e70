/// <summary>
/// Matches exactly one argument against the stored JLa matcher, wrapping a successful match in RGa.
/// LGa1RId tries the argument at the given index and reports one consumed argument when it matches.
/// LGa1RIh accepts only a list of exactly one argument. MHa fixes the name, flag, argument and a
/// combined matcher.
/// </summary>
internal abstract class MGa : LGa
{
	private readonly JLa argumentMatcher;

	protected MGa(string name, bool flag, MIa argument, JLa matcher) : base(name, flag, (argument != null) ? new RGa(argument) : null)
	{
		argumentMatcher = matcher;
	}

	internal override UIa LGa1RId(nMa arguments, int index, bool flag, bool strict, out int consumed)
	{
		RGa match = this.TryMatch(arguments[index], strict);
		UIa result;
		if (match != null)
		{
			consumed = 1;
			result = new CLa(this.l(), match, flag);
		}
		else
		{
			// On failure, nothing is consumed and null is returned, so callers must check for
			// null.
			consumed = 0;
			result = null;
		}
		return result;
	}

	protected override RGa LGa1RIh(nMa arguments, bool strict)
	{
		RGa result;
		if (arguments.e() != 1)
		{
			result = null;
		}
		else
		{
			result = this.TryMatch(arguments[0], strict);
		}
		return result;
	}

	private RGa TryMatch(MIa argument, bool strict)
	{
		RGa result;
		if (!this.argumentMatcher.JLa1RIa(argument, strict))
		{
			result = null;
		}
		else
		{
			result = new RGa(argument);
		}
		return result;
	}
}
internal sealed class MHa : MGa
{
	internal MHa() : base(iEb.i(-612478428), false, MIa.d, mMa.m(new JLa[]
	{
		mMa.k,
		mMa.n(MIa.d)
	}))
	{
	}
}
