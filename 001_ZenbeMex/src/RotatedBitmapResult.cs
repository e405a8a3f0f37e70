/*
 * Holds a bitmap together with a fixed size and a ready flag that callers set. Disposing the
 * result disposes only the bitmap it currently holds.
 */
using System.Drawing;

internal sealed class RotatedBitmapResult : IColorMap, System.IDisposable
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool ready;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Bitmap2 content;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly SizeF size;

    internal RotatedBitmapResult(SizeF size, Bitmap2 skPicture)
    {
        this.size = size;
        SetContent(skPicture);
    }

    internal bool IsReady()
    {
        return ready;
    }

    internal void SetReady(bool value)
    {
        ready = value;
    }

    internal Bitmap2 GetContent()
    {
        return content;
    }

    /// <summary>
    /// Replaces the stored bitmap without disposing the previous one, so the caller keeps
    /// responsibility for that old bitmap.
    /// </summary>
    internal void SetContent(Bitmap2 value)
    {
        content = value;
    }

    internal SizeF GetSize()
    {
        return size;
    }

    public void Dispose()
    {
        // Does nothing when no bitmap is held.
        GetContent()?.Dispose();
    }
}
