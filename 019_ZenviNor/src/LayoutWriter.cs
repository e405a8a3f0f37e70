/*
 * Builds a ViewSettings2 layout for a set of rectangles. The constructor starts with one rectangle
 * at priority 1, and WriteLayout resets priority, mode, offset and level from the current bounds
 * array.
 */
using ZenviNor;

internal sealed class LayoutWriter : ContextBase
{
    private ViewSettings2 layout;
    private Rectangle[] bounds;

    public LayoutWriter(Rectangle area)
    {
        ViewSettings2 settings = new ViewSettings2();
        settings.SetBounds(area);
        settings.SetPriority(1);
        layout = settings;
        bounds = new Rectangle[] { area };
    }

    public ViewSettings2 GetLayout()
    {
        return layout;
    }

    public void SetLayout(ViewSettings2 value)
    {
        layout = value;
    }

    public Rectangle[] GetBounds()
    {
        return bounds;
    }

    public void SetBounds(Rectangle[] value)
    {
        bounds = value;
    }

    internal void WriteLayout()
    {
        ViewSettings2 settings = layout;
        // Priority becomes the number of rectangles, or 0 when there is no array or the layout's
        // own bounds are empty; three rectangles give priority 3 and offset 48.
        int count = 0;
        if (bounds != null)
        {
            Rectangle area = GetLayout().GetBounds();
            if (!area.IsEmpty)
            {
                count = bounds.Length;
            }
        }

        settings.SetPriority(count);
        layout.SetMode(32);
        if (bounds != null)
        {
            layout.SetOffset(bounds.Length * 16);
        }

        layout.SetLevel(1);
    }
}
