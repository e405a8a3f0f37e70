/*
 * Keeps a copy of the owner's bounds: each OnUpdate reads the owner's current rectangle into a
 * private field, and GetBounds returns that stored value until the next update.
 */
using System.Drawing;

internal sealed class BoundsHolder : Control
{
    private RectangleF bounds;

    //----------------------------------------------------------------------

    /// <internal/>
    /// <summary>
    /// Constructor.
    /// </summary>
    public BoundsHolder()
        : base()
    {
    }

    protected override void OnUpdate()
    {
        this.SetBounds(this.GetOwner().GetBounds());
    }

    public RectangleF GetBounds()
    {
        return this.bounds;
    }

    private void SetBounds(RectangleF value)
    {
        this.bounds = value;
    }

}
