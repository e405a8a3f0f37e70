/// <summary>
/// A mutable holder for three flags, a settings value and a scale. Clone copies all fields as they
/// stand, so the copy's values can change independently while any object they refer to is shared.
/// The scale starts at 0, and SetScale ignores zero, negative and NaN values, keeping the previous
/// scale.
/// </summary>
internal sealed class RenderState4
{
    private bool isReady;
    private bool isDirty;
    private bool isClosed;
    private NtpKind settings;
    private double scale;

    internal RenderState4 Clone()
    {
        return (RenderState4)MemberwiseClone();
    }

    internal bool IsReady()
    {
        return isReady;
    }

    internal void SetReady(bool value)
    {
        isReady = value;
    }

    internal bool IsDirty()
    {
        return isDirty;
    }

    internal void SetDirty(bool value)
    {
        isDirty = value;
    }

    internal bool IsClosed()
    {
        return isClosed;
    }

    internal void SetClosed(bool value)
    {
        isClosed = value;
    }

    internal NtpKind GetSettings()
    {
        return settings;
    }

    internal void SetSettings(NtpKind value)
    {
        settings = value;
    }

    internal double GetScale()
    {
        return scale;
    }

    internal void SetScale(double value)
    {
        if (value > 0d)
        {
            scale = value;
        }
    }
}
