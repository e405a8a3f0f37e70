internal class FileHeaderInfo
{
    // ----- Data Members -----
    byte[] header;
    string name;
    string path;
    string file;
    string extension;
    string type;
    long size;

    // Property 'Name'
    public string Name
    {
        get { return name; }
        set { name = value; }
    }

    // Property 'Path'
    public string Path
    {
        get { return path; }
        set { path = value; }
    }

    // Property 'Storage'
    public string Storage
    {
        get { return file; }
        set { file = value; }
    }

    // Property 'Extension'
    public string Extension
    {
        get { return extension; }
        set { extension = value; }
    }

    // Property 'Type'
    public string Type
    {
        get { return type; }
        set { type = value; }
    }

    // Property 'Header'
    public byte[] Header
    {
        get { return header; }
        set
        {
            // Longer values are cut to the 10-byte header length
            byte[] temp_Data = new byte[10];

            if (value != null && value.Length > 10)
            {
                System.Array.ConstrainedCopy(value, 0, temp_Data, 0, 10);
                header = temp_Data;
            }
            else header = value;
        }
    }

    // Property 'Size'
    public long Size
    {
        get { return size; }
        set { size = value; }
    }
}
