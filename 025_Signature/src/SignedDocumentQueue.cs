/*
 * Keeps signed document entries in first-in first-out order. TryAdd always enqueues and returns
 * true, Accepts takes every name, and CopyDocuments returns a new queue holding the same entries.
 */
using System.Collections.Generic;
using GalnoRas.Signature.Domain;

internal class SignedDocumentQueue
{
    internal SignedDocumentQueue()
    {
        Documents = new Queue<SignedDocumentInfo>();
    }

    internal Queue<SignedDocumentInfo> Documents { get; set; }

    public Queue<SignedDocumentInfo> CopyDocuments()
    {
        return new Queue<SignedDocumentInfo>(Documents);
    }

    internal virtual bool TryAdd(string fileName)
    {
        Documents.Enqueue(new SignedDocumentInfo(fileName));
        return true;
    }

    internal virtual bool Accepts(string fileName)
    {
        return true;
    }
}
