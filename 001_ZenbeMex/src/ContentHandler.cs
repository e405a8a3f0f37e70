/*
 * Dispatches an element to a handler chosen by the element's local name. The static constructor
 * fills one name-to-handler table a single time for the type, and many names share the one
 * DataLossHandler.Instance. TryHandle reads the current element through d.eofa(), looks up its
 * name, runs the handler and passes any non-null record it returns to e.dhbq().cqgb.
 */
using System.Collections.Generic;

internal abstract class ContentHandler
{
    /// <summary>
    /// Uses the default string comparer, so lookups are ordinal and case-sensitive.
    /// </summary>
    private static readonly Dictionary<string, ContentHandler> handlers;
    static ContentHandler()
    {
        handlers = new Dictionary<string, ContentHandler>();
        handlers[StringTable2.Lookup(-2076940116)] = new vbv();
        handlers[StringTable2.Lookup(-2076721033)] = new kjx();
        handlers[StringTable2.Lookup(-2076432664)] = new FormattingWarningReader();
        handlers[StringTable2.Lookup(-2076308030)] = new FormattingLossChecker();
        handlers[StringTable2.Lookup(-2076983762)] = new jiq();
        handlers[StringTable2.Lookup(-2076244932)] = DataLossHandler.Instance;
        handlers[StringTable2.Lookup(-2076297894)] = DataLossHandler.Instance;
        handlers[StringTable2.Lookup(-2076297909)] = DataLossHandler.Instance;
        handlers[StringTable2.Lookup(-2076297920)] = DataLossHandler.Instance;
        handlers[StringTable2.Lookup(-2076297865)] = DataLossHandler.Instance;
        handlers[StringTable2.Lookup(-2076798499)] = DataLossHandler.Instance;
        handlers[StringTable2.Lookup(-2076297830)] = DataLossHandler.Instance;
        handlers[StringTable2.Lookup(-2076357793)] = DataLossHandler.Instance;
        handlers[StringTable2.Lookup(-2076936620)] = DataLossHandler.Instance;
        handlers[StringTable2.Lookup(-2076718242)] = DataLossHandler.Instance;
        handlers[StringTable2.Lookup(-2076297844)] = DataLossHandler.Instance;
        handlers[StringTable2.Lookup(-2076985917)] = DataLossHandler.Instance;
        handlers[StringTable2.Lookup(-2076297806)] = DataLossHandler.Instance;
        handlers[StringTable2.Lookup(-2076232502)] = DataLossHandler.Instance;
        handlers[StringTable2.Lookup(-2076248225)] = DataLossHandler.Instance;
        handlers[StringTable2.Lookup(-2076297821)] = DataLossHandler.Instance;
    }

    protected ContentHandler()
    {
    }
    /// <summary>
    /// May return null when there is no record to add; TryHandle still reports the element as
    /// handled.
    /// </summary>
    protected abstract ItemRecord Handle(DocumentContext9 d);
    internal static bool TryHandle(DocumentContext9 d, oxs e)
    {
        var t0 = d.eofa();
        ContentHandler t1;
        // TryGetValue leaves t1 null for a name with no entry, and such names return false without
        // any handler running.
        handlers.TryGetValue(t0.GetLocalName(), out t1);
        if (t1 == null)
        {
            return false;
        }

        var t2 = t1.Handle(d);
        if (t2 != null)
        {
            e.dhbq().cqgb(t2);
        }

        return true;
    }
}
