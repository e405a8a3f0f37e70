/*
 * Holds page settings: a label, DrawingOptions built from the constructor argument and replaceable
 * later, and a percentage that defaults to 95.
 */
using System;

internal sealed class PageOptions : SettingsHolder
{
    private string label;

    private DrawingOptions options;

    private int percent = 95;

    public PageOptions(IChainable compressionConfigurations)
    {
        options = new DrawingOptions(compressionConfigurations);
    }

    public DrawingOptions Options()
    {
        return options;
    }

    public void Options(DrawingOptions value)
    {
        options = value;
    }

    public int Percent()
    {
        return percent;
    }

    public void Percent(int value)
    {
        // Accepts 0 to 100 inclusive. Anything outside throws ArgumentException and leaves the
        // stored value unchanged.
        if (value < 0 || value > 100)
        {
            throw new ArgumentException(
                StringTable2.Lookup(-2076847359)
            );
        }

        percent = value;
    }

    public string Label()
    {
        return label;
    }

    public void Label(string value)
    {
        label = value;
    }
}
