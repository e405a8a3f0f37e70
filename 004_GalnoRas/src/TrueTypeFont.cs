using GalnoRas.Viewer.Exceptions; 
using System; 
using System.IO; 

/// <summary> 
/// Represents a TrueType font loaded from base64-encoded content or from a stream. 
/// </summary> 
internal sealed class TrueTypeFont : FontResourceBase2 
{ 
    /// <summary> 
    /// Initializes a new instance of the <see cref="TrueTypeFont"/> class using font name and base64 encoded bytes string. 
    /// </summary> 
    /// <param name="name">The font name.</param> 
    /// <param name="bytes">The string with base64-encoded content.</param> 
    public TrueTypeFont(string name, string bytes) : base(true) 
    { 
        if (TextDirectionHelper.IsWhiteSpaceOnly(name)) 
        { 
            throw new ArgumentException("Name cannot be empty", nameof(name)); 
        } 
     
        if (TextDirectionHelper.IsWhiteSpaceOnly(bytes)) 
        { 
            throw new ArgumentException("String with base64-encoded content cannot be null, empty or whitespaces"); 
        } 
     
        _stream = new MemoryStream(); 
        // The decoded font bytes live in an owned memory stream, which is disposed if validation
        // fails.
        Base64DataUri.WriteBase64ToStream(bytes, _stream, true); 
     
        // Check magic numbers and the presence of required tables 
        var reader = new BufferedStreamReader2(_stream, 160); 
        if (!IsValidTableDirectory(reader.ReadBytes(160))) 
        { 
            _stream.Dispose(); 
            throw new InvalidFontFormatException("Base64-encoded string is not a TTF font"); 
        } 
     
        _name = Path.GetFileNameWithoutExtension(name); 
        cachedContent = bytes; 
        // Rewinds so later reads start at the first font byte.
        _stream.Position = 0; 
        _position = 0; 
    } 
     
