/*
 * Holds a size and a transform matrix fixed at construction. The setters are private and called
 * only by the constructor, which rejects a null matrix but accepts any size, including an empty
 * one.
 */
using System.Drawing;

internal sealed class RenderContext
{
    private SizeF size;
    private TransformMatrix source;

    public RenderContext(SizeF a, TransformMatrix b)
    {
        if (b == null)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312988720));
        }

        SetSize(a);
        SetSource(b);
    }

    public SizeF GetSize()
    {
        return size;
    }

    private void SetSize(SizeF a)
    {
        size = a;
    }

    public TransformMatrix GetSource()
    {
        return source;
    }

    private void SetSource(TransformMatrix a)
    {
        source = a;
    }
}
