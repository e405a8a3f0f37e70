/*
 * Turns drawing calls into entries on the NamedElement base. Style settings go through SetValue
 * under decoded keys whose defaults CreateValueStore supplies. Path, transform and drawing
 * operations go through QueueRequest, with their arguments packed into an object array. The last
 * transform and dash pattern are cached in htmlStyle and htmlFont, so repeating the same value
 * queues nothing. Every matrix is queued as its six components through ApplyTransform.
 */
using System.Collections.Generic;

internal sealed class GraphicsOperationWriter : NamedElement
{
    /// <summary>
    /// Holds the last matrix passed to SetTransform. It becomes null after ResetState, which makes
    /// the next SetTransform queue its matrix.
    /// </summary>
    private TransformMatrix htmlStyle;
    /// <summary>
    /// Holds the last dash pattern queued; it is null until the first SetDashPattern call.
    /// </summary>
    private float[] htmlFont;

    public GraphicsOperationWriter(ValueFormatter formatter, ReportBuilder2 writer, bool useInvariantCulture)
        : base(formatter, writer, useInvariantCulture)
    {
        this.htmlStyle = new TransformMatrix();
    }

    public void SetFont(string font)
    {
        // Uses the same key that CreateValueStore seeds with a default, as do the other setters
        // that call SetValue.
        this.SetValue(StringDecoder.DecodeString(312988632), font);
    }

    public void SetFontStyle(object style)
    {
        this.SetValue(StringDecoder.DecodeString(312988667), style);
    }

    public void SetLanguage(string language)
    {
        this.SetValue(StringDecoder.DecodeString(312675651), language);
    }

    /// <summary>
    /// Gets drawing matrix.
    /// </summary>
    /// <returns>Drawing matrix.</returns>
    public TransformMatrix GetCurrentMatrix()
    {
        // Returns null between ResetState and the next SetTransform.
        return this.htmlStyle; 
    }

    public void SetLineCap(LineCapStyle lineCap)
    {
        this.SetValue(StringDecoder.DecodeString(312988555), lineCap);
    }

    public void SetDashOffset(float offset)
    {
        this.SetValue(StringDecoder.DecodeString(312988573), offset);
    }

    public void SetLineJoin(JoinStyle lineJoin)
    {
        this.SetValue(StringDecoder.DecodeString(312988582), lineJoin);
    }

    public void SetLineWidth(float width)
    {
        this.SetValue(StringDecoder.DecodeString(312988601), width);
    }

    public void SetMiterLimit(float miterLimit)
    {
        this.SetValue(StringDecoder.DecodeString(312988489), miterLimit);
    }

    public void SetFontSize(object size)
    {
        this.SetValue(StringDecoder.DecodeString(312988502), size);
    }

    public void BeginPath()
    {
        // Operations without arguments still pass an empty array.
        this.QueueRequest(StringDecoder.DecodeString(312988516), new object[] { });
    }

    public void ConcatTransform(float m11, float m12, float m21, float m22, float dx, float dy)
    {
        this.QueueRequest(StringDecoder.DecodeString(312988532), new object[] { m11, m12, m21, m22, dx, dy });
    }

    public void ClosePath()
    {
        this.QueueRequest(StringDecoder.DecodeString(312701559), new object[] { });
    }

    public void Fill()
    {
        this.QueueRequest(StringDecoder.DecodeString(312988416), new object[] { });
    }

