/*
 * Gets and sets an ISignatureHost and lists DocumentResultState entries.
 */
using System.Collections.Generic;

internal interface IDocumentProperties2
{
    ISignatureHost GetSettings3();

    void SetSettings(ISignatureHost host);

    List<DocumentResultState> GetEntries();
}
