/*
 * Converts between AlignmentBaseline members and keyword strings stored in StringTable. ToString
 * maps each of the twelve members to a table entry. TryParse lower-cases its input and compares
 * it, in the same member order, against those same entries. Both directions therefore depend on
 * one shared set of string ids.
 */
using System;
using Aspose.Css.Model.Type;
internal sealed class AlignmentBaselineConverter : EnumConverterBase<AlignmentBaseline>
{
	public AlignmentBaselineConverter()
	{
	}

	/// <summary>
	/// A value outside the twelve cases, such as an integer cast to AlignmentBaseline, falls
	/// through the switch and throws ArgumentException.
	/// </summary>
	public override string ToString(AlignmentBaseline value)
	{
		switch (value)
		{
			case AlignmentBaseline.Baseline: return StringTable.GetString(1522928260);
			case AlignmentBaseline.UseScript: return StringTable.GetString(1522927055);
			case AlignmentBaseline.BeforeEdge: return StringTable.GetString(1522926974);
			case AlignmentBaseline.TextBeforeEdge: return StringTable.GetString(1522926952);
			case AlignmentBaseline.AfterEdge: return StringTable.GetString(1522926906);
			case AlignmentBaseline.TextAfterEdge: return StringTable.GetString(1522926869);
			case AlignmentBaseline.Central: return StringTable.GetString(1522926913);
			case AlignmentBaseline.Middle: return StringTable.GetString(1522926903);
			case AlignmentBaseline.Ideographic: return StringTable.GetString(1522926851);
			case AlignmentBaseline.Alphabetic: return StringTable.GetString(1522927101);
			case AlignmentBaseline.Hanging: return StringTable.GetString(1522927084);
			case AlignmentBaseline.Mathematical: return StringTable.GetString(1522927058);
		}
		throw new ArgumentException(StringTable.GetString(1522930929));
	}

	/// <summary>
	/// Never returns false: a string that matches no entry throws ArgumentException, and a null
	/// value throws NullReferenceException at ToLower.
	/// </summary>
	public override bool TryParse(string value, out AlignmentBaseline result)
	{
		// ToLower uses the current culture and == compares ordinally, so an input matches only if
		// it lowers to exactly the table entry; an entry holding upper-case letters could never
		// match.
		string text = value.ToLower();
		if (text == StringTable.GetString(1522928260))
		{
			result = AlignmentBaseline.Baseline;
			return true;
		}
		if (text == StringTable.GetString(1522927055))
		{
			result = AlignmentBaseline.UseScript;
			return true;
		}
		if (text == StringTable.GetString(1522926974))
		{
			result = AlignmentBaseline.BeforeEdge;
			return true;
		}
		if (text == StringTable.GetString(1522926952))
		{
			result = AlignmentBaseline.TextBeforeEdge;
			return true;
		}
		if (text == StringTable.GetString(1522926906))
		{
			result = AlignmentBaseline.AfterEdge;
			return true;
		}
		if (text == StringTable.GetString(1522926869))
		{
			result = AlignmentBaseline.TextAfterEdge;
			return true;
		}
		if (text == StringTable.GetString(1522926913))
		{
			result = AlignmentBaseline.Central;
			return true;
		}
		if (text == StringTable.GetString(1522926903))
		{
			result = AlignmentBaseline.Middle;
			return true;
		}
		if (text == StringTable.GetString(1522926851))
		{
			result = AlignmentBaseline.Ideographic;
			return true;
		}
		if (text == StringTable.GetString(1522927101))
		{
			result = AlignmentBaseline.Alphabetic;
			return true;
		}
		if (text == StringTable.GetString(1522927084))
		{
			result = AlignmentBaseline.Hanging;
			return true;
		}
		if (text == StringTable.GetString(1522927058))
		{
			result = AlignmentBaseline.Mathematical;
			return true;
		}
		throw new ArgumentException(StringTable.GetString(1522928160));
	}
}
