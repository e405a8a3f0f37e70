/*
 * Expands the padding shorthand into four separate declarations for the writer, each keeping the
 * important flag.
 */
using System.Collections.Generic;

internal sealed class PaddingValueParser : ParameterWriterBase
{
	public PaddingValueParser()
	{
	}

	public override string GetName()
	{
		return StringTable.GetString(1522936780);
	}

	public override CssProperty2 GetBreakKind()
	{
		return CssProperty2.Padding;
	}

	public override bool IsInherited()
	{
		return false;
	}

	public override void CollectBorderRules(StyleResolver resolver, IWriter writer, INodeTree node, bool important)
	{
		IList<INodeTree> values = OperandBase.DetachChain(node);
		// Missing values are filled as the CSS box shorthand rule does: one value a gives a a a a,
		// two values a b give a b a b, and three values a b c give a b c b. A fifth value is
		// rejected.
		switch (values.Count)
		{
			case 1:
				values.Add(values[0]);
				values.Add(values[0]);
				values.Add(values[0]);
				break;
			case 2:
				values.Add(values[0]);
				values.Add(values[1]);
				break;
			case 3:
				values.Add(values[1]);
				break;
		}
		if (values.Count > 4)
		{
			throw CreateKeyword(values[4]);
		}
		writer.Write(StringTable.GetString(1522936754), values[0], important);
		writer.Write(StringTable.GetString(1522936748), values[1], important);
		writer.Write(StringTable.GetString(1522936728), values[2], important);
		writer.Write(StringTable.GetString(1522936439), values[3], important);
	}
}
