/// <summary>
/// Base for elements that carry a mutable rectangle and an integer order, both read and replaced
/// through plain accessors. Subclasses supply a renderer and a copy of themselves. The order starts
/// at zero, and the bounds are whatever the constructor was given.
/// </summary>
internal abstract class BoundedElement
{
    private System.Drawing.RectangleF bounds = System.Drawing.RectangleF.Empty;
    private int order;

    protected BoundedElement(System.Drawing.RectangleF bounds)
    {
      this.bounds = bounds;
    }

    public System.Drawing.RectangleF GetBounds()
    {
      return this.bounds;
    }

    public void SetBounds(System.Drawing.RectangleF value)
    {
      this.bounds = value;
    }

    public int GetOrder()
    {
      return this.order;
    }

    public void SetOrder(int value)
    {
      this.order = value;
    }

    public abstract ElementKind5 CreateRenderer();

    public abstract BoundedElement CreateCopy();
}
