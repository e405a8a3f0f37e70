/*
 * Reads five named numeric values from a NamedItemCollection, one for each With call, and copies
 * them into a new LayoutState2 in Build. Each With method reads its value at the time it is
 * called, so any With call skipped before Build leaves its field at 0.
 */
using System;
using System.Drawing;

internal sealed class PageLayoutBuilder2 : IFluentBuilder
{
    private readonly NamedItemCollection items;
    private readonly DocumentLoader loader;
    private RectangleF bounds;
    private float height;
    private float margin;
    private float padding;
    private float border;
    private float alignment;
    private Border2 primaryFill;
    private Border2 secondaryFill;
    private Border2 fallbackFill;

    public PageLayoutBuilder2(NamedItemCollection reader, DocumentLoader fontSettings)
    {
        // Only the reader is checked for null; the loader may be null.
        if (reader == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077087285));
        }
        this.items = reader;
        this.loader = fontSettings;
    }

    public IFluentBuilder WithHeight()
    {
        this.height = ReadValue(StringTable2.Lookup(-2077087247));

        return this;
    }

    public IFluentBuilder WithMargin()
    {
        this.margin = ReadValue(StringTable2.Lookup(-2077087258));

        return this;
    }

    public IFluentBuilder WithPadding()
    {
        this.padding = ReadValue(StringTable2.Lookup(-2077087722));

        return this;
    }

    public IFluentBuilder WithBorder()
    {
        this.border = ReadValue(StringTable2.Lookup(-2077087744));

        return this;
    }

    public IFluentBuilder WithAlignment()
    {
        this.alignment = ReadValue(StringTable2.Lookup(-2077087693));

        return this;
    }

    public LayoutState2 Build()
    {
        LayoutState2 state = new LayoutState2();
        state.SetBounds(this.bounds);
        state.SetWidth(this.height);
        state.SetHeight(this.margin);
        state.SetMarginLeft(this.padding);
        state.SetMarginTop(this.border);
        state.SetMarginRight(this.alignment);
        state.SetPrimaryFill(this.primaryFill);
        state.SetSecondaryFill(this.secondaryFill);
        state.SetFallbackFill(this.fallbackFill);
        return state;
    }

    private float ReadValue(string name)
    {
        // The value comes back as a double and is narrowed to float.
        return (float)items.bcix(name, 0.0);
    }
}
