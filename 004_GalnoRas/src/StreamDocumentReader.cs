/*
 * Loads a whole document from a stream at construction, with null load options, and hands out its
 * elements one XmlTag at a time; Read and Reset just forward to the enumerator, and Version is
 * fixed at 1.
 */
using System;
using System.IO;

internal sealed class StreamDocumentReader : IChangeSession, IDisposable
{
    #region Variables
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    DocumentElementEnumerator enumerator;
    #endregion 
    #region Ctor
    public StreamDocumentReader(Stream stream)
    {
        this.enumerator = new DocumentElementEnumerator(DocumentLoader2.Load(stream, (GalnoRas.Parser.Options.LoadOptions)null));
    }
    #endregion

    #region Properties

    public int Version() => 1;

    #endregion

    #region Methods

    public XmlTag Read()
    {
        DocumentElementEnumerator source = this.enumerator;
        return source.Read();
    }

    public void Reset()
    {
        DocumentElementEnumerator source = this.enumerator;
        source.Reset();
    }
    #endregion
    #region IDisposable Members
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Clears the field after disposing the enumerator, so repeated Dispose calls do nothing, while
    /// Read or Reset afterwards hit a null reference.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (disposing && (this.enumerator != null))
        {
            this.enumerator.Dispose();
            this.enumerator = null;
        }
    }
    #endregion
}
