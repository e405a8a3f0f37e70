/*
 * Updates a field by writing a new value at the field's end, through a DocumentBuilder opened on
 * the field's node. Before writing, it copies the formatting of the first visible inline after the
 * field start whose revision state matches the start's own. That way the new value looks like the
 * existing result. A plain string value is wrapped in a FieldFormat, and each public constructor
 * ends in the private one.
 */
using ZenbeMex;
using ZenbeMex.Fields;

internal sealed class FieldReplacer : FieldUpdateBase
{
	internal FieldReplacer(Field field, string value) : this(field, value, true)
	{
	}

	internal FieldReplacer(Field field, string value, bool flag) : this(field, new FieldFormat(FieldValue2.exmn(value), false), flag)
	{
	}

	internal FieldReplacer(Field field, FieldFormat format) : this(field, format, true)
	{
	}

	/// <summary>
	/// Only this constructor sets breakMode. The others leave it at the enum's default, which
	/// ApplyUpdate still passes to fczh.
	/// </summary>
	internal FieldReplacer(Field field, FieldFormat format, BreakMode breakMode) : this(field, format, true)
	{
		this.breakMode = breakMode;
	}

	private FieldReplacer(Field field, FieldFormat format, bool flag) : base(field, flag)
	{
		this.format = format;
	}

	protected override void ApplyUpdate()
	{
		DocumentBuilder documentBuilder = new DocumentBuilder(this.GetField().fewc());
		documentBuilder.fczh(this.breakMode);
		// The builder is moved to the field's End node, so the value is written there.
		this.ApplyStartFormatting(documentBuilder, this.GetField().End, this.GetField().Start);
		BidiFieldWriter.WriteFieldValue(this.GetField(), documentBuilder, this.format);
	}

	private void ApplyStartFormatting(DocumentBuilder documentBuilder, Node node, FieldStart fieldStart)
	{
		documentBuilder.MoveTo(node);
		bool startState = this.GetRevisionState(fieldStart);
		Node current = fieldStart;
		Inline inline;
		// Siblings are scanned forward from the field start. An inline is skipped if it is hidden
		// by IsVisibleContent or has a different revision state from the start.
		do
		{
			current = current.NextSibling;
			inline = (current as Inline);
			if (inline != null && NodeUtils.IsVisibleContent(inline) && this.GetRevisionState(inline) == startState)
			{
				break;
			}
		}
		while (current != null);
		// inline is non-null only after a break, because a loop that runs off the end leaves it
		// null. With no match, the builder keeps its formatting.
		if (inline != null)
		{
			documentBuilder.fczh(inline.ffyk(), true);
		}
	}

	private bool GetRevisionState(Inline inline)
	{
		// Fields for which fews() is false use the inline's own ffyi(). Otherwise the state comes
		// from the field's fewq().cjms().
		if (!this.GetField().fews())
		{
			return inline.ffyi();
		}
		return this.GetField().fewq().cjms().arxs(inline);
	}

	private readonly FieldFormat format;

	private readonly BreakMode breakMode;
}
