/// <summary>
/// Collects placement values from sign options. Alignment, the two flags and all four margins come
/// from options that implement IAlignment. Top and left come from options that implement
/// IRectangle. Anything the options do not provide stays at zero or its default, and that includes
/// width and height, because the constructor never sets them.
/// </summary>
internal sealed class LayoutSettings {
    private GalnoRas.Signature.Domain.VerticalAlignment verticalAlignment;
    private GalnoRas.Signature.Domain.HorizontalAlignment horizontalAlignment;
    private bool mirrored;
    private bool inverted;
    private int rectTop;
    private int rectLeft;
    private int marginTop;
    private int marginLeft;
    private int marginBottom;
    private int marginRight;
    private int width;
    private int height;
    public LayoutSettings(GalnoRas.Signature.Options.SignOptions options) {
        GalnoRas.Signature.Domain.IAlignment alignment = options as GalnoRas.Signature.Domain.IAlignment;
        if (alignment != null) {
            this.VerticalAlignment(alignment.VerticalAlignment);
            this.HorizontalAlignment(alignment.HorizontalAlignment);
            // Mirrored records whether the alignment has a vertical alignment, and Inverted
            // whether it has a horizontal one.
            this.Mirrored(AlignmentMapper.HasVerticalAlignment(alignment));
            this.Inverted(AlignmentMapper.HasHorizontalAlignment(alignment));
            this.MarginTop(alignment.Margin.Top);
            this.MarginLeft(alignment.Margin.Left);
            this.MarginBottom(alignment.Margin.Bottom);
            this.MarginRight(alignment.Margin.Right);
        }
        GalnoRas.Signature.Domain.IRectangle rectangle = options as GalnoRas.Signature.Domain.IRectangle;
        if (rectangle != null) {
            this.RectTop(rectangle.Top);
            this.RectLeft(rectangle.Left);
        }
    }
    public GalnoRas.Signature.Domain.VerticalAlignment VerticalAlignment() {
        return this.verticalAlignment;
    }
    public void VerticalAlignment(GalnoRas.Signature.Domain.VerticalAlignment value) {
        this.verticalAlignment = value;
    }
    public GalnoRas.Signature.Domain.HorizontalAlignment HorizontalAlignment() {
        return this.horizontalAlignment;
    }
    public void HorizontalAlignment(GalnoRas.Signature.Domain.HorizontalAlignment value) {
        this.horizontalAlignment = value;
    }
    public bool Mirrored() {
        return this.mirrored;
    }
    public void Mirrored(bool value) {
        this.mirrored = value;
    }
    public bool Inverted() {
        return this.inverted;
    }
    public void Inverted(bool value) {
        this.inverted = value;
    }
    public int RectTop() {
        return this.rectTop;
    }
    public void RectTop(int value) {
        this.rectTop = value;
    }
    public int RectLeft() {
        return this.rectLeft;
    }
    public void RectLeft(int value) {
        this.rectLeft = value;
    }
    public int MarginTop() {
        return this.marginTop;
    }
    public void MarginTop(int value) {
        this.marginTop = value;
    }
    public int MarginLeft() {
        return this.marginLeft;
    }
    public void MarginLeft(int value) {
        this.marginLeft = value;
    }
    public int MarginBottom() {
        return this.marginBottom;
    }
    public void MarginBottom(int value) {
        this.marginBottom = value;
    }
    public int MarginRight() {
        return this.marginRight;
    }
    public void MarginRight(int value) {
        this.marginRight = value;
    }
    public int Width() {
        return this.width;
    }
    public void Width(int value) {
        this.width = value;
    }
    public int Height() {
        return this.height;
    }
    public void Height(int value) {
        this.height = value;
    }
}
