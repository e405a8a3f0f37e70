/// <summary>
/// Holds pen settings with starting values: black fore and back colours, a width, width scale and
/// opacity of 1, a miter limit of 10, default caps and a new transform. Dash offset, rotation,
/// alignment, scale factor, join and cap start at zero.
/// </summary>
internal sealed class PenParameters
{
    private TransformMatrix transform = new TransformMatrix();
    private LookupEntry startCap = LookupEntry.CreateDefault();
    private LookupEntry endCap = LookupEntry.CreateDefault();

    private ArgbColor color = ArgbColor.Black;

    private ArgbColor backColor = ArgbColor.Black;
    private float width = 1f;
    private float widthScale = 1f;
    private float dashOffset;
    private DashStyle2 dashStyle;
    private float rotation;
    private int alignment;
    private float scaleFactor;
    private float opacity = 1f;
    private int lineJoin;
    private int lineCap;
    private float miterLimit = 10f;

    internal PenParameters()
    {
    }
}
