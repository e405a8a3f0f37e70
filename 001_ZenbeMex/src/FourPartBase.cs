/*
 * Value built from four named parts. Evaluate expands one to four decorations into four and
 * evaluates each part's definition on them in order, and CreateValue then reads the four results
 * by part name.
 */
using System.Collections.Generic;

internal abstract class FourPartBase : xbl
{
	private readonly string firstPart;

	private readonly string secondPart;

	private readonly string thirdPart;

	private readonly string fourthPart;

	private ucl[] parts;

	protected FourPartBase(string name, string firstPart, string secondPart, string thirdPart, string fourthPart)
		: base(name, false)
	{
		this.firstPart = firstPart;
		this.secondPart = secondPart;
		this.thirdPart = thirdPart;
		this.fourthPart = fourthPart;
	}

	protected override MergeResult CreateValue(PropertyBag2 values)
	{
		return new veb(values[GetFirstPart()].bmlt(), values[GetSecondPart()].bmlt(), values[GetThirdPart()].bmlt(), values[GetFourthPart()].bmlt());
	}

	protected override PropertyBag2 Evaluate(DecorationSet decorations, bool firstFlag, bool secondFlag)
	{
		// Zero decorations, or more than four, give null rather than an error.
		if (decorations.dkzk() == 0 || decorations.dkzk() > 4)
		{
			return null;
		}
		AttributeBuilder builder = new AttributeBuilder();
		ucl[] partDefinitions = GetParts();
		DecorationSet expanded = new DecorationSet(decorations);
		// The checks are not chained with else, so each added entry feeds the next check: [a]
		// becomes [a,a,a,a], [a,b] becomes [a,b,a,b], and [a,b,c] becomes [a,b,c,b].
		if (expanded.dkzk() == 1)
		{
			expanded.dkzk(expanded[0]);
		}
		if (expanded.dkzk() == 2)
		{
			expanded.dkzk(expanded[0]);
		}
		if (expanded.dkzk() == 3)
		{
			expanded.dkzk(expanded[1]);
		}
		for (int i = 0; i < 4; i++)
		{
			int id;
			PropertyBag2 partValues = partDefinitions[i].ejzj(expanded, i, firstFlag, secondFlag, out id);
			if (partValues == null)
			{
				// If any one part fails, the whole result is null and the values already built are
				// dropped.
				return null;
			}
			builder.crpy((IEnumerable<PropertyValue>)partValues);
		}
		return builder.crpz();
	}

	protected override ucl[] GetParts()
	{
		// The part definitions are built once per instance and then reused.
		if (parts != null)
		{
			return parts;
		}
		parts = new ucl[4]
		{
			new ucl(GetFirstPart(), true),
			new ucl(GetSecondPart(), true),
			new ucl(GetThirdPart(), true),
			new ucl(GetFourthPart(), true)
		};
		return parts;
	}

	protected string GetFirstPart()
	{
		return firstPart;
	}

	protected string GetSecondPart()
	{
		return secondPart;
	}

	protected string GetThirdPart()
	{
		return thirdPart;
	}

	protected string GetFourthPart()
	{
		return fourthPart;
	}
}
