/*
 * A notification that carries a node type and an XPath string. Do hands both to the given
 * DocumentMover's TryMoveDocument and returns its result.
 */
using System.Diagnostics;
using GalnoRas.Search.Common;

internal sealed class TextMatchNotification
    : Notification
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string nodeType;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string xpath;

    internal TextMatchNotification(string nodeType, string xpath)
    {
        this.nodeType = nodeType;
        this.xpath = xpath;
    }

    internal override bool Do(DocumentMover node) { return node.TryMoveDocument(this.nodeType, this.xpath); }
}
