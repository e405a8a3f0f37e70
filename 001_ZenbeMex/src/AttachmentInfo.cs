class AttachmentInfo
{
    private byte[] header;

    private string name;

    private string path;

    private string storage;

    private string extension;

    private string type;

    private long size;

    /// <summary>
    /// Gets or sets the name.
    /// </summary>
    /// <value>The name.</value>
    public string Name
    {
        get
        {
            return name;
        }
        set
        {
            name = value;
        }
    }

    /// <summary>
    /// Gets or sets the path.
    /// </summary>
    /// <value>Original full path for the file.</value>
    public string Path
    {
        get
        {
            return path;
        }
        set
        {
            path = value;
        }
    }

    /// <summary>
    /// Gets or sets the storage.
    /// </summary>
    /// <value>Storage or root directory.</value>
    public string Storage
    {
        get
        {
            return storage;
        }
        set
        {
            storage = value;
        }
    }

    /// <summary>
    /// Gets or sets the extension.
    /// </summary>
    /// <value>dot + extension.</value>
    public string Extension
    {
        get
        {
            return extension;
        }
        set
        {
            extension = value;
        }
    }

    /// <summary>
    /// Gets or sets the type of the content.
    /// </summary>
    /// <value>Mime type of the file.</value>
    public string Type
    {
        get
        {
            return type;
        }
        set
        {
            type = value;
        }
    }

    /// <summary>
    /// Gets or sets the header (first 10 bytes).
    /// </summary>
    /// <value>Raw header bytes.</value>
    public byte[] Header
    {
        get
        {
            return header;
        }
        set
        {
            // Only inputs longer than 10 bytes are cut to their first 10 bytes into a new array.
            // Null or shorter arrays are stored as given, without a copy.
            byte[] dst = new byte[10];
            if (value != null && value.Length > 10)
            {
                System.Array.ConstrainedCopy(value, 0, dst, 0, 10);
                header = dst;
                return;
            }
            header = value;
        }
    }

    /// <summary>
    /// Gets or sets the byte count.
    /// </summary>
    /// <value>Byte count of the file.</value>
    public long Size
    {
        get
        {
            return size;
        }
        set
        {
            size = value;
        }
    }
}
