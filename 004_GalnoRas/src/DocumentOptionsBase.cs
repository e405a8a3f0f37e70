/*
 * Holds a mutable set of document options behind get and set method pairs, with a font provider
 * that is fixed at construction and also seeds the initial FieldState layout. Most setters store
 * whatever they are given. SetQuality enforces a range, and Dispatcher substitutes a default when
 * no dispatcher is stored.
 */
using System;

internal abstract class DocumentOptionsBase : StoreProvider, IEventHost, IStringPair
{
    private bool enabled;
    private string first;
    private string second;
    private bool hidden;
    private string title;
    private FieldState layout;
    private readonly IFontProvider source;
    private bool visible = true;
    /// <summary>
    /// The starting values are visible true, quality 95 and the default dispatcher, while the other
    /// flags start false and the strings start null.
    /// </summary>
    private int quality = 95;
    private IEventDispatcher style = DefaultValues2.DefaultDispatcher;

    protected DocumentOptionsBase(IFontProvider provider)
    {
        source = provider;
        // The layout is built from the same provider kept in source; SetLayout can replace the
        // layout later, but source cannot change.
        layout = new FieldState(provider);
    }

    public bool GetEnabled()
    {
        return enabled;
    }

    public void SetEnabled(bool value)
    {
        enabled = value;
    }

    public bool GetVisible()
    {
        return visible;
    }

    public void SetVisible(bool value)
    {
        visible = value;
    }

    public string First()
    {
        return first;
    }

    public void SetFirst(string value)
    {
        first = value;
    }

    public string Second()
    {
        return second;
    }

    public void SetSecond(string value)
    {
        second = value;
    }

    public int GetQuality()
    {
        return quality;
    }

    public void SetQuality(int value)
    {
        // Both bounds are inclusive, so 0 and 100 pass while -1 or 101 throw.
        if (value < 0 || value > 100)
        {
            throw new ArgumentException("value");
        }
        quality = value;
    }

    public bool GetHidden()
    {
        return hidden;
    }

    public void SetHidden(bool value)
    {
        hidden = value;
    }

    public string GetTitle()
    {
        return title;
    }

    public void SetTitle(string value)
    {
        title = value;
    }

    public FieldState GetLayout()
    {
        return layout;
    }

    public void SetLayout(FieldState value)
    {
        layout = value;
    }

    public IFontProvider GetSource()
    {
        return source;
    }

    public IEventDispatcher Dispatcher()
    {
        // SetStyle(null) is accepted; the next call here stores the default and returns it instead
        // of null.
        if (style == null)
        {
            style = DefaultValues2.DefaultDispatcher;
        }
        return style;
    }

    public void SetStyle(IEventDispatcher value)
    {
        style = value;
    }
}