    public void DrawImage(object image, float sx, float sy, float sWidth, float sHeight, float dx, float dy, float dWidth, float dHeight)
    {
        if (image == null)
        {
            // A null image is rejected before anything is queued.
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312988390));
        }

        this.QueueRequest(StringDecoder.DecodeString(312988413), new object[] { image, sx, sy, sWidth, sHeight, dx, dy, dWidth, dHeight });
    }

    public void AddPath(FillRule2 fillRule)
    {
        this.QueueRequest(StringDecoder.DecodeString(312696391), new object[] { fillRule });
    }

    public void SetCharacterSpacing(string text, float x, float y)
    {
        this.QueueRequest(StringDecoder.DecodeString(312988301), new object[] { text, x, y });
    }

    public void MoveTo(float x, float y)
    {
        this.QueueRequest(StringDecoder.DecodeString(312988316), new object[] { x, y });
    }

    public void LineTo(float x, float y)
    {
        this.QueueRequest(StringDecoder.DecodeString(312988305), new object[] { x, y });
    }

    public void ResetState()
    {
        // Queues the reset before clearing stored values, then drops the cached matrix so that
        // SetTransform cannot skip the next one as a duplicate.
        this.QueueRequest(StringDecoder.DecodeString(312946331), new object[] { });
        this.ClearValues();
        htmlStyle = null;
    }

    public void StrokePath()
    {
        this.QueueRequest(StringDecoder.DecodeString(312946308), new object[] { });
    }

    public void Translate(float x, float y)
    {
        this.QueueRequest(StringDecoder.DecodeString(312949037), new object[] { x, y });
    }

    public void SetDashPattern(float[] pattern)
    {
        // The first call always queues; later calls queue only when ArrayEquals finds that the
        // pattern changed.
        if (htmlFont == null || !ArrayUtils2.ArrayEquals(htmlFont, pattern))
        {
            htmlFont = pattern;
            this.QueueRequest(StringDecoder.DecodeString(312988322), new object[] {pattern});
        }
    }

    /// <summary>
    /// Sets drawing matrix.
    /// </summary>
    /// <param name="matrix">Drawing matrix.</param>
    public void SetTransform(TransformMatrix matrix)
    {
        // Equality is decided by TransformMatrix.Equals, and an equal matrix queues nothing.
        if (htmlStyle == null || !htmlStyle.Equals(matrix))
        {
            htmlStyle = matrix;
            this.ApplyTransform(matrix); 
        }
    }

    public void SaveState()
    {
        this.QueueRequest(StringDecoder.DecodeString(312947434), new object[] { });
    }

    public void SetWordSpacing(string text, float x, float y)
    {
        this.QueueRequest(StringDecoder.DecodeString(312988336), new object[] { text, x, y });
    }

    public void Scale(float x, float y)
    {
        this.QueueRequest(StringDecoder.DecodeString(312949021), new object[] { x, y });
    }

    /// <summary>
    /// Queues the temporary matrix, runs the callback, then re-queues htmlStyle to restore the
    /// cached transform. htmlStyle itself is never set to the temporary matrix, and no restore
    /// happens while it is null.
    /// </summary>
    public void RunWithTransform(TransformMatrix matrix, FrameCallback callback)
    {
        if (matrix != null)
        {
            this.ApplyTransform(matrix);
        }

        callback();

        if (matrix != null && htmlStyle != null)
        {
            this.ApplyTransform(htmlStyle);
        }
    }

    /// <summary>
    /// Seeds line cap Butt, dash offset 0, line join Miter, width 1 and miter limit 10. The font,
    /// style, language and size keys receive decoded strings, and style and size share the same
    /// one.
    /// </summary>
    protected override Dictionary<string, object> CreateValueStore()
    {
        return new Dictionary<string, object>
        {
            { StringDecoder.DecodeString(312988632), StringDecoder.DecodeString(312988225) },
            { StringDecoder.DecodeString(312988667), StringDecoder.DecodeString(312988271) },
            { StringDecoder.DecodeString(312675651), StringDecoder.DecodeString(312988257) },
            { StringDecoder.DecodeString(312988555), LineCapStyle.Butt },
            { StringDecoder.DecodeString(312988573), 0f },
            { StringDecoder.DecodeString(312988582), JoinStyle.Miter },
            { StringDecoder.DecodeString(312988601), 1f },
            { StringDecoder.DecodeString(312988489), 10f },
            { StringDecoder.DecodeString(312988502), StringDecoder.DecodeString(312988271) },
        };
    }

    private void ApplyTransform(TransformMatrix matrix)
    {
        // Components go in the order M11, M12, M21, M22, M31, M32; the last two fill the dx and dy
        // slots that ConcatTransform uses.
        this.QueueRequest(StringDecoder.DecodeString(312988171), new object[] { matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.M31, matrix.M32 });
    }
}
