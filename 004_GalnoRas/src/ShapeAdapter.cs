/*
 * Wraps a spreadsheet drawing shape as a comparison resource, giving access to its text
 * paragraphs, style and position through the base class's accessors. The constructor sets up a
 * paragraph source over the shape's text body and a shape style. Name, index and bounds stay unset
 * until a caller assigns them.
 */
using System;
using System.Collections.Generic;
using Aspose.Cells.Drawing;
using GalnoRas.Comparison.Cells.Style;
using GalnoRas.Comparison.Result;

/// <summary>
/// Shape representation
/// </summary>
internal sealed class ShapeAdapter : ResourceBase2
{
    private readonly Shape shape;
    private string id;
    private int pageNumber;
    private IShapeStyle styleStorage;
    private Rectangle rectangle;
    private ITextBody text;

    internal ShapeAdapter(Shape shape)
    {
        this.shape = shape;
        this.SetStyle(new TextParagraphSource(this.shape.TextBody));
        this.SetTarget(new ShapeStyle(shape));
        this.StyleChanges(new List<StyleChangeInfo>());
    }

    internal override string StyleName() => this.id;

    internal override void SetStyleName(string value) => this.id = value;

    internal override int Index() => this.pageNumber;

    internal override void SetIndex(int value) => this.pageNumber = value;

    internal sealed override IShapeStyle Target() => this.styleStorage;

    internal sealed override void SetTarget(IShapeStyle value) => this.styleStorage = value;

    internal override Rectangle Bounds() => this.rectangle;

    internal override void SetBounds(Rectangle value) => this.rectangle = value;

    internal sealed override ITextBody Style() => this.text;

    internal sealed override void SetStyle(ITextBody value) => this.text = value;

    /// <summary>
    /// Joins each paragraph's ItemName, each followed by a space, so paragraphs "A" and "B" give "A
    /// B ". With no paragraph list the result is null rather than an empty string.
    /// </summary>
    internal override string ItemName()
    {
        var items = this.Style().GetParagraphs();
        var str = new System.Text.StringBuilder();
        if (items == null)
        {
            return null;
        }

        foreach (var obj in items)
        {
            str.Append(obj.ItemName() + " ");
        }

        return str.ToString();
    }

    /// <summary>
    /// The text is built from the paragraphs, so setting it directly always throws.
    /// </summary>
    internal override void SetItemName(string value) => throw new InvalidOperationException("Failed to set TableText property value.");

    internal override string Label() => "Shape";

    /// <summary>
    /// Returns the shape's runtime type name, so a subclass of Shape reports its own type.
    /// </summary>
    internal override string Description() => this.shape.GetType().ToString();

    internal override object Value() => this.shape;

    /// <summary>
    /// Each paragraph is cast to ItemBase and then to ChangeStateBase; an element of any other type
    /// throws InvalidCastException. A null paragraph list gives an empty list here, whereas
    /// ItemName returns null in that case.
    /// </summary>
    internal override List<ChangeStateBase> ChangeStates()
    {
        List<ChangeStateBase> fonts = new List<ChangeStateBase>();
        var paragraphs = this.Style().GetParagraphs();
        if (paragraphs == null)
        {
            return fonts;
        }

        foreach (ItemBase textPortion in paragraphs)
        {
            fonts.Add((ChangeStateBase)textPortion);
        }

        return fonts;
    }
}
