using System;
using SelneNo;
using SelneNo.FileFormats.Psd;
using Newtonsoft.Json;

/// <summary>
/// Represents pattern data
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class PatternResource
{
    /// <summary>
    /// Pattern Name
    /// </summary>
    [JsonProperty]
    private string name;

    /// <summary>
    /// The pattern identifier
    /// </summary>
    [JsonProperty]
    private string patternId;

    /// <summary>
    /// System version
    /// </summary>
    private int version;

    /// <summary>
    /// Image mode
    /// </summary>
    private ColorModes imageMode;

    /// <summary>
    /// Width of pattern
    /// </summary>
    private short width;

    /// <summary>
    /// Height of pattern
    /// </summary>
    private short height;

    /// <summary>
    /// Pattern pixel data
    /// </summary>
    private PsdImageData patternDataArrayList;

    /// <summary>
    /// Initializes a new instance of the <see cref="PatternResource" /> class.
    /// </summary>
    [JsonConstructor]
    public PatternResource()
    {
        // This is also the JSON constructor, so these defaults apply before deserialized values
        // overwrite them.
        this.ImageMode = ColorModes.Rgb;
        this.Version = 1;
    }

    /// <summary>
    /// Gets current system version.
    /// </summary>
    /// <value>
    /// The system version.
    /// </value>
    [JsonProperty]
    public int Version { get { return this.version; } internal set { this.version = value; } }

    /// <summary>
    /// Gets image color mode.
    /// </summary>
    /// <value>
    /// The color mode of the image.
    /// </value>
    [JsonProperty]
    public ColorModes ImageMode { get { return this.imageMode; } internal set { this.imageMode = value; } }

    /// <summary>
    /// Gets pattern width in pixels.
    /// </summary>
    /// <value>
    /// The pattern width.
    /// </value>
    [JsonProperty]
    public short Width { get { return this.width; } internal set { this.width = value; } }

    /// <summary>
    /// Gets pattern height in pixels.
    /// </summary>
    /// <value>
    /// The pattern height.
    /// </value>
    [JsonProperty]
    public short Height { get { return this.height; } internal set { this.height = value; } }

    /// <summary>
    /// Gets the name.
    /// </summary>
    /// <returns>Pattern name.</returns>
    public string GetName()
    {
        return this.name;
    }

    /// <summary>
    /// Sets the name of the pattern.
    /// </summary>
    /// <param name="value">The name.</param>
    public void SetName(string value)
    {
        // Trailing NUL characters are removed. Write and GetDataSize append exactly one, so the
        // written name ends in a single NUL. A null value is stored as null.
        value = value != null ? value.TrimEnd('\0') : value;
        this.name = value;
    }

    /// <summary>
    /// Gets the pattern identifier.
    /// </summary>
    /// <returns>The Pattern identifier.</returns>
    public string GetPatternId()
    {
        return this.patternId;
    }

    /// <summary>
    /// Sets the pattern identifier.
    /// </summary>
    /// <param name="value">The pattern identifier.</param>
    public void SetPatternId(string value)
    {
        // The id is upper-cased with the invariant culture and trailing NULs are removed. A null
        // value is stored as null.
        value = value != null ? value.ToUpperInvariant().TrimEnd('\0') : value;
        this.patternId = value;
    }

    /// <summary>
    /// Gets pattern data.
    /// </summary>
    /// <returns>one dimensional array of integer containing colors (size of Width x Height).</returns>
    public int[] GetPatternData()
    {
        // With no image data an empty array is returned, never null.
        if (this.PatternDataArrayList != null)
        {
            return this.PatternDataArrayList.GetColorData();
        }

        return new int[0];
    }

    /// <summary>
    /// Gets the size of the need to store.
    /// </summary>
    /// <returns>Size of the need to store.</returns>
    public int GetDataSize()
    {
        // The 12 header bytes are version 4, mode 4, height 2 and width 2, matching the first
        // fields written by Write.
        var i = 12;
        // Sizes must follow Write step for step: first the name with its added NUL, then the
        // Pascal-string id.
        i += PsdIoHelpers.GetUnicodeStringSize(this.GetName() + "\0");
        i += PsdIoHelpers.GetPascalStringSize(this.GetPatternId());

        // The 4 covers the zero bytes written after the pattern data. PatternDataArrayList must be
        // set, as Create does.
        i += this.PatternDataArrayList.GetPreparedLength() + 4;
        return i;
    }

    /// <summary>
    /// Gets the pattern data array list.
    /// </summary>
    /// <value>
    /// The pattern data array list.
    /// </value>
    [JsonProperty]
    internal PsdImageData PatternDataArrayList
    {
        get
        {
            return this.patternDataArrayList;
        }

        set
        {
            this.patternDataArrayList = value;
        }
    }

    /// <summary>
    /// Creates a pattern resource from the pattern fill, or a default pattern if none is given.
    /// </summary>
    /// <param name="pattern">The pattern fill.</param>
    /// <returns>A new pattern resource.</returns>
    internal static PatternResource Create(IPatternFill pattern)
    {
        var result = new PatternResource();
        // Set on every path through Create, which GetDataSize and Write depend on.
        result.PatternDataArrayList = new PsdImageData();

        if (pattern == null)
        {
            // A fresh id for the default pattern; SetPatternId upper-cases it again.
            result.SetPatternId(System.Guid.NewGuid().ToString().ToUpperInvariant());
            result.SetName("Pattern1");

            int white = SelneNo.Color.White.ToArgb();
            int black = SelneNo.Color.Black.ToArgb();

            int[] defaultArray = new int[]
            {
                white, white, black,
                white, white, black
            };

            // Bounds of 2 × 3 give 6 pixels, matching the six array entries, so the length check
            // in SetPatternData passes.
            result.SetPatternData(defaultArray, new SelneNo.Rectangle(0, 0, 2, 3));
        }
        else
        {
            result.SetPatternId(pattern.PatternId);
            result.SetName(pattern.PatternName);

            // Without pattern data the size stays 0 × 0 and the image data stays empty.
            if (pattern.PatternData != null)
            {
                result.SetPatternData(pattern.PatternData, new SelneNo.Rectangle(0, 0, pattern.PatternWidth, pattern.PatternHeight));
            }
        }

        return result;
    }

    /// <summary>
    /// Stores the header and pattern data into the stream.
    /// </summary>
    /// <param name="streamContainer">The stream.</param>
    public void Write(StreamContainer streamContainer)
    {
        // The start position is kept so PadStream can pad the record measured from its beginning.
        long startPosition = streamContainer.Position;

        // save header
        streamContainer.Write(ByteOrderConverter.Int32ToBigEndianBytes(this.Version));
        // The mode is narrowed to short, then written as a 4-byte big-endian value, matching the 4
        // bytes counted in GetDataSize.
        streamContainer.Write(ByteOrderConverter.Int32ToBigEndianBytes((short)this.ImageMode));
        // Height is written before width.
        streamContainer.Write(ByteOrderConverter.Int16ToBigEndianBytes(this.Height));
        streamContainer.Write(ByteOrderConverter.Int16ToBigEndianBytes(this.Width));

        PsdIoHelpers.WriteSwappedUnicodeString(streamContainer, this.GetName() + "\0");
        PsdIoHelpers.WritePascalString(streamContainer, this.GetPatternId());

        // save pattern data
        byte[] patternData = this.PatternDataArrayList.GetPreparedBytes();
        streamContainer.Write(patternData);

        // Four zero bytes follow the pixel data; GetDataSize counts them as + 4.
        streamContainer.Write(new byte[4]);

        PaddingHelper.PadStream(streamContainer, startPosition);
    }

    /// <summary>
    /// Sets the pattern data.
    /// </summary>
    /// <param name="data">Pattern data as array of integers.</param>
    /// <param name="bounds">The bounds.</param>
    /// <exception cref="ResourceException2">data.Length is not equal width * height pair.</exception>
    public void SetPatternData(int[] data, SelneNo.Rectangle bounds)
    {
        // For example, bounds of 2 × 3 accept only a 6-element array. Any other length throws
        // before any state changes.
        if (bounds.Width * bounds.Height != data.Length)
        {
            throw new ResourceException2("data.Length is not equal width * height pair.");
        }

        // The cast is unchecked: only the low 16 bits of each dimension are kept, and no overflow
        // exception is raised.
        Width = unchecked((short)bounds.Width);
        Height = unchecked((short)bounds.Height);

        // An instance built by the JSON constructor may have no image data yet.
        if (this.PatternDataArrayList == null)
        {
            this.PatternDataArrayList = new PsdImageData();
        }

        this.PatternDataArrayList.ReplacePixels(data, bounds);
    }
}
