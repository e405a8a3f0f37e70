/*
 * Adapts a spreadsheet Picture to the comparison shape model. The constructor wraps the picture's
 * text body as the style, wraps the picture in a ShapeStyle as the target, and starts an empty
 * list of style changes. The remaining members either read from the picture or hold plain settable
 * state for bounds, index and style name.
 */
using Aspose.Cells.Drawing;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Text;
internal sealed class PictureShapeAdapter : ShapeElementBase {
    private readonly Picture picture;
    private IShapeStyle target;
    private ITextBody style;
    private string styleName;
    private GalnoRas.Comparison.Result.Rectangle bounds;
    private int index = default(int);
    internal PictureShapeAdapter(Picture picture)
        : base() {
        this.picture = picture;
        this.SetStyle(new TextParagraphSource(((Shape)picture).TextBody));
        this.SetTarget(new GalnoRas.Comparison.Cells.Style.ShapeStyle(picture));
        this.StyleChanges(new List<GalnoRas.Comparison.Result.StyleChangeInfo>());
    }

    public override byte[] Bytes() => this.picture.Data;
    internal override string Label() => "Picture";
    internal sealed override IShapeStyle Target() => this.target;

    internal sealed override void SetTarget(IShapeStyle value) => this.target = value;
    internal sealed override ITextBody Style() => this.style;

    internal sealed override void SetStyle(ITextBody value) => this.style = value;
    internal override string StyleName() => this.styleName;

    internal override void SetStyleName(string value) => this.styleName = value;
    internal override string Description() => this.picture.GetType().ToString();
    /// <summary>
    /// A picture has no child elements, so a new empty list is returned on every call.
    /// </summary>
    internal override List<ChangeStateBase> GetChildren() => new List<ChangeStateBase>();
    internal override object Value() => this.picture;
    /// <summary>
    /// Builds a label from the first 20 image bytes decoded as UTF-8. Data that is null, or 20
    /// bytes or shorter, keeps the fixed placeholder text.
    /// </summary>
    internal override string ItemName() {
        string imageText = "few bytes";
        byte[] imageBytes = this.picture.Data;
        if (imageBytes != null && imageBytes.Length > 20) {
            byte[] bytes = new byte[20];
            Array.Copy(imageBytes, bytes, 20);
            imageText = Encoding.UTF8.GetString(bytes);
        }

        return "Image " + imageText;
    }

    /// <summary>
    /// The item name is derived from the image data, so any attempt to set it throws.
    /// </summary>
    internal override void SetItemName(string value) => throw new InvalidOperationException("Failed to set TableText property value.");
    internal override GalnoRas.Comparison.Result.Rectangle Bounds() => this.bounds;

    internal override void SetBounds(GalnoRas.Comparison.Result.Rectangle value) => this.bounds = value;
    internal override int Index() => this.index;

    internal override void SetIndex(int value) => this.index = value;
}
