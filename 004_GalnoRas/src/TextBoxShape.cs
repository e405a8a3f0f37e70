/*
 * Wraps an Aspose.Cells text box as a comparable item. Its paragraphs supply the style, the item
 * name and the child items, and its rendered image supplies the bytes. The constructor sets up a
 * paragraph source, a shape style and an empty style-change list. The other fields are plain
 * storage filled through their setters.
 */
using System;

using Aspose.Cells.Drawing;

internal sealed class TextBoxShape : BinaryBlockBase
{
    private readonly TextBox textBox;

    private string styleName;

    private IShapeStyle target;

    private ITextBody style;

    private GalnoRas.Comparison.Result.Rectangle bounds;

    private int index;

    internal TextBoxShape(TextBox textBox)
    {
        this.textBox = textBox;
        this.SetStyle(new TextParagraphSource(textBox.TextBody));
        this.SetTarget(new GalnoRas.Comparison.Cells.Style.ShapeStyle(textBox));
        this.StyleChanges(new System.Collections.Generic.List<GalnoRas.Comparison.Result.StyleChangeInfo>());
    }

    internal override string GetStyleName() => this.styleName;

    internal override void SetStyleName(string styleName)
    {
        this.styleName = styleName;
    }

    internal sealed override IShapeStyle Target() => this.target;

    internal sealed override void SetTarget(IShapeStyle target)
    {
        this.target = target;
    }

    internal sealed override ITextBody Style() => this.style;

    internal sealed override void SetStyle(ITextBody style)
    {
        this.style = style;
    }

    internal override GalnoRas.Comparison.Result.Rectangle Bounds() => this.bounds;

    internal override void SetBounds(GalnoRas.Comparison.Result.Rectangle bounds)
    {
        this.bounds = bounds;
    }

    internal override int Index() => this.index;

    internal override void SetIndex(int index)
    {
        this.index = index;
    }

    internal override string ItemName()
    {
        var paragraphs = this.Style().GetParagraphs();
        // When the first paragraph has a non-empty name, the result is the text box type followed
        // by each paragraph's name and a space, with no separator after the type. Otherwise the
        // name is built from the rendered JPEG image.
        if (paragraphs[0].ItemName().Length > 0)
        {
            var result = new System.Text.StringBuilder(this.textBox.Type.ToString());
            foreach (var cell in paragraphs)
            {
                result.Append(cell.ItemName() + " ");
            }

            return result.ToString();
        }
        else
        {
            var stream = new System.IO.MemoryStream();
            this.textBox.ToImage(stream, ImageType.Jpeg);
            var bytes = stream.GetBuffer();
            stream.Dispose();
            var strBytes = "few bytes";
            // Only the first 20 bytes are decoded as UTF-8 text. A buffer of 20 bytes or fewer
            // gives the fixed text "few bytes" instead.
            if (bytes.Length > 20)
            {
                var data = new byte[20];
                Array.Copy(bytes, data, 20);
                strBytes = System.Text.Encoding.UTF8.GetString(data);
            }

            return "Formula " + strBytes;
        }
    }

    internal override void SetItemName(string itemName)
    {
        // The name is always derived from the text box, so setting it is always rejected.
        throw new InvalidOperationException("Failed to set TableText property value.");
    }

    public override byte[] Bytes()
    {
        var stream = new System.IO.MemoryStream();
        // This renders PNG, while ItemName renders JPEG. ToArray returns a new array holding
        // exactly the written bytes.
        this.textBox.ToImage(stream, ImageType.Png);
        var bytes = stream.ToArray();
        stream.Dispose();
        return bytes;
    }

    internal override string Label() => nameof(TextBox);

    internal override object Value() => this.textBox;

    internal override System.Collections.Generic.List<ChangeStateBase> GetChildItems()
    {
        var docItems = new System.Collections.Generic.List<ChangeStateBase>();
        var paragraphs = this.Style().GetParagraphs();
        // A null paragraph list gives an empty list rather than null.
        if (paragraphs == null)
        {
            return docItems;
        }

        // Each paragraph is cast to ChangeStateBase as it is added.
        foreach (ChangeStateBase part in paragraphs)
        {
            docItems.Add(part);
        }

        // A text box whose only child item is a single line break is treated as having no
        // children.
        if (docItems.Count == 1 && docItems[0].ItemName() == Environment.NewLine)
        {
            return new System.Collections.Generic.List<ChangeStateBase>();
        }

        return docItems;
    }

    /// <summary>
    /// Returns the runtime type name of the wrapped object, not the shape's Type property that
    /// ItemName uses.
    /// </summary>
    internal override string Description() => this.textBox.GetType().ToString();
}
