using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

internal abstract class LayoutContext8
{
    #region Initialization routines

    /// <summary>
    /// Initializes this instance.
    /// </summary>
    /// <param name="rect">Container size - origin or dimension - in points.</param>
    protected LayoutContext8(RectangleF rect)
    {
        // A new empty group is created; rect is kept only in bounds.
        layoutInfo = new ParagraphBoundsGroup();

        SetBounds(rect);
    }

    /// <summary>
    /// Initializes this instance from existing layout info.
    /// </summary>
    /// <param name="info">Layout info that provides the bounds.</param>
    protected LayoutContext8(ParagraphBoundsGroup info)
    {
        // The given group is stored by reference and shared, not copied. A null info throws when
        // its bounds are read on the next line.
        layoutInfo = info;

        // RectangleF is a struct, so bounds takes a copy; later changes to the group's bounds are
        // not reflected here.
        SetBounds(GetLayoutInfo().Bounds());
    }

    #endregion

    /// <summary>
    /// Returns default(DefaultState) unless a subclass overrides it.
    /// </summary>
    public virtual DefaultState GetDefaultState()
    {
        return default(DefaultState);
    }

    /// <summary>
    /// Gets container size - origin or dimension - in points.
    /// </summary>
    public RectangleF GetBounds()
    {
        return bounds;
    }

    /// <summary>
    /// Sets container size - origin or dimension - in points.
    /// </summary>
    public void SetBounds(RectangleF value)
    {
        bounds = value;
    }

    public ParagraphBoundsGroup GetLayoutInfo()
    {
        return layoutInfo;
    }

    public Container<LayoutContext8> GetParentRef()
    {
        return parent;
    }

    public void SetParent(Container<LayoutContext8> value)
    {
        parent = value;
    }

    public ContentSource2 GetStyle()
    {
        return style;
    }

    public void SetStyle(ContentSource2 value)
    {
        style = value;
    }

    public LayoutElement2 GetSettings()
    {
        return settings;
    }

    public void SetSettings(LayoutElement2 value)
    {
        settings = value;
    }

    private RectangleF bounds;
    /// <summary>
    /// Assigned only in the constructors, so every instance keeps the same group for its whole
    /// life.
    /// </summary>
    private readonly ParagraphBoundsGroup layoutInfo;
    private Container<LayoutContext8> parent;
    private ContentSource2 style;
    private LayoutElement2 settings;
}
