/// <summary>
/// Writes datetime rules: every call adds datetime and a 36-point width. Unless skipType is set, it
/// then adds a type rule, followed by a second type rule chosen from the tree's "datetime-subtype"
/// value.
/// </summary>
internal sealed class RelationWriter : AttributeWriterBase
{
	internal RelationWriter(bool skipType)
	{
		this.skipType = skipType;
	}

	protected override void WriteRelations(IEditableNameTree tree, AttributeBuilder builder)
	{
		builder.crqa(new RuleEntry("datetime", Value2.TextSymbol058));
		builder.crqa(new RuleEntry("width", new CssLength(36.0, LengthUnit.Point)));
		if (this.skipType)
		{
			return;
		}
		builder.crqa(new RuleEntry("type", Value2.ezon));
		// A subtype other than date, datetime, day, month or year, or a missing one, adds no
		// second type rule.
		string text = ((INameTree)tree).agtp("datetime-subtype");
		if (text == "date")
		{
			builder.crqa(new RuleEntry("type", Value2.ezon));
		}
		else if (text == "datetime")
		{
			builder.crqa(new RuleEntry("type", Value2.TextSymbol074));
		}
		else if (text == "day")
		{
			builder.crqa(new RuleEntry("type", Value2.TextSymbol075));
		}
		else if (text == "month")
		{
			builder.crqa(new RuleEntry("type", Value2.ezor));
		}
		else if (text == "year")
		{
			builder.crqa(new RuleEntry("type", Value2.ezos));
		}
	}

	private readonly bool skipType;
}
