/*
 * Models one changed paragraph in a comparison result as a mutable record of get/set pairs, plus a
 * list of style-change rows that supply its text. The constructor installs non-null defaults, so
 * rows, layout, formatting and style changes can be read right away. Caption, tags and root start
 * null until they are set. GetText and Clone both walk the row list, so they need Rows to hold a
 * list.
 */
using System;
using System.Collections.Generic;
using ASTask=PribeVik;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;
using GalnoRas.Comparison.Pdf.Styles;

internal sealed class ChangeSet : IRecordSet, ChangeElement, ICloneable
{
    private ComparisonStateBase formatting;
    private ChangeType changeType;
    private ShapeStyleBase layout;
    private int depth;
    private StyleChangeInfo[] styleChanges;
    private string caption;
    private List<string> tags;
    private double weight;
    private double coverage;
    private double score;
    private Alignment3 root;
    private bool isExpanded;
    private bool isSelected;
    private List<StyleChangeBase> rows;

    /// <summary>
    /// Defaults are an empty row list, NotModified, an all-zero Quad layout, a fresh paragraph
    /// style and an empty style-change array; numeric fields stay 0 and both flags stay false.
    /// </summary>
    internal ChangeSet()
    {
        SetRows(new List<StyleChangeBase>());
        SetChangeType(ChangeType.NotModified);
        SetLayout(new Quad(0d, 0d, 0d, 0d));
        SetFormatting(new ComparisonParagraphStyle());
        SetStyleChanges(new StyleChangeInfo[0]);
        IsExpanded(false);
    }

    public ComparisonStateBase GetFormatting()
    {
        return formatting;
    }

    public void SetFormatting(ComparisonStateBase value)
    {
        formatting = value;
    }

    /// <summary>
    /// The kind string is a constant, the same for every instance whatever its state.
    /// </summary>
    public string GetElementKind()
    {
        return "Paragraph";
    }

    public ChangeType GetChangeType()
    {
        return changeType;
    }

    public void SetChangeType(ChangeType value)
    {
        changeType = value;
    }

    public ShapeStyleBase GetLayout()
    {
        return layout;
    }

    public void SetLayout(ShapeStyleBase value)
    {
        layout = value;
    }

    public int GetDepth()
    {
        return depth;
    }

    public void SetDepth(int value)
    {
        depth = value;
    }

    public StyleChangeInfo[] GetStyleChanges()
    {
        return styleChanges;
    }

    public void SetStyleChanges(StyleChangeInfo[] value)
    {
        styleChanges = value;
    }

    public string GetCaption()
    {
        return caption;
    }

    public void SetCaption(string value)
    {
        caption = value;
    }

    public List<string> GetTags()
    {
        return tags;
    }

    public void SetTags(List<string> value)
    {
        tags = value;
    }

    public double Weight()
    {
        return weight;
    }

    public void SetWeight(double value)
    {
        weight = value;
    }

    public double Coverage()
    {
        return coverage;
    }

    public void SetCoverage(double value)
    {
        coverage = value;
    }

    public double Score()
    {
        return score;
    }

    public void SetScore(double value)
    {
        score = value;
    }

    public Alignment3 Root()
    {
        return root;
    }

    public void SetRoot(Alignment3 value)
    {
        root = value;
    }

    public bool IsExpanded()
    {
        return isExpanded;
    }

    public void IsExpanded(bool value)
    {
        isExpanded = value;
    }

    public bool IsSelected()
    {
        return isSelected;
    }

    public void IsSelected(bool value)
    {
        isSelected = value;
    }

    public List<StyleChangeBase> Rows()
    {
        return rows;
    }

    public void SetRows(List<StyleChangeBase> value)
    {
        rows = value;
    }

    /// <summary>
    /// Joins each row's Caption in list order with no separator, so with no rows the result is the
    /// empty string. Example: rows captioned "Ab" and "c" give "Abc".
    /// </summary>
    public string GetText()
    {
        string text = string.Empty;
        foreach (StyleChangeBase row in Rows())
        {
            text += row.Caption();
        }
        return text;
    }

    /// <summary>
    /// Scalar fields are copied by value. Root, the style-change array, layout and formatting are
    /// the same references as in the original, so changing their contents shows in both objects.
    /// Each row is replaced by its Tag() cast to StyleChangeBase; a Tag that is not a
    /// StyleChangeBase adds null to the copy's rows.
    /// </summary>
    public object Clone()
    {
        ChangeSet copy = new ChangeSet();
        copy.SetDepth(GetDepth());
        copy.SetRoot(Root());
        copy.SetStyleChanges(GetStyleChanges());
        copy.SetChangeType(GetChangeType());
        copy.IsExpanded(IsExpanded());
        copy.SetLayout(GetLayout());
        copy.SetFormatting(GetFormatting());
        copy.SetWeight(Weight());
        copy.SetCoverage(Coverage());
        copy.IsSelected(IsSelected());
        foreach (StyleChangeBase row in Rows())
        {
            copy.Rows().Add(row.Tag() as StyleChangeBase);
        }
        return copy;
    }
}
