/*
 * Lays out a math object made of an argument and a limit, each held in its own FormFieldBase
 * container. The constructor adds the argument first for a lower limit and the limit first
 * otherwise. AddElement sorts incoming elements into the argument or the limit by their math
 * object type, and rejects any other type. Layout resizes the limit's children before the base
 * layout and then sets Ascent from the results.
 */
using System;
using ZenbeMex.Math;

internal sealed class ScriptLayoutBuilder : MathArrayNode
{
	private readonly FormFieldBase argument;
	private readonly FormFieldBase limit;
	private readonly bool isLowerLimit;

	internal ScriptLayoutBuilder(MathContext context, OfficeMath math, bool isLowerLimit) : base(context, math)
	{
		this.isLowerLimit = isLowerLimit;
		argument = new FormFieldBase(context, math);
		limit = new FormFieldBase(context, math);
		if (isLowerLimit)
		{
			base.AddElement(argument);
			base.AddElement(limit);
			return;
		}
		base.AddElement(limit);
		base.AddElement(argument);
	}

	internal override void AddElement(FormFieldBase element)
	{
		switch (element.GetNode().GetOfficeMath().GetMathObjectType())
		{
			case MathObjectType.Argument:
				AddArgument(element);
				return;
			case MathObjectType.Limit:
				AddLimit(element);
				return;
			default:
				throw new ArgumentException(StringTable.GetString(1247151939));
		}
	}

	internal override void Layout()
	{
		foreach (FormFieldBase child in limit.GetChildren())
		{
			child.ComputeFontSize();
			// Each limit child gets the size from ComputeFontSize(0.72f) on this node before
			// base.Layout measures it.
			child.SetFontSize(this.ComputeFontSize(0.72f));
		}
		base.Layout();
		// With the limit on top, the baseline sits below it: a limit 10 high and an argument
		// ascent of 12 give 22. For a lower limit, only the argument's ascent counts.
		Ascent = isLowerLimit ? argument.Ascent : limit.GetSize().Height + argument.Ascent;
	}

	internal void AddArgument(FormFieldBase element)
	{
		argument.AddElement(element);
	}

	internal void AddLimit(FormFieldBase element)
	{
		limit.AddElement(element);
	}
}
