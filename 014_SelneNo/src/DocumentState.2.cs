/// <summary>
/// Stores a set of per-document values behind get/set pairs that do nothing but read or replace a
/// field. The constructor gives every object-typed field except title and buffer a fresh instance
/// and seeds the matrix and color space, so a new state can be read without null checks on those
/// fields; title and buffer stay null and the numeric fields stay zero until a caller sets them.
/// </summary>
internal sealed class DocumentState
{
    private StringList2 layer;

    private ExportOptionsData styleSheet;

    private string title;

    private CodeTable brush;

    private int pageWidth;

    private int pageHeight;

    private DoubleArrayHolder matrix;

    private jco colorSpace;

    private int flags;

    private ggt pen;

    /// <summary>
    /// Starts at 0.0, because the constructor does not set it.
    /// </summary>
    private double opacity;

    private RenderState7 clipPath;

    private ObjectTable2 font;

    /// <summary>
    /// Null until SetBuffer is called; GetBuffer returns the array last stored, not a copy.
    /// </summary>
    private byte[] buffer;

    /// <summary>
    /// Initializes a new instance of the <see cref="DocumentState"/> class.
    /// </summary>
    public DocumentState()
    {
        // Each instance creates its own objects here, so two instances share these fields only if
        // a setter later makes them.
        this.layer = new StringList2();
        this.styleSheet = new ExportOptionsData();
        this.brush = new CodeTable();
        this.matrix = new DoubleArrayHolder();
        this.colorSpace = new jco();
        this.pen = new ggt();
        this.clipPath = new RenderState7();
        this.font = new ObjectTable2();
        // The six values 1, 0, 0, 1, 0, 0 are the identity in the common six-element affine
        // layout.
        this.matrix.SetValues(new double[] { 1d, 0d, 0d, 1d, 0d, 0d });
        // Passes a new four-element array of zeros.
        this.colorSpace.cjko(new double[4]);
    }

    public byte[] GetBuffer()
    {
        return this.buffer;
    }

    public void SetBuffer(byte[] value)
    {
        this.buffer = value;
    }

    public StringList2 GetLayer()
    {
        return this.layer;
    }

    /// <summary>
    /// Setters store the argument as given, with no check, so a getter can return null even for a
    /// field the constructor filled.
    /// </summary>
    public void SetLayer(StringList2 value)
    {
        this.layer = value;
    }

    public ExportOptionsData GetStyleSheet()
    {
        return this.styleSheet;
    }

    public void SetStyleSheet(ExportOptionsData value)
    {
        this.styleSheet = value;
    }

    public string GetTitle()
    {
        return this.title;
    }

    public void SetTitle(string value)
    {
        this.title = value;
    }

    internal CodeTable GetBrush()
    {
        return this.brush;
    }

    internal void SetBrush(CodeTable value)
    {
        this.brush = value;
    }

    public int GetPageWidth()
    {
        return this.pageWidth;
    }

    public void SetPageWidth(int value)
    {
        this.pageWidth = value;
    }

    public int GetPageHeight()
    {
        return this.pageHeight;
    }

    public void SetPageHeight(int value)
    {
        this.pageHeight = value;
    }

    public DoubleArrayHolder GetMatrix()
    {
        return this.matrix;
    }

    public void SetMatrix(DoubleArrayHolder value)
    {
        this.matrix = value;
    }

    public jco GetColorSpace()
    {
        return this.colorSpace;
    }

    public void SetColorSpace(jco value)
    {
        this.colorSpace = value;
    }

    public int GetFlags()
    {
        return this.flags;
    }

    public void SetFlags(int value)
    {
        this.flags = value;
    }

    public ggt GetPen()
    {
        return this.pen;
    }

    public void SetPen(ggt value)
    {
        this.pen = value;
    }

    public double GetOpacity()
    {
        return this.opacity;
    }

    public void SetOpacity(double value)
    {
        this.opacity = value;
    }

    public RenderState7 GetClipPath()
    {
        return this.clipPath;
    }

    public void SetClipPath(RenderState7 value)
    {
        this.clipPath = value;
    }

    public ObjectTable2 GetFont()
    {
        return this.font;
    }

    public void SetFont(ObjectTable2 value)
    {
        this.font = value;
    }
}
