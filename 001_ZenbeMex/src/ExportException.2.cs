/*
 * Describes a failure tied to an element node and keeps the exception that caused it. Create is
 * the only way to build one: it sets the source to FieldKind2.bljp and fills in text, node and
 * inner exception.
 */
using System;
using System.Diagnostics;

internal sealed class ExportException: ParseEventArgs
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Exception innerException;

    private ExportException()
    {
    }

    internal static ExportException Create(string d, ElementNode e, Exception x)
    {
        ExportException obj = new ExportException();
        obj.SetSource(FieldKind2.bljp);
        obj.SetText(d);
        obj.SetNode(e);
        obj.innerException = x;
        return obj;
    }

    public Exception GetInnerException()
    {
        return innerException;
    }

    public string GetMessage()
    {
        // The message comes from the node's akat(), not from the text given to Create.
        return GetNode().akat();
    }
}
