/// <summary>
/// Walks a document, recording whether it meets a regular footnote or any form field, and stops
/// when it reaches the end of the section given to the constructor. The flags only go from false to
/// true and are never reset, so a reused visitor keeps earlier results.
/// </summary>
internal sealed class SectionScopeVisitor : ZenbeMex.DocumentVisitor
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool footnoteSeen;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool formFieldSeen;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly ZenbeMex.Section lastSection;

    internal SectionScopeVisitor(ZenbeMex.Section section) => this.lastSection = section;

    /// <summary>
    /// Uses reference identity, so only that exact section object stops the walk, at its end; other
    /// footnote types elsewhere leave the footnote flag unchanged.
    /// </summary>
    public override ZenbeMex.VisitorAction VisitSectionEnd(ZenbeMex.Section section) => object.ReferenceEquals((object) section, (object) this.lastSection) ? ZenbeMex.VisitorAction.Stop : base.VisitSectionEnd(section);

    public override ZenbeMex.VisitorAction VisitFootnoteStart(ZenbeMex.Notes.Footnote footnote)
    {
        if (footnote.FootnoteType == ZenbeMex.Notes.FootnoteType.Footnote)
            this.SetFootnoteSeen(true);
        return base.VisitFootnoteStart(footnote);
    }

    public override ZenbeMex.VisitorAction VisitFormField(ZenbeMex.Fields.FormField formField)
    {
        this.SetFormFieldSeen(true);
        return base.VisitFormField(formField);
    }

    internal bool IsFootnoteSeen() => this.footnoteSeen;

    private void SetFootnoteSeen(bool value) => this.footnoteSeen = value;

    internal bool IsFormFieldSeen() => this.formFieldSeen;

    private void SetFormFieldSeen(bool value) => this.formFieldSeen = value;
}
