/*
 * Bundles the objects used while processing one document: the document itself, an index resolver,
 * an indexed store, an optional layout state and a per-context integer dictionary. It forwards
 * warnings to the stored callback, tagged as coming from the document.
 */
using System.Collections.Generic;
using ZenbeMex;

internal sealed class DocumentContext4
{
    #region Private Fields

    internal DocumentBase document;
    internal IIndexResolver resolver;
    internal IIndexedStore store;
    internal LayoutState layout;
    private readonly IWarningCallback callback;
    internal Dictionary<int, int> counts = new Dictionary<int, int>();

    #endregion

    #region Private Constructors

    /// <summary>
    /// This overload leaves layout null; use the other constructor when a LayoutState is available.
    /// </summary>
    internal DocumentContext4(DocumentBase doc, IIndexResolver lt,
            IIndexedStore record, IWarningCallback warningCallback)
    {
        document = doc;
        resolver = lt;
        store = record;
        callback = warningCallback;
    }

    internal DocumentContext4(DocumentBase doc, IIndexResolver lt,
            IIndexedStore record, LayoutState vu,
            IWarningCallback warningCallback)
    {
        document = doc;
        resolver = lt;
        store = record;
        layout = vu;
        callback = warningCallback;
    }

    #endregion

    internal void ReportWarning(string message)
    {
        WarningReporter2.WarnUnexpectedContent(callback, WarningSource.Doc, message);
    }

    /// <summary>
    /// Unlike ReportWarning, which goes through WarnUnexpectedContent, this reports through
    /// WarnDataLoss; both pass the same callback and source.
    /// </summary>
    internal void ReportNotice(string message)
    {
        WarningReporter2.WarnDataLoss(callback, WarningSource.Doc, message);
    }
}
