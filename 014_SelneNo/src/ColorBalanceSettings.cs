using SelneNo;
using System;
using System.IO;

using Newtonsoft.Json;
/// <summary>
/// Color balance data.
/// 20 bytes.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
[TagAttribute]
internal sealed class ColorBalanceSettings : BinaryPayload
{
    /// <summary>
    /// Shadows: cyan-red balance.
    /// Valid range is -100..100.
    /// </summary>
    [JsonProperty]
    private short shadowsCyanRedBalance;

    /// <summary>
    /// Shadows: magenta-green balance.
    /// Valid range is -100..100.
    /// </summary>
    [JsonProperty]
    private short shadowsMagentaGreenBalance;

    /// <summary>
    /// Shadows: yellow-blue balance.
    /// Valid range is -100..100.
    /// </summary>
    [JsonProperty]
    private short shadowsYellowBlueBalance;

    /// <summary>
    /// Midtones: cyan-red balance.
    /// Valid range is -100..100.
    /// </summary>
    [JsonProperty]
    private short midtonesCyanRedBalance;

    /// <summary>
    /// Midtones: magenta-green balance.
    /// Valid range is -100..100.
    /// </summary>
    [JsonProperty]
    private short midtonesMagentaGreenBalance;

    /// <summary>
    /// Midtones: yellow-blue balance.
    /// Valid range is -100..100.
    /// </summary>
    [JsonProperty]
    private short midtonesYellowBlueBalance;

    /// <summary>
    /// Highlights: cyan-red balance.
    /// Valid range is -100..100.
    /// </summary>
    [JsonProperty]
    private short highlightsCyanRedBalance;

    /// <summary>
    /// Highlights: magenta-green balance.
    /// Valid range is -100..100.
    /// </summary>
    [JsonProperty]
    private short highlightsMagentaGreenBalance;

    /// <summary>
    /// Highlights: yellow-blue balance.
    /// Valid range is -100..100.
    /// </summary>
    [JsonProperty]
    private short highlightsYellowBlueBalance;

    /// <summary>
    /// Preserve luminosity flag.
    /// </summary>
    [JsonProperty]
    private bool preserveLuminosity;

    /// <summary>
    /// This constructor is used for serialization purposes only.
    /// </summary>
    [JsonConstructor]
    public ColorBalanceSettings()
    {
        // All 20 bytes start at zero, so every balance is 0 and preserve luminosity is false.
        this.Data = new byte[20];
    }

    /// <summary>
    /// Initializes new instance of <see cref="ColorBalanceSettings"/> class.
    /// </summary>
    /// <param name="data">
    /// Effect's data.
    /// </param>
    internal ColorBalanceSettings(byte[] data)
    {
        // A null array returns at once: every balance stays 0, the flag stays false and Data is
        // not assigned here.
        if (data == null)
            return;

        // The body is exactly 20 bytes: nine 2-byte balances (18 bytes), one flag byte and one
        // trailing byte.
        if (data.Length != 20)
            throw new ResourceException2(StringDecoder.DecodeString(312978251));

        this.Data = data;
        // Balances are read big-endian at offsets 0 to 16, in the order shadows, midtones,
        // highlights, each as cyan-red, magenta-green, yellow-blue. Bytes FF 9C give -100. No
        // range check is applied here, so values read from data may lie outside -100..100, unlike
        // values passed to the setters.
        this.shadowsCyanRedBalance = ByteOrderConverter.ReadInt16BigEndian(data, 0);
        this.shadowsMagentaGreenBalance = ByteOrderConverter.ReadInt16BigEndian(data, 2);
        this.shadowsYellowBlueBalance = ByteOrderConverter.ReadInt16BigEndian(data, 4);
        this.midtonesCyanRedBalance = ByteOrderConverter.ReadInt16BigEndian(data, 6);
        this.midtonesMagentaGreenBalance = ByteOrderConverter.ReadInt16BigEndian(data, 8);
        this.midtonesYellowBlueBalance = ByteOrderConverter.ReadInt16BigEndian(data, 10);
        this.highlightsCyanRedBalance = ByteOrderConverter.ReadInt16BigEndian(data, 12);
        this.highlightsMagentaGreenBalance = ByteOrderConverter.ReadInt16BigEndian(data, 14);
        this.highlightsYellowBlueBalance = ByteOrderConverter.ReadInt16BigEndian(data, 16);
        // Any non-zero byte reads as true. Byte 19 is never read.
        this.preserveLuminosity = Convert.ToBoolean(data[18]);
    }

