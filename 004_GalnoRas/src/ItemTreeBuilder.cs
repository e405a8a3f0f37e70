/*
 * Turns an element's text into a flat list of shape items, one per token. BuildItems works on a
 * fresh builder that shares the package set, so each call starts with an empty list and its own
 * run enumerator. The text is split into runs and each run into tokens. A token matched at its
 * start gets a font looked up by rule and first character, and the run kind picks the item type.
 */
using System;
using System.Collections.Generic;

internal sealed class ItemTreeBuilder
{
    private readonly IPackageSet packages;
    private readonly List<IShape2> items = new List<IShape2>();

    private readonly CharRunEnumerator runs = new CharRunEnumerator();

    public ItemTreeBuilder(IPackageSet internalIndex)
    {
        this.packages = internalIndex;
    }

    public List<IShape2> BuildItems(ElementNode2 a)
    {
        var b = this;
        var c = new ItemTreeBuilder(b.packages);
        c.AddItems(a);
        var d = c.GetItems();
        return d;
    }

    private void AddItems(ElementNode2 a)
    {
        this.runs.Start(a.GetText());

        while (this.runs.AdvanceRun())
        {
            var f = a.GetElements().Font;
            var h = new BufferedPageSource(this.runs.Text(), f);
            while (h.Advance())
            {
                var j = h.CurrentToken();
                // Without a match at the start no font lookup happens, so the element's own font
                // is used unchanged.
                var k = h.IsMatchAtStart()
                    ? this.packages.GetThird().FindFont(h.CurrentRule(), j[0], true)
                    : null;

                var o = CreateItem(a, j, k);
                this.items.Add(o);
            }
        }
    }

    private IShape2 CreateItem(ElementNode2 a, string b, FontDescriptor2 c)
    {
        var d = a.GetElements().Font;

        if (c != null)
            d = new SizedFont(d.GetFontSize(), d.GetFontStyle(), c);

        switch (this.runs.Kind())
        {
            case ElementContext.Sentences:
            case ElementContext.Paragraphs:
            case ElementContext.Paging:
                return new MeasuredText(a, d, b, this.runs.Kind());
            case ElementContext.Pages:
                return new SpaceElement(a, d, this.runs.Kind());
        }

        throw new ArgumentOutOfRangeException();
    }

    private List<IShape2> GetItems()
    {
        return this.items;
    }
}
