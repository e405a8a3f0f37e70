/*
 * Wraps the header of one worksheet page as an item that takes part in comparison. The constructor
 * reads the header string and a picture for the given page index, then wraps the whole string as a
 * single text element. It stores the concatenated text of the elements as the item's text. Image
 * bounds, text style and scale keep their defaults until their setters are called. The section
 * index is the page index, and GetTextCollection returns the same elements cast to
 * ChangeStateBase.
 */
using Aspose.Cells.Drawing;
using GalnoRas.Comparison.Result;
using System;
using System.Collections.Generic;

/// <summary>
/// Represents the page Header.
/// </summary>
internal sealed class HeaderFooterSource : HeaderItem
{
    /// <summary>
    /// Holds exactly one element, built from the whole header string.
    /// </summary>
    private readonly BoxMetrics[] textElements;
    private readonly Picture picture;
    private GalnoRas.Comparison.Result.Rectangle imageBounds;
    private IShapeStyle textStyle;
    private int scale;
    private readonly int pageIndex;
    private string text;

    internal HeaderFooterSource(Aspose.Cells.Worksheet workSheet, int pageIndex)
    {
        this.pageIndex = pageIndex;
        this.textElements = GetTextElements(workSheet.PageSetup.GetHeader(pageIndex));
        this.picture = workSheet.PageSetup.GetPicture(true, pageIndex);
        // This must follow the assignment of textElements, which GetTotalText iterates. With the
        // single element, the stored text equals that element's ItemName.
        this.SetText(this.GetTotalText());
        // The style change list starts empty rather than null.
        this.StyleChangeInfoCollection = new List<StyleChangeInfo>();
    }

    internal override Picture GetPicture() => this.picture;

    internal override GalnoRas.Comparison.Result.Rectangle GetImageBounds() => this.imageBounds;

    internal override void SetImageBounds(GalnoRas.Comparison.Result.Rectangle value) => this.imageBounds = value;

    internal sealed override IShapeStyle GetTextStyle() => this.textStyle;

    internal sealed override void SetTextStyle(IShapeStyle value) => this.textStyle = value;

    internal override int GetScale() => this.scale;

    internal override void SetScale(int value) => this.scale = value;

    internal sealed override int GetSectionIndex() => this.pageIndex;

    internal sealed override string GetText() => this.text;

    internal sealed override void SetText(string value) => this.text = value;

    internal override string GetSectionName() => "Header";

    /// <summary>
    /// Returns array of header elements included in header text.
    /// </summary>
    /// <param name="text">Header or footer text value.</param>
    /// <returns>Returns array of text elements <see cref="BoxMetrics"/> included in header text.</returns>
    private static BoxMetrics[] GetTextElements(string text)
    {
        List<BoxMetrics> textFragments = new List<BoxMetrics>();
        // The header string is not split into fragments; it becomes one ComparisonRunItem.
        textFragments.Add(new ComparisonRunItem(text));
        return textFragments.ToArray();
    }

    /// <summary>
    /// Returns concatenated text from all header text elements.
    /// </summary>
    /// <returns>Returns concatenated text string.</returns>
    private string GetTotalText()
    {
        string totalText = String.Empty;
        foreach (BoxMetrics headerFooterText in this.textElements)
        {
            // Item names are joined with no separator, so two elements "A" and "B" would give
            // "AB".
            totalText += headerFooterText.ItemName;
        }

        return totalText;
    }

    internal override object GetPlaceholder()
    {
        return null;
    }

    internal override List<ChangeStateBase> GetTextCollection()
    {
        List<ChangeStateBase> textElements = new List<ChangeStateBase>();
        foreach (BoxMetrics headerFooterText in this.textElements)
        {
            // The cast throws InvalidCastException for any element that is not a ChangeStateBase.
            textElements.Add((ChangeStateBase)headerFooterText);
        }
        return textElements;
    }
}
