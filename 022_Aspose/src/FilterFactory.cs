/*
 * Builds the fixed set of 16 NodeSerializer instances, in a set order, for whoever asks for the
 * available filters.
 */
using System.Collections.Generic;

internal sealed class FilterFactory
{
    public FilterFactory()
    {
    }

    public static FilterFactory Create()
    {
        return new FilterFactory();
    }

    public IList<NodeSerializer> GetFilters()
    {
        // Each call makes a new list of new instances, so callers may change the result without
        // affecting later calls; the list order is the order written here.
        var r = new List<NodeSerializer>();
        r.Add(new fwz());
        r.Add(new CanvasNodeSerializer());
        r.Add(new GarmenixPathConverter());
        r.Add(new PathFigureSerializer());
        r.Add(new buo());
        r.Add(new PointNodeSerializer());
        r.Add(new GroupNodeFactory());
        r.Add(new BookmarkNodeConverter());
        r.Add(new OutlineItemSerializer());
        r.Add(new TextFieldSerializer());
        r.Add(new CheckBoxFieldHandler());
        r.Add(new ComboBoxFieldHandler());
        r.Add(new RadioButtonFactory());
        r.Add(new ButtonFieldConverter());
        r.Add(new dvg());
        r.Add(new cuj());
        return r;
    }
}
