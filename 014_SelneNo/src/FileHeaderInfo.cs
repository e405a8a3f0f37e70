using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

/// <summary>
/// Keeps file information.
/// </summary>
internal class FileHeaderInfo
{
    /// <summary>
    ///     File header (10 bytes).
    /// </summary>
    private byte[] _header10;

    /// <summary>
    ///     File name.
    /// </summary>
    private string _name;

    /// <summary>
    ///     File path.
    /// </summary>
    private string _path;

    /// <summary>
    ///     File storage.
    /// </summary>
    private string _storage;

    /// <summary>
    ///     File extension.
    /// </summary>
    private string _extension;

    /// <summary>
    ///     File type.
    /// </summary>
    private string _type;

    /// <summary>
    ///     File size in bytes.
    /// </summary>
    private long _sizeInBytes;

    /// <summary>
    ///     Gets or sets the name of the file.
    /// </summary>
    /// <value>
    ///     Name of the file.
    /// </value>
    public string Name
    {
        get => _name;

        set => _name = value;
    }

    /// <summary>
    ///     Gets or sets the path to the file.
    /// </summary>
    /// <value>
    ///     Path to the file.
    /// </value>
    public string Path
    {
        get => _path;

        set => _path = value;
    }

    /// <summary>
    ///     Gets or sets the file storage.
    /// </summary>
    /// <value>
    ///     File storage.
    /// </value>
    public string Storage
    {
        get => _storage;

        set => _storage = value;
    }

    /// <summary>
    ///     Gets or sets the file extension.
    /// </summary>
    /// <value>
    ///     File extension.
    /// </value>
    public string Extension
    {
        get => _extension;

        set => _extension = value;
    }

    /// <summary>
    ///     Gets or sets the type of the file.
    /// </summary>
    /// <value>
    ///     Type of the file.
    /// </value>
    public string Type
    {
        get => _type;

        set => _type = value;
    }

    /// <summary>
    ///     Gets or sets the header.
    /// Values longer than 10 bytes are cut to their first 10 bytes.
    /// </summary>
    /// <value>
    ///     The header.
    /// </value>
    public byte[] Header
    {
        // Returns the held array itself, so a caller editing it changes this header.
        get => _header10;

        set
        {
            // A new 10-byte buffer is allocated on every set but kept only for values longer than
            // 10 bytes.
            var ret = new byte[10];
            if (value != null && value.Length > 10)
            {
                Array.ConstrainedCopy(value, 0, ret, 0, 10);
                _header10 = ret;
            }
            else
            {
                // Null and values of up to 10 bytes are stored as the caller's own array, not
                // copied, so later edits to it show through Header.
                _header10 = value;
            }
        }
    }

    /// <summary>
    ///     Gets or sets the size.
    /// </summary>
    /// <value>
    ///     The size in bytes.
    /// </value>
    public long Size
    {
        get => _sizeInBytes;

        // No check is made, so any long value, including a negative one, is kept.
        set => _sizeInBytes = value;
    }
}
