/// <summary>
/// Clears formatting entries during a document walk. Each override passes the node's RunFormat to
/// RemoveAttributes and then returns the base visitor's result, so traversal continues as the base
/// decides. This covers paragraphs, field start, separator and end, form fields, office math, runs
/// and structured document tags. A structured document tag has both its fhbn() and fhbo() formats
/// cleared.
/// </summary>
internal sealed class MarkupLanguageVisitor : ZenbeMex.DocumentVisitor {
	public MarkupLanguageVisitor() {
	}

	public override ZenbeMex.VisitorAction VisitParagraphStart(ZenbeMex.Paragraph paragraph) {
		RemoveAttributes(paragraph.fhlv());
		return base.VisitParagraphStart(paragraph);
	}

	public override ZenbeMex.VisitorAction VisitFieldEnd(ZenbeMex.Fields.FieldEnd fieldEnd) {
		RemoveAttributes(fieldEnd.fgfg());
		return base.VisitFieldEnd(fieldEnd);
	}

	public override ZenbeMex.VisitorAction VisitFieldSeparator(ZenbeMex.Fields.FieldSeparator fieldSeparator) {
		RemoveAttributes(fieldSeparator.fgfg());
		return base.VisitFieldSeparator(fieldSeparator);
	}

	public override ZenbeMex.VisitorAction VisitFieldStart(ZenbeMex.Fields.FieldStart fieldStart) {
		RemoveAttributes(fieldStart.fgfg());
		return base.VisitFieldStart(fieldStart);
	}

	public override ZenbeMex.VisitorAction VisitFormField(ZenbeMex.Fields.FormField formField) {
		RemoveAttributes(formField.fgfg());
		return base.VisitFormField(formField);
	}

	public override ZenbeMex.VisitorAction VisitOfficeMathStart(ZenbeMex.Math.OfficeMath officeMath) {
		RemoveAttributes(officeMath.fhfd());
		return base.VisitOfficeMathStart(officeMath);
	}

	public override ZenbeMex.VisitorAction VisitRun(ZenbeMex.Run run) {
		RemoveAttributes(run.fgfg());
		return base.VisitRun(run);
	}

	public override ZenbeMex.VisitorAction VisitStructuredDocumentTagStart(
		ZenbeMex.Markup.StructuredDocumentTag sdt) {
		RemoveAttributes(sdt.fhbn());
		RemoveAttributes(sdt.fhbo());
		return base.VisitStructuredDocumentTagStart(sdt);
	}

	/// <summary>
	/// Calls bedi once for each of seven fixed keys. Every override uses this same set.
	/// </summary>
	private static void RemoveAttributes(RunFormat format) {
		format.bedi(830);
		format.bedi(810);
		format.bedi(825);
		format.bedi(840);
		format.bedi(820);
		format.bedi(835);
		format.bedi(815);
	}
}
