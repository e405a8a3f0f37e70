/// <summary>
/// Each method wraps its argument; the state and pen go through Clone before wrapping, while the
/// canvas is passed as is.
/// </summary>
internal static class Wrappers
{
    public static ImageLoaderBase WrapBuffer(Canvas2 canvas)
    {
        return new WrappedByteSource(canvas);
    }

    public static ElementHandle WrapPoint(GraphicsState2 state)
    {
        return new ElementHandle((GraphicsState2)state.Clone());
    }

    public static TransformHolder WrapMatrix(Pen4 pen)
    {
        return new TransformHolder((Pen4)pen.Clone());
    }
}
