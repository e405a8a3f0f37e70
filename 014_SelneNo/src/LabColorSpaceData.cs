/*
 * Holds a 20-byte Lab color adjustment record. The byte constructor checks the length and reads
 * the big-endian color space at offset 2. Only for space 7 does it unpack lightness, the a and b
 * channels, a fourth component, density and the preserve-luminosity flag. Whether that unpacking
 * happened is kept in isColorSpaceSupported, which every channel getter and setter checks. The
 * same flag decides whether WriteBody emits the parsed fields or falls back to the base writer.
 * GetColor and SetColor turn the hundredth-scaled channels into an RGB Color and back through an
 * intermediate space, using a D50 white point both ways.
 */
using System;
using SelneNo;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class LabColorSpaceData : ColorAdjustment
{
    /// <summary>
    /// componentL, componentA and componentB store Lab channels scaled by 100, so 5000 in
    /// componentL means lightness 50.00.
    /// </summary>
    [JsonProperty]
    private short componentL;

    [JsonProperty]
    private short componentA;

    [JsonProperty]
    private short componentB;

    /// <summary>
    /// Read from offset 10 and written back unchanged by WriteBody; no member here exposes or edits
    /// it.
    /// </summary>
    [JsonProperty]
    private short component4;

    /// <summary>
    /// TRUE if the color space is supported.
    /// </summary>
    [JsonProperty]
    private bool isColorSpaceSupported;

    /// <summary>
    /// Color space identifier.
    /// </summary>
    private short colorSpace;

    /// <summary>
    /// Starts as a supported, all-zero record in color space 7, so the channel accessors work on
    /// new or deserialized instances; Json.NET then fills the opted-in members.
    /// </summary>
    [JsonConstructor]
    public LabColorSpaceData()
    {
        this.Data = new byte[20];
        this.ColorSpace = 7;
        this.isColorSpaceSupported = true;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LabColorSpaceData" /> class.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <exception cref="ResourceException2">Thrown if the data length is wrong.</exception>
    public LabColorSpaceData(byte[] data)
    {
        // Only a 20-byte buffer is accepted, the same size GetThirdCode reports.
        if (data.Length != 20)
        {
            throw new ResourceException2("Invalid buffer length. Size required: " + this.GetType()?.ToString() + " bytes.");
        }

        // Cleared first so that the early return for another color space leaves the record
        // unsupported.
        this.isColorSpaceSupported = false;

        this.Data = data;
        // Offset 0 is not read here; WriteBody puts Version in that slot.
        this.ColorSpace = ByteOrderConverter.ReadInt16BigEndian(this.Data, 2);
        // For any other color space parsing stops with the raw bytes kept in Data, so WriteBody
        // defers to the base class and the channel accessors throw.
        if (this.ColorSpace != 7)
        {
            this.Data = data;
            return;
        }

        // Layout for space 7, all big-endian: L at 4, a at 6, b at 8, fourth component at 10,
        // Density as a 32-bit int at 12, and the flag as a 32-bit int at 16, where any nonzero
        // value means true.
        this.componentL = ByteOrderConverter.ReadInt16BigEndian(this.Data, 4);
        this.componentA = ByteOrderConverter.ReadInt16BigEndian(this.Data, 6);
        this.componentB = ByteOrderConverter.ReadInt16BigEndian(this.Data, 8);
        this.component4 = ByteOrderConverter.ReadInt16BigEndian(this.Data, 10);
        this.Density = ByteOrderConverter.ReadInt32BigEndian(this.Data, 12);
        this.PreserveLuminosity = Convert.ToBoolean(ByteOrderConverter.ReadInt32BigEndian(this.Data, 16));

        this.isColorSpaceSupported = true;
    }

    /// <summary>
    /// Gets the color space identifier.
    /// </summary>
    /// <value>
    /// The color space id.
    /// </value>
    [JsonProperty]
    public short ColorSpace
    {
        get
        {
            return this.colorSpace;
        }

        private set
        {
            this.colorSpace = value;
        }
    }

    public short GetLightness()
    {
        this.CheckIfSupportedThrowExceptionOtherwise();
        return this.componentL;
    }

    public void SetLightness(short val)
    {
        this.CheckIfSupportedThrowExceptionOtherwise();
        // Accepts 0 to 10000, that is lightness 0.00 to 100.00 in the hundredth scale.
        if (val < 0 || val > 10000)
        {
            throw new ResourceException2("value is out of range.");
        }

        this.componentL = val;
    }

    public short GetAChannel()
    {
        this.CheckIfSupportedThrowExceptionOtherwise();
        return this.componentA;
    }

    public void SetAChannel(short val)
    {
        this.CheckIfSupportedThrowExceptionOtherwise();
        // The a and b channels accept -12800 to 12700, that is -128.00 to 127.00.
        if (val < -12800 || val > 12700)
        {
            throw new ResourceException2("value is out of range.");
        }

        this.componentA = val;
    }

    public short GetBChannel()
    {
        this.CheckIfSupportedThrowExceptionOtherwise();
        return this.componentB;
    }

    public void SetBChannel(short val)
    {
        this.CheckIfSupportedThrowExceptionOtherwise();
        if (val < -12800 || val > 12700)
        {
            throw new ResourceException2("value is out of range.");
        }

        this.componentB = val;
    }

    /// <summary>
    /// Gets version.
    /// </summary>
    public override short Version
    {
        get
        {
            // Always reports 2, which WriteBody emits as the first two bytes of the body;
            // assigning it throws.
            return 2;
        }

        internal set
        {
            throw new NotImplementedException();
        }
    }

    public override int GetSecondCode()
    {
        return 1885890156;
    }

    public override int GetFourthCode()
    {
        return 4;
    }

    public override int GetThirdCode()
    {
        return 20;
    }

    /// <summary>
    /// Gets the Color in Argb format.
    /// </summary>
    /// <returns>The color.</returns>
    public override Color GetColor()
    {
        double valueX, valueY, valueZ;
        // Divides each channel by 100 before converting, so componentL 5000 becomes 50.0. The
        // getters throw NotImplementedException for an unsupported record, so this method does
        // too.
        ColorConverter.LabToPelvilia((double)this.GetLightness() / 100, (double)this.GetAChannel() / 100, (double)this.GetBChannel() / 100, out valueX, out valueY, out valueZ, WhitePoint.D50);

        byte r1, g1, b1;
        ColorConverter.PelviliaToRgb(valueX, valueY, valueZ, out r1, out g1, out b1, WhitePoint.D50);

        return Color.FromArgb(r1, g1, b1);
    }

    /// <summary>
    /// Sets the Lab components from an Argb color.
    /// Other values are kept.
    /// </summary>
    /// <param name="argbColor">The Argb Color</param>
    public override void SetColor(Color argbColor)
    {
        double lab_var_x, lab_var_y, lab_var_z;
        // Uses only R, G and B, so alpha is ignored. Color space, fourth component, density and
        // flag keep their values.
        ColorConverter.RgbToPelvilia(argbColor.R, argbColor.G, argbColor.B, out lab_var_x, out lab_var_y, out lab_var_z, WhitePoint.D50);

        double lab_var_l, lab_var_a, lab_var_b;
        ColorConverter.PelviliaToLab(lab_var_x, lab_var_y, lab_var_z, out lab_var_l, out lab_var_a, out lab_var_b, WhitePoint.D50);

        // Rescales to the stored hundredth units before rounding: a computed L of 53.236 becomes
        // 5323.6 and is stored as 5324.
        lab_var_l *= 100;
        lab_var_a *= 100;
        lab_var_b *= 100;

        this.componentL = (short)Math.Round(lab_var_l);
        this.componentA = (short)Math.Round(lab_var_a);
        this.componentB = (short)Math.Round(lab_var_b);
    }

    /// <summary>
    /// Writes the specified image data.
    /// </summary>
    /// <param name="data">The image data.</param>
    /// <param name="length">Block length.</param>
    public override void WriteBody(StreamContainer data, int length)
    {
        // A record whose color space was not parsed is written by the base class instead of from
        // the fields here.
        if (!this.isColorSpaceSupported)
        {
            base.WriteBody(data, length);
            return;
        }

        this.WriteDefaultHeader(data);

        // After the default header comes the body: version, color space, L, a, b and the fourth
        // component as 16-bit big-endian values, Density as 32 bits, then one byte for the flag,
        // 17 bytes in all. PadStream is given pos, where this body starts.
        long pos = data.Position;
        data.Write(ByteOrderConverter.Int16ToBigEndianBytes(this.Version));
        data.Write(ByteOrderConverter.Int16ToBigEndianBytes(this.ColorSpace));
        data.Write(ByteOrderConverter.Int16ToBigEndianBytes(this.componentL));
        data.Write(ByteOrderConverter.Int16ToBigEndianBytes(this.componentA));
        data.Write(ByteOrderConverter.Int16ToBigEndianBytes(this.componentB));
        data.Write(ByteOrderConverter.Int16ToBigEndianBytes(this.component4));
        data.Write(ByteOrderConverter.Int32ToBigEndianBytes(this.Density));
        byte[] flagByte = new[] { Convert.ToByte(this.PreserveLuminosity) };
        data.Write(flagByte);

        PaddingHelper.PadStream(data, pos);
    }

    /// <summary>
    /// Checks the <see cref="isColorSpaceSupported"/> and throws an exception otherwise.
    /// </summary>
    /// <exception cref="NotImplementedException">The color space is not supported.</exception>
    private void CheckIfSupportedThrowExceptionOtherwise()
    {
        // Every channel getter and setter calls this first, so records of other color spaces
        // reject both reading and editing.
        if (!this.isColorSpaceSupported)
        {
            const string exceptionMessage = "ColorSpace type not supported to modify";
            throw new NotImplementedException(exceptionMessage);
        }
    }
}
