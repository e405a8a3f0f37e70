/*
 * Adds four fields to a FormatMatch, which CopyFrom copies, Reset clears and CreateCopy carries
 * into a new instance. CheckNameFormat gives -1 when any of those fields is set, and otherwise
 * accepts the abds() string only if it contains no characters but '#', '.' and '0'.
 */
#nullable disable
internal sealed class NameToken : FormatMatch
{
    private string nameText;
    private string alternateText;
    private string description;
    private bool flagged;

    internal override FormatMatch CreateCopy()
    {
        NameToken copy = new NameToken();
        copy.CopyFrom((FormatMatch) this);
        return (FormatMatch) copy;
    }

    internal override void CopyFrom(FormatMatch source)
    {
        base.CopyFrom(source);
        // A source of another FormatMatch type copies only the base state and leaves these fields
        // as they were.
        if (!(source is NameToken token))
            return;
        this.nameText = token.nameText;
        this.alternateText = token.alternateText;
        this.description = token.description;
        this.flagged = token.flagged;
    }

    public override CellKind3 GetKind() => (CellKind3) 2;

    public override int CheckNameFormat()
    {
        // The scan runs from the last character and stops at the first other one. Example: "0.00"
        // and "##0" give 0, "#,##0" gives -1 at the comma; a null abds() result also gives 0.
        if (this.flagged || this.alternateText != null || this.nameText != null)
            return -1;
        string a = this.abds();
        if (a == null)
            return 0;
        for (int index = a.Length - 1; index > -1; --index)
        {
            char ch = a[index];
            if (ch != '#')
            {
                switch (ch)
                {
                    case '.':
                    case '0':
                        continue;
                    default:
                        return -1;
                }
            }
        }
        return 0;
    }

    internal override void Reset()
    {
        base.Reset();
        this.nameText = (string) null;
        this.alternateText = (string) null;
        this.description = (string) null;
        this.flagged = false;
    }

    internal void SetNameText(string value) => this.nameText = value;

    public string GetNameText() => this.nameText;

    internal void SetAlternateText(string value) => this.alternateText = value;

    public string GetAlternateText() => this.alternateText;

    internal void SetFlagged(bool value) => this.flagged = value;

    public bool IsFlagged() => this.flagged;

    internal void SetDescription(string value) => this.description = value;

    public string GetDescription() => this.description;
}
