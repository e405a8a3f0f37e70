/*
 * Records drawing commands as named events through PostEvent and records style settings as keyed
 * values through SetValue, with the keys taken from resource strings. CreateValueStore seeds those
 * values with defaults. Brush and dash pattern are cached so that repeating an equal value posts
 * nothing. Close posts its event, clears the values and drops the cached brush, so the next
 * SetBrush always posts.
 */
using System;
using System.Collections.Generic;

internal sealed class StrokeRecorder : NamedEntityBase
{
    /// <summary>
    /// Last brush posted or recorded. It starts as a new Transform2 and becomes null only after
    /// Close.
    /// </summary>
    private Transform2 brush;
    /// <summary>
    /// Last dash pattern posted. It is null until the first SetDashPattern, which therefore always
    /// posts.
    /// </summary>
    private float[] dashPattern;

    public StrokeRecorder(ValueFormatter buffer, ReportBuilder2 plotLocation, bool supportsForwardPath) : base(buffer, plotLocation, supportsForwardPath)
    {
        brush = new Transform2();
    }

    public void SetName(string fillRule)
    {
        SetValue(ResourceStrings2.GetString(-923683623), fillRule);
    }

    public void SetTag(object id)
    {
        SetValue(ResourceStrings2.GetString(-923683654), id);
    }

    public void SetTextStyle(string fontName)
    {
        SetValue(ResourceStrings2.GetString(-923391873), fontName);
    }

    public Transform2 GetBrush()
    {
        return brush;
    }

    public void SetLineCap(CapStyle2 lineCap)
    {
        SetValue(ResourceStrings2.GetString(-923683702), lineCap);
    }

    public void SetDashOffset(float lineWidth)
    {
        SetValue(ResourceStrings2.GetString(-923683684), lineWidth);
    }

    public void SetLineJoin(LineJoin4 style)
    {
        SetValue(ResourceStrings2.GetString(-923683721), style);
    }

    public void SetLineWidth(float scale)
    {
        SetValue(ResourceStrings2.GetString(-923683720), scale);
    }

    public void SetMiterLimit(float miterLimit)
    {
        SetValue(ResourceStrings2.GetString(-923683768), miterLimit);
    }

    public void SetPaint(object v)
    {
        SetValue(ResourceStrings2.GetString(-923683801), v);
    }

    public void BeginPath()
    {
        PostEvent(ResourceStrings2.GetString(-923683787), Array.Empty<object>());
    }

    public void SetMatrix(float M11, float M12, float M21, float M22, float M31, float M32)
    {
        // Matrix components are posted in the order M11, M12, M21, M22, M31, M32.
        PostEvent(ResourceStrings2.GetString(-923683835), new object[6] {
        M11,
        M12,
        M21,
        M22,
        M31,
        M32 });
    }

    public void ClosePath()
    {
        PostEvent(ResourceStrings2.GetString(-923391467), Array.Empty<object>());
    }

    public void ResetClip()
    {
        PostEvent(ResourceStrings2.GetString(-923683823), Array.Empty<object>());
    }

    public void DrawImage(object imageId, float xSrc, float ySrc, float wSrc, float hSrc, float xDst, float yDst, float wDst, float hDst)
    {
        // Only the image id is checked. Its absence throws before any event is posted.
        if (imageId == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923683401));

