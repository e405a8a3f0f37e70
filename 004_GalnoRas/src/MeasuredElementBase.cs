/*
 * Holds the geometry of an element (size, offset, scale, rotation, opacity and anchor), which only
 * derived classes may set. It also keeps an ArgbColor3 list and two DoubleList series, all read by
 * index. Items are only appended through AddItem, and derived classes fill the series through the
 * protected properties.
 */
using System.Collections.Generic;

/// <summary>
/// Base for elements that carry size, placement and value series.
/// </summary>
internal abstract class MeasuredElementBase
{
    /// <summary>
    /// These readonly references are created once per instance and never replaced, so derived
    /// classes add to the existing collections instead of swapping them.
    /// </summary>
    private readonly List<ArgbColor3> items = new List<ArgbColor3>();
    private readonly DoubleList primarySeries = new DoubleList();
    private readonly DoubleList secondarySeries = new DoubleList();

    protected MeasuredElementBase()
    {
    }

    public double ReadValue(int index)
    {
        return this.PrimarySeries[index];
    }

    public double ReadSecondaryValue(int index)
    {
        return this.SecondarySeries[index];
    }

    protected void AddItem(ArgbColor3 item)
    {
        this.items.Add(item);
    }

    public ArgbColor3 GetItem(int index)
    {
        return this.items[index];
    }

    public double Width { get; protected set; }

    public double Height { get; protected set; }

    public double OffsetX { get; protected set; }

    public double OffsetY { get; protected set; }

    public double ScaleX { get; protected set; }

    public double ScaleY { get; protected set; }

    public double Rotation { get; protected set; }

    public double Opacity { get; protected set; }

    public AnchorPoint Anchor { get; protected set; }

    public virtual bool IsFixedLayout()
    {
        return false;
    }

    protected DoubleList PrimarySeries
    {
        get { return this.primarySeries; }
    }

    protected DoubleList SecondarySeries
    {
        get { return this.secondarySeries; }
    }
}
