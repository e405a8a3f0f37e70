/*
 * Holds a shape's formatting values in one of two modes fixed at construction. Kind 2 counts as
 * embedded, and in that mode only the colour may be set. For any other kind, only brush, frame and
 * pen may be set. Each setter used in the wrong mode throws ArgumentException. Image bytes can be
 * set in either mode.
 */
using System;
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed class ShapeFormat
{
    private readonly int kind;
    private byte[] imageBytes;
    private iwq brush;
    private IndexedElementTable frame;
    private pyn pen;
    /// <summary>
    /// The colour starts as ColorValue.azgt and stays that way for every non-embedded kind, because
    /// only embedded mode can change it.
    /// </summary>
    private ColorValue color = ColorValue.azgt;

    internal ShapeFormat(int kind)
    {
        this.kind = kind;
    }

    internal bool IsEmbedded()
    {
        return kind == 2;
    }

    internal byte[] GetImageBytes()
    {
        return imageBytes;
    }

    /// <summary>
    /// No mode check is made, and the array reference is stored as given.
    /// </summary>
    internal void SetImageBytes(byte[] value)
    {
        imageBytes = value;
    }

    internal ColorValue GetColor()
    {
        return color;
    }

    internal void SetColor(ColorValue value)
    {
        // This check is the reverse of the one in the brush, frame and pen setters.
        if (!IsEmbedded())
        {
            throw new System.ArgumentException(StringTable.cgza(1247142939));
        }

        color = value;
    }

    internal iwq GetBrush()
    {
        return brush;
    }

    internal void SetBrush(iwq value)
    {
        if (IsEmbedded())
        {
            throw new System.ArgumentException(StringTable.cgza(1247140854));
        }

        brush = value;
    }

    internal IndexedElementTable GetFrame()
    {
        return frame;
    }

    internal void SetFrame(IndexedElementTable value)
    {
        if (IsEmbedded())
        {
            throw new System.ArgumentException(StringTable.cgza(1247140812));
        }

        frame = value;
    }

    internal pyn GetPen()
    {
        return pen;
    }

    internal void SetPen(pyn value)
    {
        if (IsEmbedded())
        {
            throw new System.ArgumentException(StringTable.cgza(1247140766));
        }

        pen = value;
    }
}