        PostEvent(ResourceStrings2.GetString(-923683396), new object[9] {
        imageId,
        xSrc,
        ySrc,
        wSrc,
        hSrc,
        xDst,
        yDst,
        wDst,
        hDst });
    }

    public void DrawShape(trn path)
    {
        PostEvent(ResourceStrings2.GetString(-923435927), new object[] { path });
    }

    public void DrawText(string text, float x, float y)
    {
        PostEvent(ResourceStrings2.GetString(-923683444), new object[3] {
        text,
        x,
        y });
    }

    public void MoveTo(float x, float y)
    {
        PostEvent(ResourceStrings2.GetString(-923683427), new object[2] { x, y });
    }

    public void LineTo(float x, float y)
    {
        PostEvent(ResourceStrings2.GetString(-923683488), new object[2] { x, y });
    }

    public void Close()
    {
        PostEvent(ResourceStrings2.GetString(-923683469), Array.Empty<object>());
        // Clearing values and the brush resets state, so WithBrush will not restore a brush after
        // this call.
        ClearValues();
        brush = null;
    }

    public void Save()
    {
        PostEvent(ResourceStrings2.GetString(-923683515), Array.Empty<object>());
    }

    public void Translate(float x, float y)
    {
        PostEvent(ResourceStrings2.GetString(-923345502), new object[2] { x, y });
    }

    public void SetDashPattern(float[] dashes)
    {
        // The caller's array reference is stored, so later changes the caller makes to that array
        // affect the next comparison.
        if (dashPattern == null || !ArrayHelper.ArrayEquals(dashPattern, dashes))
        {
            dashPattern = dashes;
            PostEvent(ResourceStrings2.GetString(-923683510), new object[] { dashes });
        }
    }

    public void SetBrush(Transform2 color)
    {
        if (brush == null || !brush.Equals(color))
        {
            brush = color;
            ApplyBrush(color);
        }
    }

    /// <summary>
    /// Updates the cache without posting, so a later SetBrush with an equal value posts nothing.
    /// </summary>
    public void UpdateBrush(Transform2 color)
    {
        if (brush == null || !brush.Equals(color))
        {
            brush = color;
        }
    }

    public void Flush()
    {
        PostEvent(ResourceStrings2.GetString(-923431705), Array.Empty<object>());
    }

    public void DrawTextAt(string value, float x, float y)
    {
        PostEvent(ResourceStrings2.GetString(-923683496), new object[3] {
        value,
        x,
        y });
    }

    public void Scale(float hscale, float vscale)
    {
        PostEvent(ResourceStrings2.GetString(-923431803), new object[2] { hscale, vscale });
    }

    /// <summary>
    /// Applies a replacement brush only for the callback's duration, and the cached brush itself is
    /// never changed. If the callback throws, the cached brush is not re-posted.
    /// </summary>
    public void WithBrush(Transform2 replacementColor, ProcessCallback reader)
    {
        if (replacementColor != null)
            ApplyBrush(replacementColor);

        reader();

        // Restores the cached brush only when a replacement was applied and a brush is still
        // cached.
        if (replacementColor != null && brush != null)
            ApplyBrush(brush);
    }

    /// <summary>
    /// Keys match those used by the setters above. The defaults are butt caps, dash offset 0, miter
    /// joins, line width 1 and miter limit 10. Tag and paint share the same default string.
    /// </summary>
    protected override Dictionary<string, object> CreateValueStore()
    {
        return new Dictionary<string, object>
        {
            { ResourceStrings2.GetString(-923683623), ResourceStrings2.GetString(-923683529) },
            { ResourceStrings2.GetString(-923683654), ResourceStrings2.GetString(-923683579) },
            { ResourceStrings2.GetString(-923391873), ResourceStrings2.GetString(-923683561) },
            { ResourceStrings2.GetString(-923683702), CapStyle2.Butt },
            { ResourceStrings2.GetString(-923683684), 0f },
            { ResourceStrings2.GetString(-923683721), LineJoin4.Miter },
            { ResourceStrings2.GetString(-923683720), 1f },
            { ResourceStrings2.GetString(-923683768), 10f },
            { ResourceStrings2.GetString(-923683801), ResourceStrings2.GetString(-923683579) }
        };
    }

    /// <summary>
    /// Posts the six Transform2 accessor values as one event, in accessor order.
    /// </summary>
    private void ApplyBrush(Transform2 color)
    {
        PostEvent(ResourceStrings2.GetString(-923683103), new object[6]
        {
        color.ayou(),
        color.ayov(),
        color.ayow(),
        color.ayox(),
        color.ayoy(),
        color.ayoz()
        });
    }
}
