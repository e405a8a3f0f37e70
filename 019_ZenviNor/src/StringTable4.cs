using System;
using System.Collections.Generic;

/// <summary>
/// Table that assigns each distinct string a stable index.
/// </summary>
internal sealed class StringTable4
{
    /// <summary>
    /// List of the registered strings
    /// </summary>
    private readonly List<string> layoutObjectsMap;
    /// <summary>
    /// Constructor for the string table
    /// </summary>
    public StringTable4()
        : base()
    {
        this.layoutObjectsMap = new List<string>();
    }

    /// <summary>
    /// Gets the registered strings.
    /// </summary>
    public System.Collections.Generic.ICollection<string> GetStrings()
    {
        // Returns the live list, so callers see later additions and may change indexes by editing
        // it.
        return this.layoutObjectsMap;
    }

    /// <summary>
    /// Decodes the specified data and returns a reference for it.
    /// </summary>
    public ValueFormatter ToReference(byte[] handleObject)
    {
        if (handleObject == null)
        {
            throw new ArgumentNullException("handleObject");
        }

        // get blob handle value
        string blobkHandle = StreamUtils.djxd(handleObject);

        // find or add the index
        int internalHandle = this.GetLayoutInternalHandle(blobkHandle);

        // Every reference shares one resource name and differs only by index.
        NamedIndex handle = new NamedIndex(ResourceStrings2.GetString(-923352008), internalHandle);
        return handle;
    }

    /// <summary>
    /// Gets the index of the string, adding it when missing.
    /// </summary>
    /// <param name="handleStr">The handle string.</param>
    private int GetLayoutInternalHandle(string handleStr)
    {
        // check if the list contains handleStr
        int pos = this.layoutObjectsMap.IndexOf(handleStr);
        // Lookup is a linear scan, so each call costs time proportional to the table size.
        if (pos != -1)
        {
            return pos;
        }

        // add the handle and return it's position
        this.layoutObjectsMap.Add(handleStr);
        // New strings get the next index; equal strings always map to the first index given.
        return this.layoutObjectsMap.Count - 1;
    }
}
