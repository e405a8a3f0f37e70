/*
 * Disposable writer whose Execute and Emit take text with a PdfName, optionally with extra
 * arguments.
 */
using System;

internal interface IResourceWriter : IDisposable
{
    void Execute(string text, PdfName name);

    void Emit(string text, PdfName name);

    void Execute(string text, PdfName name, object[] args);

    bool Execute(PdfName name);
}
