/*
 * Wraps one Aspose.Slides slide as a comparison element. The constructor fills every stored
 * property before use, clears the slide's animation sequences, wraps each shape and control into
 * childNodes, and takes its size from the presentation's slide size. GetSubItems separately builds
 * and caches its own wrapper list from the same shapes, and GetKey walks that list to join the
 * text and keys of its entries into one string.
 */
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;
using Aspose.Slides;
using Aspose.Slides.Animation;
using Aspose.Slides.Charts;
using Aspose.Slides.SmartArt;
using System;
using System.Collections.Generic;
using System.Drawing;
using GalnoRas.Comparison.Slides.Styles;

internal sealed class SlideItem : MeasuredElement
{
    private readonly ISlide _slide;

    internal SlideItem(ISlide slide)
    {
        WriteStyleTarget(new ComparisonSlideStyle(slide));
        WriteStyleChanges(new List<StyleChangeInfo>());
        // A slide number of zero or less is stored as ordinal 1; a slide numbered 4 keeps ordinal
        // 4.
        SetOrdinal(slide.SlideNumber > 0 ? slide.SlideNumber : 1);
        _slide = slide;
        // Both calls clear sequences on the wrapped slide itself, so the animations are removed
        // from the source presentation.
        _slide.Timeline.MainSequence.Clear();
        _slide.Timeline.InteractiveSequences.Clear();

        WriteChangeType(GalnoRas.Comparison.Options.ChangeType.None);
        SetAnnotations(new List<CachingItem>());
        WriteChildren(new List<ComparisonNode3>());
        // Must stay after _slide is assigned, since BuildVisualItems reads the slide's shapes and
        // controls through that field.
        BuildVisualItems();

        SetWidth(slide.Presentation.SlideSize.Size.Width);
        SetHeight(slide.Presentation.SlideSize.Size.Height);
        // Width and height must be set first because the bounds read them back; every slide of one
        // presentation gets the same rectangle at the origin.
        WriteBounds(new RectangleF(0, 0, GetWidth(), GetHeight()));
    }

    private List<StyleChangeInfo> _styleChanges;

    internal override List<StyleChangeInfo> ReadStyleChanges() => _styleChanges;

    internal override void WriteStyleChanges(List<StyleChangeInfo> value) => _styleChanges = value;

    internal override int GetSubItemCount()
    {
        // Reports the slide's number, e.g. 3 for the third slide, which does not depend on how
        // many entries GetSubItems returns.
        return _slide.SlideNumber;
    }

    private List<MeasureBase> _containerMembers;

    internal override List<MeasureBase> GetSubItems()
    {
        // The list is built on the first call only; shapes added to or removed from the slide
        // afterwards are not reflected.
        if (_containerMembers == null)
        {
            _containerMembers = new List<MeasureBase>();

            // Type tests run in this order and the first match wins; a shape matching none of them
            // gets the general ShapeComparisonItem.
            foreach (IShape shape in _slide.Shapes)
            {
                if (shape is IAutoShape)
                {
                    _containerMembers.Add(new ShapeItem((IAutoShape)shape));
                }
                else if (shape is ITable)
                {
                    _containerMembers.Add(new TableItem2((ITable)shape));
                }
                else if (shape is ISmartArt)
                {
                    _containerMembers.Add(new SmartArtItem((ISmartArt)shape));
                }
                else if (shape is IChart)
                {
                    _containerMembers.Add(new ChartComparisonItem((IChart)shape));
                }
                else if (shape is IPictureFrame)
                {
                    _containerMembers.Add(new PictureShapeChange((IPictureFrame)shape));
                }
                else
                {
                    _containerMembers.Add(new ShapeComparisonItem(shape));
                }
            }
        }

        return _containerMembers;
    }

    private List<CachingItem> _pageMembers;

    internal override List<CachingItem> GetAnnotations() => _pageMembers;

    internal override void SetAnnotations(List<CachingItem> value) => _pageMembers = value;

