/// <summary>
/// Value key built from a location, target format, file path and resolution; equal keys produce
/// equal hash codes.
/// </summary>
internal sealed class FormatKey2
{
    private readonly OpCode3 mNodeLocation;
    private readonly FlagSet08 mTargetFormat;
    private readonly string mFilePath;
    private readonly FlagSet06 mResolution;

    /// <summary>
    /// Initializes a new instance of the <see cref="FormatKey2" /> class.
    /// </summary>
    public FormatKey2()
        : this(OpCode3.None)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FormatKey2" /> class.
    /// </summary>
    public FormatKey2(OpCode3 location)
        : this(location, FlagSet08.Standard, string.Empty, FlagSet06.None)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FormatKey2" /> class.
    /// </summary>
    public FormatKey2(OpCode3 location, FlagSet08 targetFormat, string filePath)
        : this(location, targetFormat, filePath, FlagSet06.None)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FormatKey2" /> class.
    /// </summary>
    public FormatKey2(OpCode3 location, FlagSet08 targetFormat, string filePath, FlagSet06 resolution)
    {
        mNodeLocation = location;
        mTargetFormat = targetFormat;
        mFilePath = filePath;
        mResolution = resolution;
    }

    /// <summary>
    /// Returns true if the specified key has the same values as the current one.
    /// </summary>
    protected bool IsSameKey(FormatKey2 d)
    {
        // Compares all four fields; the label uses string equality, so two null labels are equal.
        // The argument must not be null.
        return this.GetFormat() == d.GetFormat() && this.GetVersion() == d.GetVersion() && this.GetLabel() == d.GetLabel() && this.GetOptions() == d.GetOptions();
    }

    /// <summary>
    /// Returns true if the specified <see cref="System.Object" /> is equal to the current <see cref="System.Object" />.
    /// </summary>
    /// <param name="obj">Object to compare.</param>
    /// <returns>True when objects are equal.</returns>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        // An exact type match is required, so equality stays symmetric for any derived type.
        if (obj.GetType() != this.GetType())
        {
            return false;
        }

        return this.IsSameKey((FormatKey2)obj);
    }

    /// <summary>
    /// Serves as a hash function for a particular type.
    /// </summary>
    public override int GetHashCode()
    {
        // Mixes the four fields with the factor 397; a null label adds 0. The fields are readonly,
        // so the hash cannot change while the key sits in a hash table.
        return (((((int)this.GetFormat() * 397) ^ (int)this.GetVersion()) * 397) ^ (!ReferenceEquals(this.GetLabel(), null) ? this.GetLabel().GetHashCode() : 0)) * 397 ^ unchecked((int)this.GetOptions());
    }

    internal OpCode3 GetFormat()
    {
        return mNodeLocation;
    }

    internal FlagSet08 GetVersion()
    {
        return mTargetFormat;
    }

    internal string GetLabel()
    {
        return mFilePath;
    }

    internal FlagSet06 GetOptions()
    {
        return mResolution;
    }
}
