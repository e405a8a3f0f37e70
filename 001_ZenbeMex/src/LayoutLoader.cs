/*
 * Fills the inherited items list with one ControlContainer per index from
 * NativeMethods.GetDeviceCount, each holding a PageLayout4 for every mode from GetModeCount plus
 * one built from the device's own LayoutBox. Index 0 is flagged first and becomes currentItem.
 */
using System.Collections.Generic;

internal sealed class LayoutLoader : ItemCollectionBase
{
    public LayoutLoader()
    {
        int i1 = NativeMethods.GetDeviceCount();
        int i;
        for (i = 0; i < i1; i++)
        {
            NativeMethods.GetDeviceInfo(i, out IntBox pi);
            NativeMethods.GetDeviceInfo(i, out LayoutBox pr);
            var prs = new List<PageLayout4>();
            int numProcedures = NativeMethods.GetModeCount(i);
            int j;
            for (j = 0; j < numProcedures; j++)
            {
                NativeMethods.GetDeviceInfo(i, j, out LayoutBox r);
                // Every layout reuses the device's Left and Top; the mode's flags are turned into
                // a priority through GetPriority.
                prs.Add(new PageLayout4(pi.Left, pi.Top, r.X, r.Y, GetPriority(r.Flags), (float)r.Width));
            }
            var parent = new PageLayout4(pi.Left, pi.Top, pr.X, pr.Y, GetPriority(pr.Flags), (float)pr.Width);
            var ps = new ControlContainer(parent, i == 0, prs, ToRectangle(pi), i);
            items.Add(ps);
            if (i == 0)
            {
                currentItem = ps;
            }
        }
    }

    /// <summary>
    /// Only the priority output of the flag query is used; the four coordinate outputs are
    /// discarded.
    /// </summary>
    private int GetPriority(uint z)
    {
        int priority;
        uint x, y, dx, dy;
        NativeMethods.GetDeviceInfo(z, out priority, out x, out y, out dx, out dy);
        return priority;
    }

    private Rectangle2 ToRectangle(IntBox z)
    {
        return new Rectangle2(z.Left, z.Top, z.Right, z.Bottom);
    }

    /// <summary>
    /// Both Evaluate overloads always return true; this one clears the DocumentFactory flag and the
    /// one-argument overload sets it.
    /// </summary>
    public override bool Evaluate(ControlContainer startingSegment, PageLayout4 nextSegment)
    {
        DocumentFactory.SetInitialized(false);
        return true;
    }

    public override bool Evaluate(ControlContainer startingSegment)
    {
        DocumentFactory.SetInitialized(true);
        return true;
    }
}
