using System;
using System.Text;
using ZenbeMex;
using ZenbeMex.Tables;
internal class PlainTextVisitor : DocumentVisitor {
	private System.Text.StringBuilder builder;
	protected PlainTextVisitor() {
		builder = new System.Text.StringBuilder();
	}
	public override VisitorAction VisitCellEnd(Cell cell) {
		builder.Append('\u0007');
		return base.VisitCellEnd(cell);
	}
	public override VisitorAction VisitRowEnd(Row row) {
		builder.Append('\u0007');
		return base.VisitRowEnd(row);
	}
	public override VisitorAction VisitParagraphEnd(Paragraph paragraph) {
		if(!paragraph.IsEndOfCell && !paragraph.IsEndOfSection && paragraph.Count > 0) {
			builder.AppendLine();
		} 
		// A non-empty paragraph whose parent is a header or footer gets this extra line break as
		// well.
		if(paragraph.Count > 0 && paragraph.ParentNode != null && paragraph.ParentNode.NodeType==NodeType.HeaderFooter) {
			builder.AppendLine();
		} 
		return base.VisitParagraphEnd(paragraph);
	}
	public override VisitorAction VisitRun(Run run) {
		string text = run.Text.Replace(ResourceStrings.azv(844076600), string.Empty).Replace(ResourceStrings.azv(844076592), System.Environment.NewLine).Replace(ResourceStrings.azv(844073901), System.Environment.NewLine);
		builder.Append(text);
		return base.VisitRun(run);
	}
	public override VisitorAction VisitSectionStart(Section section) {
		if(section.PreviousSibling != null) {
			builder.AppendLine();
		} 
		return base.VisitSectionStart(section);
	}
	public string GetText() {
		return builder.ToString();
	}
	protected void ResetText() {
		builder = new System.Text.StringBuilder();
	}
}
