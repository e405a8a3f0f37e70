/// <summary>
/// Holds cipher parameters of an encoded block.
/// </summary>
internal sealed class CipherParameters3
{
    /// <summary>
    /// Version value.
    /// </summary>
    private int version;

    /// <summary>
    /// Flags value.
    /// </summary>
    private int flags;

    /// <summary>
    /// Level value.
    /// </summary>
    private int level;

    /// <summary>
    /// Width value.
    /// </summary>
    private int width;

    /// <summary>
    /// Height value.
    /// </summary>
    private int height;

    /// <summary>
    /// Stride value.
    /// </summary>
    private int stride;

    /// <summary>
    /// Length value.
    /// </summary>
    private int length;

    /// <summary>
    /// Algorithm value.
    /// </summary>
    private ImageCompression algorithm;

    /// <summary>
    /// Key bytes.
    /// </summary>
    private byte[] key;

    /// <summary>
    /// Initialization vector bytes.
    /// </summary>
    private byte[] iv;

    /// <summary>
    /// Salt bytes.
    /// </summary>
    private byte[] salt;

    /// <summary>
    /// Initializes a new instance of the <see cref="CipherParameters3"/> class.
    /// </summary>
    public CipherParameters3(int version, int flags, int level,
        ImageCompression algorithm,
        int width, int height, int stride, int length,
        byte[] key,
        byte[] iv, byte[] salt)
    {
        // Values are stored exactly as given; no range or null check is made here.
        SetVersion(version);
        SetFlags(flags);
        SetLevel(level);
        SetAlgorithm(algorithm);
        SetWidth(width);
        SetHeight(height);
        SetStride(stride);
        SetLength(length);
        // Arrays are kept by reference, so later changes by the caller show through the getters.
        SetKey(key);
        SetIv(iv);
        SetSalt(salt);
    }

    /// <summary>
    /// Checks whether the key is missing or empty.
    /// </summary>
    /// <returns><c>true</c> if the key is missing or empty; otherwise, <c>false</c>.</returns>
    public bool HasEmptyKey()
    {
        // Null and a zero-length key both count as empty.
        if (Key() != null)
        {
            return (Key().Length == 0);
        }

        return true;
    }

    /// <summary>
    /// Getters have no setters outside the class, so the fields are fixed after construction,
    /// though array contents can still change.
    /// </summary>
    public int Version()
    {
        return this.version;
    }

    private void SetVersion(int value)
    {
        version = value;
    }

    public int Flags()
    {
        return this.flags;
    }

    private void SetFlags(int value)
    {
        flags = value;
    }

    public int Level()
    {
        return this.level;
    }

    private void SetLevel(int value)
    {
        level = value;
    }

    public int Width()
    {
        return this.width;
    }

    private void SetWidth(int value)
    {
        width = value;
    }

    public int Height()
    {
        return this.height;
    }

    private void SetHeight(int value)
    {
        height = value;
    }

    public int Stride()
    {
        return this.stride;
    }

    private void SetStride(int value)
    {
        stride = value;
    }

    public int Length()
    {
        return this.length;
    }

    private void SetLength(int value)
    {
        length = value;
    }

    public ImageCompression Algorithm()
    {
        return this.algorithm;
    }

    private void SetAlgorithm(ImageCompression value)
    {
        algorithm = value;
    }

    public byte[] Key()
    {
        return this.key;
    }

    /// <summary>
    /// A private setter keeps the key assignable only from the constructor.
    /// </summary>
    private void SetKey(byte[] value)
    {
        key = value;
    }

    public byte[] Iv()
    {
        return this.iv;
    }

    private void SetIv(byte[] value)
    {
        iv = value;
    }

    public byte[] Salt()
    {
        return this.salt;
    }

    private void SetSalt(byte[] value)
    {
        salt = value;
    }
}
