/*
 * Wraps a spreadsheet comment shape as a NumberStyleBase item. The constructor wraps the shape's
 * text body in a TextParagraphSource and takes the row and column from the comment's cell.
 * ItemName and GetChildChanges both read the paragraphs of that body through Style(). Most other
 * members only store or return a field.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal sealed class CommentShapeAdapter : NumberStyleBase
{
    private readonly Aspose.Cells.Drawing.CommentShape comment;
    private GalnoRas.Comparison.Result.Rectangle bounds;
    private string styleName;
    private int index;
    private int row;
    private int column;
    private IShapeStyle target;
    private ITextBody style;

    internal CommentShapeAdapter(Aspose.Cells.Drawing.CommentShape comment)
    {
        this.comment = comment;
        // Style() has to be set here, because ItemName and GetChildChanges call
        // Style().GetParagraphs() and would fail on a null body.
        SetStyle(new TextParagraphSource(((Aspose.Cells.Drawing.Shape)this.comment).TextBody));
        Row(comment.Comment.Row);
        Column(comment.Comment.Column);
        // Every adapter starts with its own empty style change list.
        StyleChanges(new List<GalnoRas.Comparison.Result.StyleChangeInfo>());
    }

    internal override GalnoRas.Comparison.Result.Rectangle Bounds()
    {
        return bounds;
    }

    internal override void SetBounds(GalnoRas.Comparison.Result.Rectangle value)
    {
        bounds = value;
    }

    internal override string StyleName()
    {
        return styleName;
    }

    internal override void SetStyleName(string value)
    {
        styleName = value;
    }

    internal override int Index()
    {
        return index;
    }

    internal override void SetIndex(int value)
    {
        index = value;
    }

    internal sealed override int Row()
    {
        return row;
    }

    internal sealed override void Row(int value)
    {
        row = value;
    }

    internal sealed override int Column()
    {
        return column;
    }

    internal sealed override void Column(int value)
    {
        column = value;
    }

    internal override IShapeStyle Target()
    {
        return target;
    }

    internal override void SetTarget(IShapeStyle value)
    {
        target = value;
    }

    internal sealed override ITextBody Style()
    {
        return style;
    }

    internal sealed override void SetStyle(ITextBody value)
    {
        style = value;
    }

    internal override string ItemName()
    {
        ItemBase[] array = Style().GetParagraphs();
        // With no paragraph array the name is null, not an empty string, so callers can tell a
        // missing body from an empty one.
        if (array == null)
        {
            return null;
        }

        StringBuilder stringBuilder = new StringBuilder(((Aspose.Cells.Drawing.Shape)comment).Type.ToString());
        ItemBase[] array2 = array;
        foreach (ItemBase item in array2)
        {
            stringBuilder.Append(item.ItemName() + " ");
        }

        // The result joins the comment object's runtime type name, the shape's Type, then each
        // paragraph name followed by a space, with nothing between the first two; for runtime type
        // T, shape type S and paragraphs a and b it is "TSa b ".
        return (((object)comment).GetType()?.ToString()) + stringBuilder.ToString();
    }

    internal override void SetItemName(string value)
    {
        // The name is always derived from the shape, so any attempt to set it throws.
        throw new InvalidOperationException("Failed to set TableText property value.");
    }

    internal override string Label()
    {
        return "Comment";
    }

    internal override object Value()
    {
        return comment;
    }

    internal override string Description()
    {
        return ((object)comment).GetType().ToString();
    }

    internal override List<ChangeStateBase> GetChildChanges()
    {
        List<ChangeStateBase> list = new List<ChangeStateBase>();
        ItemBase[] array = Style().GetParagraphs();
        if (array == null)
        {
            return list;
        }

        foreach (ItemBase item in array)
        {
            // The cast throws InvalidCastException if a paragraph is not a ChangeStateBase.
            list.Add((ChangeStateBase)item);
        }

        return list;
    }
}
