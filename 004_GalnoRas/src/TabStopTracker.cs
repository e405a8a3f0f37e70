/*
 * Finds the tabs that come before a paragraph's layout position and keeps them on a static stack
 * for later pops. PushTabStops walks back from the paragraph to the previous paragraph and pushes
 * one entry per tab. The stack is shared across all calls and is emptied only by popping or by
 * ClearTabStack.
 */
using ZenbeMex;
using ZenbeMex.Layout;
using System.Collections.Generic;
using System.IO;

internal static partial class TabStopTracker
{
    private static readonly Stack<TabStopEntry> Tabs = new Stack<TabStopEntry>();

    internal static void PushTabStops(Paragraph p)
    {
        Document doc = p.Document as Document;
        if (doc == null)
        {
            return;
        }

        LayoutCollector layoutCollector = new LayoutCollector(doc);
        LayoutEnumerator enumerator = new LayoutEnumerator(doc);

        using (MemoryStream stream = new MemoryStream())
        {
            // The saved bytes are never read; the layout lookups below run only after this save.
            doc.Save(stream, SaveFormat.Xps);

            var entity = layoutCollector.GetEntity(p);
            // A paragraph with no layout entity pushes nothing.
            if (entity == null)
                return;

            enumerator.Current = entity;
            TabStop[] tabStops = p.GetEffectiveTabStops();
            int tabCounter = 0;
            // The first tab met while walking back takes tabStops[0]. For example, with two
            // effective stops and three tabs, the third tab met gets a width-only entry. Pops come
            // in reverse of the walk.
            while (enumerator.MovePreviousLogical())
            {
                if (enumerator.Kind == "PARAGRAPH")
                {
                    break;
                }

                if (enumerator.Kind == "TAB")
                {
                    if (tabStops.Length <= tabCounter)
                    {
                        Tabs.Push(new TabStopEntry(enumerator.Rectangle.Width));
                    }
                    else
                    {
                        Tabs.Push(new TabStopEntry(tabStops[tabCounter], enumerator.Rectangle.Width));
                    }

                    tabCounter++;
                }
            }
        }
    }

    internal static TabStopEntry PopTabStop()
    {
        if (Tabs.Count == 0)
        {
            // An empty stack gives a placeholder with no tab stop and zero width instead of
            // throwing.
            return new TabStopEntry(null, 0);
        }

        return Tabs.Pop();
    }

    internal static void ClearTabStack()
    {
        Tabs.Clear();
    }

    /// <summary>
    /// Temporal tab info storage.
    /// </summary>
    internal sealed partial class TabStopEntry
    {
        private TabStop _tabStop;
        private float _tabWidth;

        internal TabStopEntry(TabStop tabStop, float width)
        {
            this.SetTabStop(tabStop);
            this.SetTabWidth(width);
        }

        /// <summary>
        /// This entry leaves the tab stop unset.
        /// </summary>
        internal TabStopEntry(float width)
        {
            this.SetTabWidth(width);
        }
    }
}
