/*
 * Wraps a file or a caller-supplied stream in a StreamReader so that callers can pull character
 * data in chunks through ICharReader. A null or empty encoding name falls back to
 * LibraryInfo.DefaultEncoding. FromDocument chooses the constructor from the document's source
 * kind. Dispose closes the reader first and then the stream.
 */
using GalnoRas.Search.Common;
using System;
using System.Diagnostics;
using System.IO;

internal sealed class DocumentTextReader2 : ICharReader, IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Stream stream;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly StreamReader reader;

    public DocumentTextReader2(string filePath, string textInputEncoding)
    {
        // FileShare.ReadWrite lets the file open even while another handle has it open for
        // writing.
        stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        var textEncoding = System.Text.Encoding.GetEncoding(string.IsNullOrEmpty(textInputEncoding) ? LibraryInfo.DefaultEncoding : textInputEncoding);
        reader = new StreamReader(stream, textEncoding);
    }

    public DocumentTextReader2(Stream objectStream, string textInputEncoding)
    {
        // The passed stream is disposed by Dispose together with the reader, so this object takes
        // ownership of it.
        stream = objectStream;
        var textEncoding = System.Text.Encoding.GetEncoding(string.IsNullOrEmpty(textInputEncoding) ? LibraryInfo.DefaultEncoding : textInputEncoding);
        reader = new StreamReader(objectStream, textEncoding);
    }

    public static DocumentTextReader2 FromDocument(Document document, string textInputEncoding)
    {
        switch (document.DocumentSourceKind)
        {
            case DocumentSourceKind.File:
                return new DocumentTextReader2(document.DocumentKey, textInputEncoding);
            case DocumentSourceKind.Stream:
                // Stream documents give up their content stream through a cast. Any kind other
                // than File or Stream throws.
                return new DocumentTextReader2((Stream)((StreamDocument)document).GetContentStream(), textInputEncoding);
            default:
                throw new InvalidOperationException("Invalid document source kind: " + document.DocumentSourceKind.ToString());
        }
    }

    public int ReadChars(char[] buffer, int index, int count)
    {
        // Returns the number of chars actually read, which can be fewer than count. A result of 0
        // means the input is exhausted.
        return reader.Read(buffer, index, count);
    }

    public void Dispose()
    {
        reader.Dispose();
        stream.Dispose();
    }
}
