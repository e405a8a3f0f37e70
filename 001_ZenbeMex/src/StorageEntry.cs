using System;

internal class StorageEntry
{
    /// <summary>
    /// Cap on stored header bytes; Header truncates longer values to this length.
    /// </summary>
    private const int ConstHeaderLength = 10;

    private byte[] header;
    private string name;
    private string path;
    private string storage;
    private string extension;
    private string type;
    private long size;
    
    public StorageEntry()
    {
    }

    /// <summary>
    /// Name field.
    /// </summary>
    public string Name
    {
        get { return name; }
        set { name = value; }
    }

    /// <summary>
    /// Path field.
    /// </summary>
    public string Path
    {
        get { return path; }
        set { path = value; }
    }

    /// <summary>
    /// Storage field.
    /// </summary>
    public string Storage
    {
        get { return storage; }
        set { storage = value; }
    }

    /// <summary>
    /// Extension field.
    /// </summary>
    public string Extension
    {
        get { return extension; }
        set { extension = value; }
    }

    /// <summary>
    /// Type field.
    /// </summary>
    public string Type
    {
        get { return type; }
        set { type = value; }
    }

    /// <summary>
    /// File header. If the value is longer than 10 bytes, its first 10 bytes are
    /// copied to a new array with the length = 10 and the rest is lost.
    /// Otherwise the value is stored as it is.
    /// </summary>
    public byte[] Header
    {
        get { return header; }
        // Null or arrays of 10 bytes or fewer are stored as the same reference, so later caller
        // changes show through. Only longer arrays are cut to a fresh 10-byte copy.
        set
        {
            byte[] arrTemp = new byte[ConstHeaderLength];

            if ((value != null) && (value.Length > ConstHeaderLength))
            {
                Array.ConstrainedCopy(value, 0, arrTemp, 0, ConstHeaderLength);
                header = arrTemp;
            }
            else
                header = value;
        }
    }

    /// <summary>
    /// Size field.
    /// </summary>
    public long Size
    {
        get { return size; }
        set { size = value; }
    }
}
