/*
 * Holds the comparison result for one table cell: its change type, layout, depth, style changes,
 * caption, tags, formatting, a list of record sets and two integers. Both constructors start from
 * an empty record-set list, a new ComparisonCellStyle, an empty style-change array and
 * NotModified. They differ only in where the layout and the two integers come from. Description
 * and Name build the same text from the record sets, one with a StringBuilder and one by string
 * concatenation.
 */
using System.Collections.Generic;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Pdf.Styles;
using GalnoRas.Comparison.Result;

/// <summary>
/// Represents which table cell was changed.
/// </summary>
internal sealed class CellDiff : IMetadataBlock, ChangeElement
{
    private ChangeType _changeType;
    private ShapeStyleBase _layout;
    private int _depth;
    private StyleChangeInfo[] _styleChangeInfo;
    private string _caption;
    private List<string> _tags;
    /// <summary>
    /// Record sets whose GetText results, joined in list order, form both Description and Name;
    /// this list is set in each constructor, so it is non-null until SetValues replaces it.
    /// </summary>
    private List<IRecordSet> _listComparisonInfo;
    /// <summary>
    /// Written by SetName and read by Count; the ParsedRange constructor fills it from range.Start.
    /// </summary>
    private int _count;
    private int _index;
    private ComparisonStateBase _formatting;

    /// <summary>
    /// Used when there is no range, so both integers start at zero.
    /// </summary>
    internal CellDiff(ShapeStyleBase layout)
    {
        this.SetValues(new List<IRecordSet>());
        this.SetLayout(layout);
        this.SetFormatting(new ComparisonCellStyle());
        this.SetStyleChanges(new StyleChangeInfo[0]);
        this.SetName(0);
        this.SetIndex(0);
        this.SetChangeType(ChangeType.NotModified);
    }

    /// <summary>
    /// The layout comes from range.Source; range.Start goes through SetName into the value Count
    /// returns, and range.End becomes Index.
    /// </summary>
    internal CellDiff(ParsedRange range)
    {
        this.SetValues(new List<IRecordSet>());
        this.SetLayout(range.Source);
        this.SetFormatting(new ComparisonCellStyle());
        this.SetStyleChanges(new StyleChangeInfo[0]);
        this.SetName(range.Start);
        this.SetIndex(range.End);
        this.SetChangeType(ChangeType.NotModified);
    }

    public string GetElementKind()
    {
        return "Cell";
    }

    public ChangeType GetChangeType()
    {
        return _changeType;
    }

    public void SetChangeType(ChangeType value)
    {
        _changeType = value;
    }

    public ShapeStyleBase GetLayout()
    {
        return this._layout;
    }

    public void SetLayout(ShapeStyleBase value)
    {
        this._layout = value;
    }

    public int GetDepth()
    {
        return this._depth;
    }

    public void SetDepth(int value)
    {
        this._depth = value;
    }

    public StyleChangeInfo[] GetStyleChanges()
    {
        return this._styleChangeInfo;
    }

    public void SetStyleChanges(StyleChangeInfo[] value)
    {
        this._styleChangeInfo = value;
    }

    public string GetCaption()
    {
        return this._caption;
    }

    public void SetCaption(string value)
    {
        this._caption = value;
    }

    public List<string> GetTags()
    {
        return this._tags;
    }

    public void SetTags(List<string> value)
    {
        this._tags = value;
    }

    public List<IRecordSet> Values()
    {
        return this._listComparisonInfo;
    }

    public void SetValues(List<IRecordSet> value)
    {
        this._listComparisonInfo = value;
    }

    public int Count()
    {
        return this._count;
    }

    public void SetName(int value)
    {
        this._count = value;
    }

    public int Index()
    {
        return this._index;
    }

    public void SetIndex(int value)
    {
        this._index = value;
    }

    public ComparisonStateBase GetFormatting()
    {
        return this._formatting;
    }

    public void SetFormatting(ComparisonStateBase value)
    {
        this._formatting = value;
    }

    /// <summary>
    /// Appends each record set's text with no separator; for example, texts "A" and "1" give "A1",
    /// and an empty list gives an empty string.
    /// </summary>
    public string Description()
    {
        System.Text.StringBuilder returnStr = new System.Text.StringBuilder();
        for (int i = 0; i < Values().Count; i++)
        {
            returnStr.Append(this.Values()[i].GetText());
        }
      return returnStr.ToString();
    }

    /// <summary>
    /// Gives the same result as Description, but builds it by repeated string concatenation.
    /// </summary>
    public string Name()
    {
        string messageStr = "";
        foreach (var infoObj in Values())
        {
            messageStr += infoObj.GetText();
        }

        return messageStr;
    }
}
