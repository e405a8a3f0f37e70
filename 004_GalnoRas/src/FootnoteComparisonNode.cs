/*
 * Wraps a Footnote as a node in a list of comparison nodes. The constructor stores the footnote
 * type's string as the label and a ComparisonFootNoteStyle built from the same footnote as the
 * style. GetText builds a summary from the label followed by the text of each child change, then
 * caches it. Later changes to the label or to the children are therefore not reflected.
 */
using System.Collections;
using System.Text;
using ZenbeMex.Notes;
using GalnoRas.Comparison.Words.Styles;

internal sealed class FootnoteComparisonNode : ComparisonNodeList, BookmarkItem, IChangeGroup, IStyledChange, IEnumerable
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string summaryText;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string _type;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private IComparisonStyle2 _style;

    internal FootnoteComparisonNode(Footnote change)
        : base(change)
    {
        // The label is the enum value's name as produced by ToString.
        string type = change.FootnoteType.ToString();
        this.SetLabel(type);
        this.Element = new ComparisonFootNoteStyle(change);
    }

    public string GetLabel()
    {
        return this._type;
    }

    public void SetLabel(string value)
    {
        this._type = value;
    }

    internal sealed override IComparisonStyle2 Element
    {
        get { return this._style; }
        set { this._style = value; }
    }

    public override string GetText()
    {
        // A null field means the summary has not been built yet. For example, label "X" with
        // children whose texts are "a" and "b" gives "Xab", and every later call returns that same
        // string.
        if (this.summaryText == null)
        {
            StringBuilder result = new StringBuilder();
            IStyledChange[] children = this.GetChildChanges(false);

            // The label comes first and the children follow in array order, with no separators
            // between them.
            result.Append(this.GetLabel());
            for (int i = 0; i < children.Length; i++)
            {
                result.Append(children[i].GetText());
            }

            this.summaryText = result.ToString();
        }

        return this.summaryText;
    }
}
