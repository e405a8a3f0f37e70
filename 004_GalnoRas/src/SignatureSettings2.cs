/// <summary>
/// Holds a signature's visibility, text, implementation, rotation and integer bounds, and exchanges
/// the bounds with shapes, pictures, images, barcodes and stamps. The Margins2-returning methods
/// pack top into Right, left into Top, height into Left and width into Bottom, and ApplyBounds
/// unpacks them with that same mapping. Other sources set the fields directly: a stamp uses its
/// upper-right corner as top and left, and an XImage always gives top and left 0. Floating values
/// are truncated by int casts. Null input returns null or leaves the fields unchanged, and
/// CopyBoundsTo pushes the four bounds onto a BaseSignature.
/// </summary>
internal sealed class SignatureSettings2
{
    private bool visible;
    private string text;
    private GalnoRas.Signature.Domain.TextSignatureImplementation implementation;
    private int top;
    private int left;
    private int height;
    private int width;
    private int? rotation;
    public bool Visible() { return this.visible; }
    public void Visible(bool value) { this.visible = value; }
    public string Text() { return this.text; }
    public void Text(string value) { this.text = value; }
    public GalnoRas.Signature.Domain.TextSignatureImplementation Implementation() { return this.implementation; }
    public void Implementation(GalnoRas.Signature.Domain.TextSignatureImplementation value) { this.implementation = value; }
    public int Top() { return this.top; }
    public void Top(int value) { this.top = value; }
    public int Left() { return this.left; }
    public void Left(int value) { this.left = value; }
    public int Height() { return this.height; }
    public void Height(int value) { this.height = value; }
    public int Width() { return this.width; }
    public void Width(int value) { this.width = value; }
    public int? Rotation() { return this.rotation; }
    internal void Rotation(int? value) { this.rotation = value; }
    internal Margins2 SetBoundsFromGeometryShape(Aspose.Slides.IGeometryShape shape)
    {
        Margins2 bounds = null;
        if (shape != null)
        {
            bounds = new Margins2();
            bounds.Right((int)shape.Y);
            bounds.Top((int)shape.X);
            bounds.Left((int)shape.Height);
            bounds.Bottom((int)shape.Width);
        }
        return bounds;
    }
    internal Margins2 SetBoundsFromCellsPicture(Aspose.Cells.Drawing.Picture picture)
    {
        Margins2 bounds = null;
        if (picture != null)
        {
            bounds = new Margins2();
            bounds.Right(picture.Y);
            bounds.Top(picture.X);
            bounds.Left(picture.Height);
            bounds.Bottom(picture.Width);
        }
        return bounds;
    }
    internal Margins2 SetBoundsFromXImage(DraneZo.XImage image)
    {
        Margins2 bounds = null;
        if (image != null)
        {
            bounds = new Margins2();
            bounds.Right(0);
            bounds.Top(0);
            bounds.Left(image.Height);
            bounds.Bottom(image.Width);
        }
        return bounds;
    }
    public void SetBoundsFromBarCode(Aspose.BarCode.BarCodeRecognition.BarCodeResult barCode)
    {
        System.Drawing.Rectangle rectangle;
        if (barCode?.Region != (Aspose.BarCode.BarCodeRecognition.BarCodeRegionParameters)null)
        {
            rectangle = barCode.Region.Rectangle;
            this.Top(rectangle.Top);
            rectangle = barCode.Region.Rectangle;
            this.Left(rectangle.Left);
            rectangle = barCode.Region.Rectangle;
            this.Height(rectangle.Height);
            rectangle = barCode.Region.Rectangle;
            this.Width(rectangle.Width);
        }
    }
    public void ApplyBounds(Margins2 bounds)
    {
        if (bounds != null)
        {
            this.Top(bounds.Right());
            this.Left(bounds.Top());
            this.Height(bounds.Left());
            this.Width(bounds.Bottom());
        }
    }
    public void SetBoundsFromCellsShape(ZenbeMex.Drawing.Shape shape)
    {
        if (shape != null)
        {
            this.Top((int)shape.Top);
            this.Left((int)shape.Left);
            this.Height((int)shape.Height);
            this.Width((int)shape.Width);
        }
    }
    public void SetBoundsFromShape(Aspose.Slides.IShape shape)
    {
        if (shape != null)
        {
            this.Top((int)shape.Y);
            this.Left((int)shape.X);
            this.Height((int)shape.Height);
            this.Width((int)shape.Width);
        }
    }
    public void SetBoundsFromCellsShape(Aspose.Cells.Drawing.Shape shape)
    {
        if (shape != null)
        {
            this.Top(shape.Y);
            this.Left(shape.X);
            this.Height(shape.Height);
            this.Width(shape.Width);
        }
    }
    public void SetBoundsFromStamp(DraneZo.Facades.StampInfo stamp)
    {
        if (stamp?.Rectangle != null)
        {
            this.Top((int)stamp.Rectangle.URY);
            this.Left((int)stamp.Rectangle.URX);
            this.Height((int)stamp.Rectangle.Height);
            this.Width((int)stamp.Rectangle.Width);
        }
    }
    public void CopyBoundsTo(GalnoRas.Signature.Domain.BaseSignature signature)
    {
        if (signature != null)
        {
            signature.Top = this.Top();
            signature.Left = this.Left();
            signature.Height = this.Height();
            signature.Width = this.Width();
        }
    }
}
