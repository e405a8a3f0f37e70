using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

internal sealed class ViewBoundsState : ComponentBase2
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ViewBoundsState"/> class.
    /// </summary>
    public ViewBoundsState()
    {
    }

    /// <summary>
    /// Each refresh overwrites the stored bounds, so Bounds returns the value from the most recent
    /// refresh.
    /// </summary>
    protected override void RefreshBounds()
    {
        SetBounds(dvsi().dayx());
    }

    public System.Drawing.RectangleF Bounds()
    {
        return bounds;
    }

    private void SetBounds(System.Drawing.RectangleF value)
    {
        bounds = value;
    }

    /// <summary>
    /// Backing store for the <see cref="Bounds"/> property.
    /// </summary>
    private System.Drawing.RectangleF bounds;
}
