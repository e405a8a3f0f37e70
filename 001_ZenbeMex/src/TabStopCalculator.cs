/*
 * Builds the tab stops a paragraph's layout uses: explicit stops from the paragraph's formatting,
 * one extra stop computed from two formatting values, then evenly spaced default stops out to the
 * page width. The overload without a revisions view uses the Final view. Explicit stops are added
 * first, so the extra stop from InsertTabStop is placed before the first later stop, and default
 * stops are appended after the last stop.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Layout;

/// <summary>
/// Provides some functions related to layout calculations.
/// </summary>
internal static class TabStopCalculator
{
    /// <summary>
    /// Returns an array of tab stops for the paragraph.
    /// </summary>
    /// <param name="para">The <see cref="T:ZenbeMex.Paragraph" /> object.</param>
    /// <param name="isBetweenTabs">if set to <c>true</c> [is between tabs].</param>
    /// <returns>Returns an array of <see cref="LSa" /> objects.</returns>
    internal static LSa[] GetTabStops(Paragraph para, bool isBetweenTabs)
    {
        return TabStopCalculator.GetTabStops(para, isBetweenTabs, RevisionsView.Final);
    }

    internal static LSa[] GetTabStops(Paragraph para, bool isBetweenTabs, RevisionsView reviewMode)
    {
        fPa traits = fPa.h(para, para.R(dwa.ww), para.R(dwa.xx), reviewMode);
        double pos = isBetweenTabs ? traits.q() + traits.p() : traits.q();
        TabStopCollection tabStops = traits.x();
        // Clear tabs are gathered first so that a set tab is dropped when any clear tab shares its
        // position, even when the clear tab comes later in the collection.
        TabStopCollection clearedTabs = new TabStopCollection();
        for (int i = 0; i < tabStops.Count; i++)
        {
            TabStop tabStop = tabStops[i];
            if (tabStop.IsClear)
            {
                clearedTabs.Add(tabStop);
            }
        }
        bool extraTab = false;
        System.Collections.Generic.List<LSa> stops = new System.Collections.Generic.List<LSa>();
        for (int index = 0; index < tabStops.Count; index++)
        {
            TabStop tab = tabStops[index];
            if (!tab.IsClear && clearedTabs[tab.Position] == null)
            {
                stops.Add(new LSa(tab));
                if (tab.Position > pos)
                {
                    extraTab = true;
                }
            }
        }
        if (!traits.l() && traits.p() < 0)
        {
            double markerPos = pos + -traits.p();
            TabStopCalculator.InsertTabStop(new LSa(markerPos), stops);
        }
        if (traits.l() && traits.p() <= 0 && (!extraTab || !((Node)para).j().CompatibilityOptions.DoNotUseIndentAsNumberingTabStop))
        {
            double markerPos = pos + -traits.p();
            TabStopCalculator.InsertTabStop(new LSa(markerPos), stops);
        }
        // This is captured before default stops are added. It decides whether backward filling
        // happens below.
        bool stopsFromFormatting = stops.Count != 0;
        double tabStep = ((Document)(object)para.Document).DefaultTabStop;
        // When DefaultTabStop is below 1, no default stops are added.
        if (tabStep >= 1)
        {
            double lastTab = (stops.Count != 0) ? stops[stops.Count - 1].g() : 0.0;
            // This rounds down to a multiple of tabStep. Example: with lastTab 50 and tabStep 36,
            // pos2 becomes 36, then 72. With lastTab -10, pos2 stays 0 because the value is
            // negative.
            double pos2 = System.Math.Truncate(lastTab / tabStep) * tabStep;
            if (lastTab >= 0)
            {
                pos2 += tabStep;
            }
            // Without a parent section, default stops run up to 1584.
            double docPageWidthPts = ((para.ParentSection != null) ? para.ParentSection.PageSetup.E() : 1584);
            while (pos2 < docPageWidthPts)
            {
                stops.Add(new LSa(pos2));
                pos2 += tabStep;
            }
            if (!stopsFromFormatting)
            {
                // When there were no formatting stops, defaults are also filled backwards from the
                // first stop, one tabStep at a time, while the position is still greater than pos.
                double minTab = (stops.Count != 0) ? stops[0].g() : tabStep;
                pos2 = minTab - tabStep;
                while (pos2 > pos)
                {
                    stops.Insert(0, new LSa(pos2));
                    pos2 -= tabStep;
                }
            }
        }
        return stops.ToArray();
    }

    private static void InsertTabStop(LSa tabStop, IList<LSa> tabStops)
    {
        int insertIndex = -1;
        bool isTabStopExists = false;
        for (int i = 0; i < ((System.Collections.Generic.ICollection<LSa>)tabStops).Count; i++)
        {
            LSa tab = tabStops[i];
            if (Fs.C(tab.g(), tabStop.g()))
            {
                isTabStopExists = true;
                break;
            }
            // The new stop goes before the first stop with a greater position. If no stop is
            // greater, it is appended at the end.
            if (tab.g() > tabStop.g())
            {
                insertIndex = i;
                break;
            }
        }
        if (!isTabStopExists)
        {
            if (insertIndex == -1)
            {
                ((System.Collections.Generic.ICollection<LSa>)tabStops).Add(tabStop);
                return;
            }
            tabStops.Insert(insertIndex, tabStop);
        }
    }
}