    /// <summary>
    /// Gets a value indicating whether this effect preserves luminosity.
    /// </summary>
    public bool GetPreserveLuminosity()
    {
        return this.preserveLuminosity;
    }

    /// <summary>
    /// Sets a value indicating whether this effect preserves luminosity.
    /// </summary>
    public void SetPreserveLuminosity(bool value)
    {
        // Setters change only the fields, not Data; WriteBody writes from the fields, so after a
        // setter Data and the written body can differ.
        this.preserveLuminosity = value;
    }

    /// <summary>
    /// Gets the shadows cyan-red balance.
    /// </summary>
    public short GetShadowsCyanRedBalance()
    {
        return this.shadowsCyanRedBalance;
    }

    /// <summary>
    /// Sets the shadows cyan-red balance.
    /// </summary>
    /// <exception cref="ArgumentOutOfRangeException">
    /// Balance value is not in range -100..100.
    /// </exception>
    public void SetShadowsCyanRedBalance(short value)
    {
        // Both ends are inclusive: -100 and 100 are accepted, while 101 throws and leaves the
        // field unchanged. Every balance setter applies the same check.
        if ((value < -100) || (value > 100))
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312972708));

        this.shadowsCyanRedBalance = value;
    }

    /// <summary>
    /// Gets the shadows magenta-green balance.
    /// </summary>
    public short GetShadowsMagentaGreenBalance()
    {
        return this.shadowsMagentaGreenBalance;
    }

    /// <summary>
    /// Sets the shadows magenta-green balance.
    /// </summary>
    /// <exception cref="ArgumentOutOfRangeException">
    /// Balance value is not in range -100..100.
    /// </exception>
    public void SetShadowsMagentaGreenBalance(short value)
    {
        if ((value < -100) || (value > 100))
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312972642));

        this.shadowsMagentaGreenBalance = value;
    }

    /// <summary>
    /// Gets the shadows yellow-blue balance.
    /// </summary>
    public short GetShadowsYellowBlueBalance()
    {
        return this.shadowsYellowBlueBalance;
    }

    /// <summary>
    /// Sets the shadows yellow-blue balance.
    /// </summary>
    /// <exception cref="ArgumentOutOfRangeException">
    /// Balance value is not in range -100..100.
    /// </exception>
    public void SetShadowsYellowBlueBalance(short value)
    {
        if ((value < -100) || (value > 100))
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312972605));

        this.shadowsYellowBlueBalance = value;
    }

    /// <summary>
    /// Gets the midtones cyan-red balance.
    /// </summary>
    public short GetMidtonesCyanRedBalance()
    {
        return this.midtonesCyanRedBalance;
    }

    /// <summary>
    /// Sets the midtones cyan-red balance.
    /// </summary>
    /// <exception cref="ArgumentOutOfRangeException">
    /// Balance value is not in range -100..100.
    /// </exception>
    public void SetMidtonesCyanRedBalance(short value)
    {
        if ((value < -100) || (value > 100))
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312972534));

        this.midtonesCyanRedBalance = value;
    }

    /// <summary>
    /// Gets the midtones magenta-green balance.
    /// </summary>
    public short GetMidtonesMagentaGreenBalance()
    {
        return this.midtonesMagentaGreenBalance;
    }

    /// <summary>
    /// Sets the midtones magenta-green balance.
    /// </summary>
    /// <exception cref="ArgumentOutOfRangeException">
    /// Balance value is not in range -100..100.
    /// </exception>
    public void SetMidtonesMagentaGreenBalance(short value)
    {
        if ((value < -100) || (value > 100))
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312972469));

        this.midtonesMagentaGreenBalance = value;
    }

    /// <summary>
    /// Gets the midtones yellow-blue balance.
    /// </summary>
    public short GetMidtonesYellowBlueBalance()
    {
        return this.midtonesYellowBlueBalance;
    }

    /// <summary>
    /// Sets the midtones yellow-blue balance.
    /// </summary>
    /// <exception cref="ArgumentOutOfRangeException">
    /// Balance value is not in range -100..100.
    /// </exception>
    public void SetMidtonesYellowBlueBalance(short value)
    {
        if ((value < -100) || (value > 100))
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312972301));

        this.midtonesYellowBlueBalance = value;
    }

    /// <summary>
    /// Gets the highlights cyan-red balance.
    /// </summary>
    public short GetHighlightsCyanRedBalance()
    {
        return this.highlightsCyanRedBalance;
    }

    /// <summary>
    /// Sets the highlights cyan-red balance.
    /// </summary>
    /// <exception cref="ArgumentOutOfRangeException">
    /// Balance value is not in range -100..100.
    /// </exception>
    public void SetHighlightsCyanRedBalance(short value)
    {
        if ((value < -100) || (value > 100))
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312973255));

        this.highlightsCyanRedBalance = value;
    }

    /// <summary>
    /// Gets the highlights magenta-green balance.
    /// </summary>
    public short GetHighlightsMagentaGreenBalance()
    {
        return this.highlightsMagentaGreenBalance;
    }

    /// <summary>
    /// Sets the highlights magenta-green balance.
    /// </summary>
    /// <exception cref="ArgumentOutOfRangeException">
    /// Balance value is not in range -100..100.
    /// </exception>
    public void SetHighlightsMagentaGreenBalance(short value)
    {
        if ((value < -100) || (value > 100))
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312973184));

        this.highlightsMagentaGreenBalance = value;
    }

    /// <summary>
    /// Gets the highlights yellow-blue balance.
    /// </summary>
    public short GetHighlightsYellowBlueBalance()
    {
        return this.highlightsYellowBlueBalance;
    }

    /// <summary>
    /// Sets the highlights yellow-blue balance.
    /// </summary>
    /// <exception cref="ArgumentOutOfRangeException">
    /// Balance value is not in range -100..100.
    /// </exception>
    public void SetHighlightsYellowBlueBalance(short value)
    {
        if ((value < -100) || (value > 100))
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312973142));

        this.highlightsYellowBlueBalance = value;
    }

    /// <summary>
    /// Gets the type ID of this effect.
    /// This field is constant.
    /// </summary>
    public override int GetSecondCode()
    {
        return 1651273315;
    }

    /// <summary>
    /// Gets the effect's data length.
    /// This field is constant.
    /// </summary>
    public override int GetThirdCode()
    {
        // Matches the 20-byte length the constructor requires and WriteBody writes: 9 × 2 + 1 + 1.
        return 20;
    }

    /// <summary>
    /// Gets data revision ID for this effect.
    /// This field is constant.
    /// </summary>
    public override int GetFourthCode()
    {
        return 1;
    }

    /// <summary>
    /// Writes effect's data to the underlying stream.
    /// </summary>
    /// <param name="streamContainer">Stream container instance.</param>
    /// <param name="version">CMX file format version.</param>
    public override void WriteBody(StreamContainer streamContainer, int version)
    {
        // The header comes first, then the balances in the same order and byte order the
        // constructor reads them.
        this.WriteHeader(streamContainer);
        streamContainer.Write(ByteOrderConverter.Int16ToBigEndianBytes(this.shadowsCyanRedBalance));
        streamContainer.Write(ByteOrderConverter.Int16ToBigEndianBytes(this.shadowsMagentaGreenBalance));
        streamContainer.Write(ByteOrderConverter.Int16ToBigEndianBytes(this.shadowsYellowBlueBalance));
        streamContainer.Write(ByteOrderConverter.Int16ToBigEndianBytes(this.midtonesCyanRedBalance));
        streamContainer.Write(ByteOrderConverter.Int16ToBigEndianBytes(this.midtonesMagentaGreenBalance));
        streamContainer.Write(ByteOrderConverter.Int16ToBigEndianBytes(this.midtonesYellowBlueBalance));
        streamContainer.Write(ByteOrderConverter.Int16ToBigEndianBytes(this.highlightsCyanRedBalance));
        streamContainer.Write(ByteOrderConverter.Int16ToBigEndianBytes(this.highlightsMagentaGreenBalance));
        streamContainer.Write(ByteOrderConverter.Int16ToBigEndianBytes(this.highlightsYellowBlueBalance));
        // Convert.ToByte writes 1 or 0, so a non-zero flag byte read from input comes back as 1.
        streamContainer.WriteByte(Convert.ToByte(this.preserveLuminosity));
        // A zero byte pads the body to 20 bytes; whatever byte 19 held in the input is not kept.
        streamContainer.WriteByte(0);
    }
}
