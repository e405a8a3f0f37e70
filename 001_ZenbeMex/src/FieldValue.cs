/*
 * Holds a field value whose content may come from a tree of node references, a literal text, a
 * table, or formula runs whose point texts are joined. SetTree marks the kind as Reference.
 * SetText and a non-null SetTable mark it as Literal, and SetText also clears the runs and fills
 * the text cache. GetText prefers the tree and otherwise falls back to the cached text built from
 * the runs.
 */
using System.Text;

internal sealed class FieldValue : PropertyHolderBase
{
    // Fields
    private ChartSourceKind mKind;
    private ChartFormulaBlock mRuns;
    private string mCachedText;
    private string mText;
    private BlockContainer2 mTree;
    private TextAndStyleHolder mTable;

    // Methods
    public FieldValue()
    {
    }

    internal FieldValue Clone()
    {
        // MemberwiseClone shares every field, so runs, tree and table are replaced with their own
        // Clone() results, and CloneProperties() is handed to the copy's TabStops.
        FieldValue newValue = (FieldValue)this.MemberwiseClone();
        if (mRuns != null)
            newValue.mRuns = mRuns.Clone();
        if (mTree != null)
            newValue.mTree = mTree.Clone();
        if (mTable != null)
            newValue.mTable = mTable.Clone();
        newValue.TabStops(this.CloneProperties());
        return newValue;
    }

    internal string GetText()
    {
        // The tree wins even when runs are set, and its items' texts are joined with no separator.
        if (GetTree() != null)
        {
            StringBuilder sb = new StringBuilder();
            foreach(NodeReference2 val in GetTree().GetItems())
                sb.Append(val.GetText());
            return sb.ToString();
        }
        else
            return BuildCachedText();
    }

    internal float GetNumber()
    {
        // NaN marks that there is no number; HasNumber tests the same condition.
        float number = float.NaN;
        if (GetFirstItem() != null && GetFirstItem().GetFormat().IsSet())
            number = (float)GetFirstItem().GetFormat().GetValue().GetSize().ToPoints();
        return number;
    }

    internal ChartSourceKind GetKind()
    {
        return mKind;
    }

    internal ChartFormulaBlock GetRuns()
    {
        return mRuns;
    }

    internal void SetRuns(ChartFormulaBlock runs)
    {
        mRuns = runs;
    }

    internal string BuildCachedText()
    {
        // Text is built only when the cache is not valid and runs exist. Null points are skipped
        // and the rest are joined by single spaces, so "a", null, "b" gives "a b".
        if (!StringHelper.IsValid(mCachedText) && (mRuns != null))
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < mRuns.GetPoints().GetCount(); i++)
            {
                DataPoint element = mRuns.GetPoints()[i];
                if (element != null)
                {
                    sb.Append(element.GetText());
                    sb.Append(' ');
                }
            }
            mCachedText = sb.ToString().Trim();
        }
        return mCachedText;
    }

    internal void SetText(string text)
    {
        mKind = ChartSourceKind.Literal;
        mText = text;
        mCachedText = text;
        mRuns = null;
    }

    internal string GetTextValue()
    {
        return mText;
    }

    internal BlockContainer2 GetTree()
    {
        return mTree;
    }

    internal void SetTree(BlockContainer2 tree)
    {
        mKind = ChartSourceKind.Reference;
        mTree = tree;
    }

    internal TextAndStyleHolder GetTable()
    {
        return mTable;
    }

    internal void SetTable(TextAndStyleHolder table)
    {
        mTable = table;
        if (mTable != null)
            mKind = ChartSourceKind.Literal;
    }

    internal bool HasNumber()
    {
        return GetFirstItem() != null && GetFirstItem().GetFormat().IsSet();
    }

    internal NodeReference2 GetFirstItem()
    {
        if (GetTree() != null && GetTree().GetItems().Count > 0 && GetTree().GetItems()[0] != null)
            return GetTree().GetItems()[0];
        return null;
    }
}
