/*
 * Searches a layout for a break position by applying trial breaks and rereading two measures.
 * Execute stores the layout and runs Optimize between cdea and cdeb. Optimize loops through
 * ApplyBreak until one of three things happens: a measure reaches the cdef minimum, the second
 * measure grows past its best value, or neither measure shrinks. The result is then clamped by the
 * first container's baia and by cdee.
 */
using ZenbeMex.Layout;
using System;

internal sealed class BreakOptimizer
{
    private iwa layout;

    public BreakOptimizer()
    {
    }

    internal void Execute(iwa layout)
    {
        this.Initialize(layout);
        try
        {
            this.layout.cdea();
            this.Optimize();
        }
        finally
        {
            // In finally, so cdeb follows cdea even if Optimize throws.
            this.layout.cdeb();
        }
    }

    private void Initialize(iwa layout)
    {
        this.layout = layout;
        bool flag = false;
        for (int i = 0; i < layout.cddz().Count; i++)
        {
            flag |= !layout.cddz()[i].bydd();
        }
    }

    private void Optimize()
    {
        Container2 firstContainer = this.layout.cddz()[0];
        int minimum = this.layout.cdef();
        // Starts at int.MaxValue, so the first pass never stops on the growth check.
        int bestSecondary = int.MaxValue;
        int primary;
        int secondary;
        int newPrimary;
        int newSecondary;
        bool applyBreak = true;
        do
        {
            primary = this.layout.cddz(true);
            secondary = this.layout.cddz(false);
            if ((primary <= minimum) || (secondary <= minimum))
            {
                applyBreak = false;
                break;
            }
            // Example: primary 10, secondary 8, minimum 3 gives ApplyBreak(7); if the rereads give
            // 9 and 7, both fell, so the loop repeats.
            this.ApplyBreak(secondary - 1);
            newPrimary = this.layout.cddz(true);
            newSecondary = this.layout.cddz(false);
            if (newSecondary > bestSecondary)
            {
                break;
            }
            bestSecondary = newSecondary;
        }
        while ((primary > newPrimary) || (secondary > newSecondary));
        // False only when a measure reached the minimum; then no final break is applied.
        if (applyBreak)
        {
            this.ApplyBreak(primary);
        }
        this.layout.cddz(Math.Min(this.layout.cddz(true), firstContainer.baia()));
        int limit = this.layout.cdee();
        if (limit < firstContainer.baia())
        {
            this.layout.cddz(limit);
        }
    }

    private void ApplyBreak(int position)
    {
        this.layout.cded();
        this.layout.cddz(position);
        this.layout.cddz()[this.layout.cddz().Count - 1].aqhq(0x3fffffff);
        this.layout.cdec();
    }
}
