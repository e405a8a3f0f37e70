/*
 * Builds one shared property bag whose constructor stores default cap, join, line, dash and fill
 * entries under keys 0 through 9, setting each key once.
 */
using ZenbeMex.Drawing;

internal sealed class DefaultShapeStyle2 : EmptyPropertyBag
{
    private static readonly DefaultShapeStyle2 instance = new DefaultShapeStyle2();

    private DefaultShapeStyle2()
    {
        base.ajlu(3, EndCap.Flat);
        base.ajlu(6, JoinStyle.Round);
        base.ajlu(0, 0.0);
        base.ajlu(2, ShapeLineStyle.Single);
        base.ajlu(4, false);
        base.ajlu(5, new DashStrokeStyle());
        base.ajlu(1, 0.0);
        base.ajlu(9, new DefaultFillFormat2());
        base.ajlu(7, new CopyableNode2());
        base.ajlu(8, new CloneableNode2());
    }

    /// <summary>
    /// Every call returns the same instance.
    /// </summary>
    internal static DefaultShapeStyle2 GetDefault()
    {
        return instance;
    }
}