    private ChartTitleStyle _style;

    internal override ChartTitleStyle ReadStyleTarget() => _style;

    internal override void WriteStyleTarget(ChartTitleStyle value) => _style = value;

    public override string GetDisplayText() => "Slide";

    private GalnoRas.Comparison.Options.ChangeType _changeStatus;

    internal override GalnoRas.Comparison.Options.ChangeType ReadChangeType() => _changeStatus;

    internal override void WriteChangeType(GalnoRas.Comparison.Options.ChangeType value) => _changeStatus = value;

    private List<ComparisonNode3> _comparedBlocks;

    internal override List<ComparisonNode3> ReadChildren() => _comparedBlocks;

    internal override void WriteChildren(List<ComparisonNode3> value) => _comparedBlocks = value;

    internal override void AttachChild(ComparisonNode3 documentElement)
    {
        ReadChildren().Add(documentElement);
    }

    internal void BuildVisualItems()
    {
        // Uses the same shape mapping as GetSubItems but appends new wrappers to childNodes on
        // each call, followed by one ControlChangeItem per slide control; a second call would add
        // every item again.
        foreach (var shape in _slide.Shapes)
        {
            if (shape is IAutoShape)
            {
                childNodes.Add(new ShapeItem((IAutoShape)shape));
            }
            else if (shape is ITable)
            {
                childNodes.Add(new TableItem2((ITable)shape));
            }
            else if (shape is ISmartArt)
            {
                childNodes.Add(new SmartArtItem((ISmartArt)shape));
            }
            else if (shape is IChart)
            {
                childNodes.Add(new ChartComparisonItem((IChart)shape));
            }
            else if (shape is IPictureFrame)
            {
                childNodes.Add(new PictureShapeChange((IPictureFrame)shape));
            }
            else
            {
                childNodes.Add(new ShapeComparisonItem(shape));
            }
        }

        foreach (var ct in _slide.Controls)
        {
            childNodes.Add(new ControlChangeItem(ct));
        }
    }

    internal override object ReadSource()
    {
        return _slide;
    }

    internal override string GetKey()
    {
        var sBuilder = new System.Text.StringBuilder();

        // Entries are tested independently, so one matching several types contributes to each;
        // text parts and table cells add a space after each text, while binary and control items
        // append their keys with no separator. Two text shapes reading Title and Body give Title
        // Body followed by a trailing space.
        for (int j = 0; j < GetSubItems().Count; j++)
        {
            try
            {
                var element = GetSubItems()[j];
                if (element is TextStyleBase)
                {
                    var textMemberPart = (TextStyleBase)element;
                    if (textMemberPart.GetParagraphElement() != null)
                    {
                        sBuilder.Append(textMemberPart.GetParagraphElement().GetText());
                        sBuilder.Append(' ');
                    }
                }
                if (element is ChartDataBase)
                {
                    var tableShape = (ChartDataBase)element;
                    int x, y;

                    // Cells are read row by row, left to right within each row.
                    for (x = 0; x < tableShape.RowItems().Count; x++)
                    {
                        for (y = 0; y < tableShape.RowItems()[x].Count; y++)
                        {
                            sBuilder.Append(tableShape.RowItems()[x][y].GetParagraphElement().GetText());
                            sBuilder.Append(' ');
                        }
                    }
                }
                if (element is BinaryItemBase)
                {
                    sBuilder.Append((element as BinaryItemBase).GetKey());
                }
                if (element is ControlChangeItem)
                {
                    sBuilder.Append((element as ControlChangeItem).GetKey());
                }
            }
            catch
            {
                // The catch rethrows unchanged, so any failure from an element ends the whole key
                // build.
                throw;
            }
        }

        return sBuilder.ToString();

    }

    private RectangleF _rectangle;

    internal override RectangleF ReadBounds() => _rectangle;

    internal override void WriteBounds(RectangleF value) => _rectangle = value;
}
