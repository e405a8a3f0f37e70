/*
 * Walks a document and records whether it meets a footnote of type Footnote or any form field. The
 * walk stops at the end of the given section, so later sections are not visited. Both flags are
 * only ever set to true, so reusing one instance keeps earlier results.
 */
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Notes;

internal sealed class NoteAndFormFieldVisitor : DocumentVisitor
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool hasFootnote;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool hasFormField;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly Section section;

	internal NoteAndFormFieldVisitor(Section section)
	{
		this.section = section;
	}

	public override VisitorAction VisitSectionEnd(Section section)
	{
		// Sections other than the target continue the walk through the base handler.
		if (section == this.section)
		{
			return VisitorAction.Stop;
		}
		return base.VisitSectionEnd(section);
	}

	public override VisitorAction VisitFootnoteStart(Footnote footnote)
	{
		// Other footnote types do not set the flag.
		if (footnote.FootnoteType == FootnoteType.Footnote)
		{
			SetHasFootnote(true);
		}
		return base.VisitFootnoteStart(footnote);
	}

	public override VisitorAction VisitFormField(FormField formField)
	{
		SetHasFormField(true);
		return base.VisitFormField(formField);
	}

	internal bool HasFootnote()
	{
		return hasFootnote;
	}

	private void SetHasFootnote(bool value)
	{
		hasFootnote = value;
	}

	internal bool HasFormField()
	{
		return hasFormField;
	}

	private void SetHasFormField(bool value)
	{
		hasFormField = value;
	}
}
