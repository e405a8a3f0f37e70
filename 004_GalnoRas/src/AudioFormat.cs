/// <summary>
/// Wraps a one-byte format code with two known values, 0 for undefined and 1 for MP3, handed out by
/// GetUndefined and GetMp3. Name, FileExtension and MimeCode turn the code into text through
/// matching switches, FromFileName picks a format from a file name, and equality and hashing use
/// the byte alone.
/// </summary>
internal readonly struct AudioFormat :
    System.IEquatable<AudioFormat>,
    IFormatDescriptor
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly byte value;

    private static bool AreEqual(AudioFormat x, AudioFormat y) => x.value == y.value;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly AudioFormat UndefinedFormat = new AudioFormat(default(byte));

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly AudioFormat Mp3Format = new AudioFormat(1);

    /// <summary>
    /// The constructor is private, so the two static fields are the only values built here;
    /// default(AudioFormat) also holds 0 and so reads as Undefined.
    /// </summary>
    private AudioFormat(byte inner) => value = inner;

    public string Name
    {
        get
        {
            switch (value)
            {
            case default(byte): return "Undefined";
            case 1: return "MPEG-1 Audio Layer III";
            default: throw new System.ComponentModel.InvalidEnumArgumentException();
            }
        }
    }

    public string FileExtension
    {
        get
        {
            switch (value)
            {
            case default(byte): return "undefined";
            case 1: return "mp3";
            default: throw new System.ComponentModel.InvalidEnumArgumentException();
            }
        }
    }

    public string MimeCode
    {
        get
        {
            switch (value)
            {
            case default(byte): return "undefined";
            case 1: return "audio/mpeg";
            default: throw new System.ComponentModel.InvalidEnumArgumentException();
            }
        }
    }

    public static bool operator ==(AudioFormat left, AudioFormat right) => AreEqual(left, right);

    public static bool operator !=(AudioFormat left, AudioFormat right) => !AreEqual(left, right);

    public bool Equals(AudioFormat other) => AreEqual(this, other);

    public override bool Equals(object obj) => obj != null && obj is AudioFormat && AreEqual(this, (AudioFormat)obj);

    /// <summary>
    /// Hashes the same byte that AreEqual compares, so equal values hash alike.
    /// </summary>
    public override int GetHashCode() => value.GetHashCode();

    public static AudioFormat GetUndefined() => UndefinedFormat;

    public static AudioFormat GetMp3() => Mp3Format;

    /// <summary>
    /// Uses the extension, or the whole name when it has none, strips leading dots, lower-cases and
    /// trims it, then compares it with "mp3": "Song.MP3", ".mp3" and "mp3" all give MP3, and
    /// anything else gives Undefined.
    /// </summary>
    public static AudioFormat FromFileName(string filename)
    {
        if (filename == null)
            throw new System.ArgumentNullException("filename");
        var ext = System.IO.Path.GetExtension(filename);
        if (ext == string.Empty)
            // A tag is file extension.
            ext = filename;
        ext = ext.TrimStart(new[] { '.' })
            .ToLowerInvariant()
            .Trim();
        return string.Equals(ext, GetMp3().FileExtension, System.StringComparison.OrdinalIgnoreCase) ?
            GetMp3() : GetUndefined();
    }
}
