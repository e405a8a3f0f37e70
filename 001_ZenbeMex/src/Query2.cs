/*
 * An abstract filter query that Parse builds from text and subclasses evaluate through Matches;
 * Describe renders it, wrapped by default.
 */
using System.Runtime.CompilerServices;

internal abstract class Query2
{
	internal abstract bool Matches(EvalContext d);

	protected Query2()
	{
	}

	internal static Query2 Parse(string d)=>new FilterParser().Parse(d);

	internal virtual Literal BuildPlan(EvalContext d) => null;

	internal string Describe()
	{
		if (ShouldWrap())
		{
			// Puts ToString between two table strings; subclasses can override ShouldWrap to skip
			// this.
			return StringTable2.Lookup(-2076844192) + ToString() + StringTable2.Lookup(-2076844136);
		}
		return ToString();
	}

	protected virtual bool ShouldWrap() => true;
}
