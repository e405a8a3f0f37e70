/*
 * Walks a document through the lcx base visitor, ignoring field separators and, for each form
 * field it meets, sending a data-loss warning to the warning sink before continuing the walk.
 */
using ZenbeMex;
using ZenbeMex.Fields;

internal sealed class FieldSkipVisitor : lcx
{
	private readonly mqa warningSink;

	internal FieldSkipVisitor(Document document, CssStyleWriter styleWriter, FieldEventSink eventSink, mqa warnings)
		: base(document, false, true, false, styleWriter, eventSink)
	{
		warningSink = warnings;
	}

	internal override void VisitFieldSeparator(FieldSeparator separator)
	{
	}

	internal override VisitorAction VisitFormField(FormField formField)
	{
		warningSink.enkg(WarningType.DataLoss, StringTable.cgza(1247375498));
		return VisitorAction.Continue;
	}
}
