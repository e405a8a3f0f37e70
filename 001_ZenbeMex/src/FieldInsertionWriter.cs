/*
 * Collects text items for a field into a FieldState while forwarding each one to a FieldWriter2
 * built on the same DocumentBuilder. The argument looked up in the constructor picks the
 * FieldKind. SetSecondaryMode switches which of the state's two lists new items join.
 * InsertPendingNode then emits one empty Run carrying the state when both lists hold items, and
 * otherwise defers to the writer.
 */
using ZenbeMex;

internal sealed class FieldInsertionWriter
{
	private readonly DocumentBuilder builder;

	private readonly FieldState state;

	private readonly FieldWriter2 writer;

	private bool secondaryMode;

	internal FieldInsertionWriter(DocumentBuilder builder, ArgumentSet arguments, bool flag)
	{
		this.builder = builder;
		writer = new FieldWriter2(this.builder, flag, false);
		secondaryMode = false;
		state = new FieldState();
		string value = arguments.byxv(StringTable.cgza(1247611961));
		if (value == StringTable.cgza(1247159308) || value == StringTable.cgza(1247037715) || value == StringTable.cgza(1247610350))
		{
			state.ehsy = FieldKind.First;
		}
		else if (value == StringTable.cgza(1247104941))
		{
			state.ehsy = FieldKind.Fourth;
		}
		else if (value == StringTable.cgza(1247259727))
		{
			state.ehsy = FieldKind.Fifth;
		}
		else if (value == StringTable.cgza(1247610397))
		{
			state.ehsy = FieldKind.Second;
		}
		else
		{
			// Any value not matched above falls to FieldKind.Third.
			state.ehsy = FieldKind.Third;
		}
	}

	internal void InsertPendingNode()
	{
		if (state.ehtl().ahht() > 0 && state.ehtk().ahht() > 0)
		{
			Run run = new Run(builder.Document, string.Empty, builder.fdgm());
			run.fgfg().eekw(885, state);
			builder.InsertNode(run);
		}
		else
		{
			writer.aajt();
		}
	}

	internal void AddItem(string text, RunFormat format, FieldOptions options, bool flag)
	{
		if (secondaryMode)
		{
			FieldItem item = new FieldItem();
			item.ezai = text;
			item.ezaj = format;
			state.ehtk().ahhp(item);
			state.ehsz = format.dhda();
		}
		else
		{
			FieldItem item2 = new FieldItem();
			item2.ezai = text;
			item2.ezaj = format;
			state.ehtl().ahhp(item2);
			// Items in the first list update both ehta and ehtb from the format, while items in
			// the second set only ehsz.
			state.ehta = (state.ehtb = format.dhda());
		}
		writer.aajt(text, format, options, flag, null);
	}

	internal bool IsSecondaryMode()
	{
		return secondaryMode;
	}

	internal void SetSecondaryMode(bool value)
	{
		secondaryMode = value;
	}

	internal bool IsStartOpen()
	{
		return writer.aaju();
	}

	internal bool IsEndOpen()
	{
		return writer.aajv();
	}
}
