/*
 * Holds four drawing settings behind paired getters and setters: a LineJoinStyle fill, a LineCap3
 * anchor, a width and a height. It also follows the standard disposal pattern, with Dispose2 as
 * the subclass hook. The constructors, Clone, SetAnchors and GetAnchors check FeatureFlags4. When
 * it is enabled they throw NotImplementedException with a message built by ErrorReporter.emew;
 * otherwise they report through ErrorReporter.emey and continue. Every field starts at its default
 * until a setter runs.
 */
using System;

internal class GraphicsContext : IDisposable
{
    /// <summary>
    /// Plain storage: setters accept any value, including negative or NaN sizes, and getters return
    /// it unchanged.
    /// </summary>
    private LineJoinStyle fill;
    private LineCap3 anchor;
    private float width;
    private float height;

    public GraphicsContext(PathBuilder5 image, PathBuilder5 definition, LineCap3 rectangle, float scale)
    {
        if (FeatureFlags4.IsEnabled())
        {
            throw new NotImplementedException(ErrorReporter.emew(ResourceStrings2.GetString(-923574316)));
        }
        ErrorReporter.emey(ResourceStrings2.GetString(-923574316));
    }

    internal GraphicsContext()
    {
        if (FeatureFlags4.IsEnabled())
        {
            throw new NotImplementedException(ErrorReporter.emew(ResourceStrings2.GetString(-923574402)));
        }
        ErrorReporter.emey(ResourceStrings2.GetString(-923574402));
    }

    public LineJoinStyle GetFill()
    {
        GraphicsContext adsClipBoundary = this;
        LineJoinStyle result = adsClipBoundary.fill;
        return result;
    }

    public void SetFill(LineJoinStyle fill)
    {
        this.fill = fill;
    }

    public LineCap3 GetAnchor()
    {
        GraphicsContext adsClipBoundary = this;
        LineCap3 result = adsClipBoundary.anchor;
        return result;
    }

    public void SetAnchor(LineCap3 anchor)
    {
        this.anchor = anchor;
    }

    public float GetWidth()
    {
        GraphicsContext adsClipBoundary = this;
        float result = adsClipBoundary.width;
        return result;
    }

    public void SetWidth(float width)
    {
        this.width = width;
    }

    public float GetHeight()
    {
        GraphicsContext adsClipBoundary = this;
        float result = adsClipBoundary.height;
        return result;
    }

    public void SetHeight(float height)
    {
        this.height = height;
    }

    public void Dispose()
    {
        // Dispose2(true) runs the subclass cleanup first, and finalization is then suppressed
        // because cleanup is already done.
        this.Dispose2(true);
        GC.SuppressFinalize(this);
    }

    public object Clone()
    {
        if (FeatureFlags4.IsEnabled())
        {
            throw new NotImplementedException(ErrorReporter.emew(ResourceStrings2.GetString(-923574456)));
        }
        ErrorReporter.emey(ResourceStrings2.GetString(-923574456));
        return null;
    }

    public void SetAnchors(LineCap3 originalRectangle, LineCap3 adjustedRectangle)
    {
        if (FeatureFlags4.IsEnabled())
        {
            throw new NotImplementedException(ErrorReporter.emew(ResourceStrings2.GetString(-923574482)));
        }
        ErrorReporter.emey(ResourceStrings2.GetString(-923574482));
    }

    public void GetAnchors(out LineCap3 originalRectangle, out LineCap3 adjustedRectangle)
    {
        if (FeatureFlags4.IsEnabled())
        {
            throw new NotImplementedException(ErrorReporter.emew(ResourceStrings2.GetString(-923574516)));
        }
        ErrorReporter.emey(ResourceStrings2.GetString(-923574516));
        originalRectangle = LineCap3.AnchorMask;
        adjustedRectangle = LineCap3.AnchorMask;
    }

    /// <summary>
    /// Override to release resources; the base does nothing, and Dispose always passes true.
    /// </summary>
    protected virtual void Dispose2(bool disposing)
    {
    }
}
