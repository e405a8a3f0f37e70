/*
 * Brackets work on a document: the constructor calls fcxq, and Dispose or Close calls fcxr, so a
 * using block pairs the two calls.
 */
using System;
using System.Diagnostics;
using ZenbeMex;

internal sealed class DocumentUpdateScope2 : IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly DocumentBase document;

    internal DocumentUpdateScope2(DocumentBase document)
    {
        this.document = document;
        this.document.fcxq();
    }

    public void Close()
    {
        Dispose();
    }

    public void Dispose()
    {
        document.fcxr();
    }
}
