/*
 * Holds a fixed layout point set at construction and returns it unchanged; the marker always
 * reports itself visible.
 */
using System.Drawing;
using System.Runtime.CompilerServices;

internal sealed class LocationMarker : LayoutItem
{
    private readonly PointF location;

    public LocationMarker(PointF location)
    {
        this.location = location;
    }

    public PointF GetLocation()
    {
        return this.location;
    }

    [SpecialName]
    public override bool IsVisible()
    {
        return true;
    }

    /// <summary>
    /// Empty, so updates never move the marker.
    /// </summary>
    public override void OnUpdate(UpdateContext context)
    {
    }
}
