/*
 * For each processed page, reads counter[index] and passes it to list.djhr unless
 * ChangeCounter.evhg returns true for it; subclasses supply the rest of the PageProcessor
 * behavior.
 */
using ZenbeMex.Drawing;
using ZenbeMex.Fonts;
using ZenbeMex.Lists;
using ZenbeMex.Rendering;
using ZenbeMex.Settings;
using ZenbeMex.Shaping;
using ZenbeMex.Themes;

internal abstract class IndexedWriter : PageProcessor
{
    private readonly ChangeCounter counter;

    protected IndexedWriter(ChangeCounter counter)
    {
        this.counter = counter;
    }

    internal override void ProcessPage(int index, IndexList list)
    {
        int value = counter[index];

        if (!ChangeCounter.evhg(value))
            list.djhr(value);
    }
}