    /// <summary> 
    /// Initializes a new instance of the <see cref="TrueTypeFont"/> class using font name, binary content and a flag that indicates should stream be closed when font is loaded. 
    /// </summary> 
    /// <param name="name">The font name.</param> 
    /// <param name="stream">The stream with font binary content.</param> 
    /// <param name="closeOnLoad">Whether the stream is closed when font is loaded.</param> 
    public TrueTypeFont(string name, Stream stream, bool closeOnLoad) : base(!closeOnLoad) 
    { 
        if (TextDirectionHelper.IsWhiteSpaceOnly(name)) 
        { 
            throw new ArgumentException("Name cannot be empty", nameof(name)); 
        } 
     
        StreamGuard.ValidateReadableStream(stream, true); 
        // The starting position is remembered as the font's origin and restored after the header
        // probe. The caller's stream is not disposed on failure.
        _position = stream.Position; 
     
        // Check magic numbers and the presence of required tables 
        var reader = new BufferedStreamReader2(stream, 160); 
        byte[] data = reader.ReadBytes(160); 
        stream.Position = _position; 
     
        if (!IsValidTableDirectory(data)) 
        { 
            throw new InvalidFontFormatException("Binary content is not a TTF font"); 
        } 
     
        _name = Path.GetFileNameWithoutExtension(name); 
        _stream = stream; 
    } 
     
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] 
    private static readonly FontFormat _format = FontFormat.GetTrueType(); 
     
    /// <summary> 
    /// Determines whether the content of stream is a valid TrueType font. 
    /// </summary> 
    /// <param name="stream">A stream with font content.</param> 
    /// <returns><c>true</c> if stream content is a valid TrueType font; otherwise, <c>false</c>.</returns> 
    public static bool IsTrueTypeStream(Stream stream) 
    { 
        StreamGuard.ValidateReadableStream(stream, true); 
     
        // Restores the position so the probe leaves the caller's stream where it was.
        long pos = stream.Position; 
     
        // Check magic numbers and the presence of required tables 
        var reader = new BufferedStreamReader2(stream, 160); 
        byte[] data = reader.ReadBytes(160); 
        stream.Position = pos; 
     
        return IsValidTableDirectory(data); 
    } 
     
    /// <summary> 
    /// Determines whether base64-encoded bytes are for a valid TrueType font. 
    /// </summary> 
    /// <param name="bytes">The string with base64-encoded font.</param> 
    /// <returns><c>true</c> if the specified string is for a valid TrueType font; otherwise, <c>false</c>.</returns> 
    /// <exception cref="ArgumentException"><paramref name="bytes"/> is <c>null</c> or empty.</exception> 
    public static bool IsTrueTypeBase64(string bytes) 
    { 
        if (string.IsNullOrEmpty(bytes)) 
        { 
            throw new ArgumentException("String with base64-encoded content cannot be null, empty or whitespaces"); 
        } 
     
        // The whole decoded font is searched here, not only the first 160 bytes used by the stream
        // checks.
        return IsValidTableDirectory(Convert.FromBase64String(bytes)); 
    } 
     
    /// <summary> 
    /// Check if bytes are for a valid font and contain all tables required for font parsing 
    /// </summary> 
    /// <param name="bytes"> 
    /// file bytes 
    /// </param> 
    /// <returns> 
    /// true if successfully 
    /// </returns> 
    private static bool IsValidTableDirectory(byte[] bytes) 
    { 
        // 16 bytes are needed for the 12-byte offset table plus the first table tag.
        if (bytes == null || bytes.Length < 16) 
        { 
            return false; 
        } 
     
        // 0x00010000 marks TrueType outlines and "OTTO" marks CFF outlines; any other version is
        // rejected.
        var isTtf = bytes[0] == 0 && bytes[1] == 1 && bytes[2] == 0 && bytes[3] == 0; 
        var isOtf = bytes[0] == 'O' && bytes[1] == 'T' && bytes[2] == 'T' && bytes[3] == 'O'; 
     
        if (!isTtf && !isOtf) 
        { 
            return false; 
        } 
     
        // Table 1 tag always starts at offset 12 
        if (!FloatMath.InRange(bytes[12], 32, 126) || !FloatMath.InRange(bytes[13], 32, 126) || !FloatMath.InRange(bytes[14], 32, 126) || !FloatMath.InRange(bytes[15], 32, 126)) 
        { 
            return false; 
        } 
     
        // Check for 'DSIG', 'OS/2', 'GDEF', 'FFTM' or 'GPOS' as the first table tag 
        var firstName = new string(new[] { (char)bytes[12], (char)bytes[13], (char)bytes[14], (char)bytes[15] }); 
        if (firstName.Equals("DSIG", StringComparison.OrdinalIgnoreCase) || 
            firstName.Equals("OS/2", StringComparison.OrdinalIgnoreCase) || 
            firstName.Equals("GDEF", StringComparison.OrdinalIgnoreCase) || 
            firstName.Equals("FFTM", StringComparison.OrdinalIgnoreCase) || 
            firstName.Equals("GPOS", StringComparison.OrdinalIgnoreCase)) 
        { 
            return true; 
        } 
     
        int indexOfOs2 = FloatMath.IndexOf(bytes, new byte[] { (byte)'O', (byte)'S', (byte)'/', (byte)'2' }, 12); 
        if (indexOfOs2 < 0) 
        { 
            return false; 
        } 
     
        // Tags are sorted by byte value, so cmap (lower-case 'c') follows OS/2 (upper-case 'O').
        // The search starts after OS/2, and a missing cmap yields a negative index and fails.
        int indexOfCmap = FloatMath.IndexOf(bytes, new byte[] { (byte)'c', (byte)'m', (byte)'a', (byte)'p' }, indexOfOs2 + 4); 
     
        return indexOfCmap > indexOfOs2; 
    } 
     
    public override FontFormat GetFileInfo() 
    { 
        return _format; 
    } 
} 
