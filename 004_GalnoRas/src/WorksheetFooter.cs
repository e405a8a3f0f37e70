using System;
using System.Collections.Generic;
using GalnoRas.Comparison.Result;
using Aspose.Cells.Drawing;

/// <summary>
/// Presents one footer section of an Aspose.Cells worksheet as a comparison item: the constructor
/// reads that section's footer text and picture, wraps the text in a single ComparisonRunItem box,
/// and caches the joined box text. Bounds, offset, text and format are plain settable state for
/// later layout and styling.
/// </summary>
internal sealed class WorksheetFooter : FooterItem
{
    private readonly BoxMetrics[] boxes;

    private readonly Picture picture;

    private GalnoRas.Comparison.Result.Rectangle bounds;

    private int offset;

    private readonly int pageNumber;

    private string text;

    private IShapeStyle format;

    internal WorksheetFooter(global::Aspose.Cells.Worksheet worksheet, int index)
    {
        // index is passed as the section to GetFooter and GetPicture, where false picks the footer
        // picture rather than the header picture, and PageNumber returns this same value.
        pageNumber = index;
        boxes = CreateBoxes(worksheet.PageSetup.GetFooter(index));
        picture = worksheet.PageSetup.GetPicture(false, index);
        // Runs after boxes is set, since JoinBoxText reads it; with one box, the text equals that
        // box's ItemName.
        SetText(JoinBoxText());
        StyleChanges(new List<StyleChangeInfo>());
    }

    internal override Picture Picture()
    {
        return picture;
    }

    internal override GalnoRas.Comparison.Result.Rectangle Bounds()
    {
        return bounds;
    }

    internal override void SetBounds(GalnoRas.Comparison.Result.Rectangle value)
    {
        bounds = value;
    }

    internal override int Offset()
    {
        return offset;
    }

    internal override void SetOffset(int value)
    {
        offset = value;
    }

    internal sealed override int PageNumber()
    {
        return pageNumber;
    }

    internal sealed override string Text()
    {
        return text;
    }

    internal sealed override void SetText(string value)
    {
        text = value;
    }

    internal override IShapeStyle Format()
    {
        return format;
    }

    internal override void SetFormat(IShapeStyle value)
    {
        format = value;
    }

    internal override string Section()
    {
        return "Footer";
    }

    private static BoxMetrics[] CreateBoxes(string footer)
    {
        List<BoxMetrics> list = new List<BoxMetrics>();
        list.Add(new ComparisonRunItem(footer));
        return list.ToArray();
    }

    private string JoinBoxText()
    {
        string result = string.Empty;
        BoxMetrics[] array = boxes;
        foreach (BoxMetrics box in array)
        {
            result += box.ItemName();
        }
        return result;
    }

    internal override object Metadata()
    {
        return null;
    }

    /// <summary>
    /// Returns a new list on each call, holding the same box objects, so adding to it does not
    /// change the footer's boxes.
    /// </summary>
    internal override List<ChangeStateBase> GetChildren()
    {
        List<ChangeStateBase> list = new List<ChangeStateBase>();
        BoxMetrics[] array = boxes;
        foreach (BoxMetrics item in array)
        {
            list.Add(item);
        }
        return list;
    }
}
