/*
 * Parses a whole stream into an ElementCollector up front, in the constructor. Read then hands out
 * the collected XmlTag elements one at a time and returns null once they run out. Reset starts
 * again from the first element without parsing the stream a second time.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class ElementReader : IChangeSession, IDisposable
{
    #region fields
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly ElementCollector collector;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private IEnumerator<XmlTag> enumerator;
    #endregion
    #region constructor
    public ElementReader(Stream document)
    {
        if (document == null)
            throw new ArgumentNullException("document");
        this.collector = new ElementCollector();
        // Rewinds before parsing, so the whole stream is read whatever its current position. A
        // stream that cannot seek throws here.
        document.Position = 0;
        DocumentParser.ajwy(document, this.collector);
    }
    #endregion
    #region methods
    public int Version()
    {
        return 2;
    }

    /// <summary>
    /// The enumerator over collector.bwao() is created on the first call and kept between calls.
    /// Once it has no more elements, every later call returns null until Reset is called.
    /// </summary>
    public XmlTag Read()
    {
        if (enumerator == null)
        {
            enumerator = collector.bwao().GetEnumerator();
        }

        if (enumerator.MoveNext())
        {
            return enumerator.Current;
        }

        return null;
    }

    public void Reset()
    {
        enumerator = null;
    }

    public void Dispose()
    {
        Dispose(true);
    }

    private void Dispose(bool disposing)
    {
        if (disposing && enumerator != null)
        {
            enumerator.Dispose();
            enumerator = null;
        }
    }
    #endregion
    #region internal class
    private sealed class ElementCollector : ElementCollection2
    {
        private readonly List<XmlTag> elements;
        private readonly Stack<string> tagStack;
        public ElementCollector()
        {
            elements = new List<XmlTag>();
            tagStack = new Stack<string>();
        }
    }
    #endregion
}
