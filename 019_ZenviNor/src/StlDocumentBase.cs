using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Basic abstract class for the documents
/// </summary>
internal abstract class StlDocumentBase : IDisposable
{
    #region Members

    /// <summary>
    /// The source name
    /// </summary>
    internal string SourceName;

    /// <summary>
    /// The document context
    /// </summary>
    protected DocumentContext Context;

    /// <summary>
    /// The major version
    /// </summary>
    protected byte MajorVersion;

    /// <summary>
    /// The minor version
    /// </summary>
    protected byte MinorVersion;

    /// <summary>
    /// The header text
    /// </summary>
    protected string HeaderText;

    /// <summary>
    /// The payload bytes
    /// </summary>
    protected byte[] Payload;

    /// <summary>
    /// The label
    /// </summary>
    protected string Label;

    /// <summary>
    /// Switch that tells if the document is loaded
    /// </summary>
    internal bool IsLoaded;

    /// <summary>
    /// A dictionary of byte resources
    /// </summary>
    internal Dictionary<uint, byte[]> ByteResources;

    /// <summary>
    /// A dictionary of object resources
    /// </summary>
    internal Dictionary<uint, PolylineBounds> ObjectResources;

    #endregion

    #region Abstract methods

    /// <summary>
    /// Creates the record
    /// </summary>
    internal abstract CharsetKind CreateRecord();

    /// <summary>
    /// Reads the document from binary stream
    /// </summary>
    internal abstract void Read(BinaryReader reader);

    #endregion

    #region Constructors

    /// <summary>
    /// The resource dictionaries start empty so callers can add entries without null checks.
    /// </summary>
    internal StlDocumentBase()
    {
        this.ByteResources = new Dictionary<uint, byte[]>();
        this.ObjectResources = new Dictionary<uint, PolylineBounds>();
    }

    #endregion

    #region Internal methods

    internal string GetHeaderText()
    {
        return this.HeaderText;
    }

    internal void SetHeaderText(string value)
    {
        this.HeaderText = value;
    }

    internal byte[] GetPayload()
    {
        return this.Payload;
    }

    internal void SetPayload(byte[] value)
    {
        this.Payload = value;
    }

    internal string GetLabel()
    {
        return this.Label;
    }

    internal void SetLabel(string value)
    {
        this.Label = value;
    }

    internal byte GetMajorVersion()
    {
        return this.MajorVersion;
    }

    internal byte GetMinorVersion()
    {
        return this.MinorVersion;
    }

    #endregion

    /// <summary>Disposes the object.</summary>
    public void Dispose()
    {
        // Dispose only drops the dictionary references. After this call, code that touches
        // ByteResources or ObjectResources receives null.
        this.ByteResources = null;
        this.ObjectResources = null;
    }
}
