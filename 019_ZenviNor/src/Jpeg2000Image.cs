using System;
using System.IO;
using ZenviNor.CadExceptions.ImageFormats;

/// <summary>
///     Colour specification of a JPEG2000 image.
/// </summary>
internal sealed class Jpeg2000Image : ByteBuffer6
{
    /// <summary>
    ///     Method used to specify the colour space.
    /// </summary>
    internal enum ColorSpecMethod
    {
        /// <summary>
        ///     None is selected.
        /// </summary>
        Unknown = 0,

        /// <summary>
        ///     Indicates color space enumeration is used
        /// </summary>
        Enumerated = 1,

        /// <summary>
        ///     Indicates Icc profile is used
        /// </summary>
        IccProfile = 2
    }

    /// <summary>
    ///     Enumerated color space codes.
    /// </summary>
    internal enum EnumeratedColorSpace
    {
        /// <summary>
        ///     Indicates if Color space is not specified.
        /// </summary>
        Unknown = 0,

        /// <summary>
        ///     SRGB color codes
        /// </summary>
        SRgb = 16,

        /// <summary>
        ///     Monochrome color codes
        /// </summary>
        Monochrome = 17,

        /// <summary>
        ///     YCC color codes
        /// </summary>
        YCbCr = 22
    }

    private Stream iccProfile;
    private ColorSpecMethod method;
    private EnumeratedColorSpace colorSpace = EnumeratedColorSpace.SRgb;

    /// <summary>
    ///     Initializes a new instance of the <see cref="Jpeg2000Image" /> class.
    /// </summary>
    /// <param name="profile">The ICC profile stream.</param>
    public Jpeg2000Image(Stream profile) : base(1668246642, ReadAll(profile))
    {
        iccProfile = profile;
        method = ColorSpecMethod.IccProfile;
        colorSpace = EnumeratedColorSpace.Unknown;
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="Jpeg2000Image" /> class.
    /// </summary>
    /// <param name="space">the color space used to store the image</param>
    public Jpeg2000Image(EnumeratedColorSpace space) : base(1668246642, BuildHeader(space))
    {
        colorSpace = space;
        method = ColorSpecMethod.Enumerated;
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="Jpeg2000Image" /> class.
    /// </summary>
    /// <param name="type">The box type.</param>
    /// <param name="data">The box bytes.</param>
    public Jpeg2000Image(int type, byte[] data) : base(type, data)
    {
        // Three header bytes plus a four-byte colour space code make seven bytes, the least the
        // box can hold.
        if(bimu.Length < 7)
        {
            throw new Jpeg2000Exception(string.Format(ResourceStrings2.GetString(-923673988), bimu.Length));
        }

        // The first byte chooses the method; bytes 1 and 2 are skipped, and the payload starts at
        // offset 3.
        method = (ColorSpecMethod) bimu[0];
        switch(method)
        {
            case ColorSpecMethod.Enumerated:
                // The code is read big-endian from bytes 3 to 6; values outside the enum are kept
                // as they are.
                colorSpace = (EnumeratedColorSpace) (int) BigEndianConverter.ReadUInt32BigEndian(bimu, 3);
                return;
            case ColorSpecMethod.IccProfile:
                // The stream wraps the box bytes without copying, so changes to bimu show through
                // it.
                iccProfile = new MemoryStream(bimu, 3, bimu.Length - 3);
                colorSpace = EnumeratedColorSpace.Unknown;
                return;
            default:
                throw new Jpeg2000Exception(string.Format(ResourceStrings2.GetString(-923674073), method));
        }
    }

    /// <summary>
    ///     Returns the ICC profile stream.
    /// </summary>
    /// <value>The ICC profile stream.</value>
    public Stream GetDataStream()
    {
        return iccProfile;
    }

    /// <summary>
    ///     Sets the Stream containing the ICC profile.
    /// </summary>
    public void LoadStream(Stream profile)
    {
        iccProfile = profile;
        if(iccProfile != null)
        {
            // Null or empty streams are stored but leave the bytes, method and colour space
            // unchanged.
            if(0 < iccProfile.Length)
            {
                bimu = ReadAll(iccProfile);
                method = ColorSpecMethod.IccProfile;
                colorSpace = EnumeratedColorSpace.Unknown;
            }
        }
    }

    /// <summary>
    ///     Returns the color space.
    /// </summary>
    /// <value>The color space.</value>
    public EnumeratedColorSpace GetColorSpace()
    {
        return colorSpace;
    }

    /// <summary>
    ///     Sets the color space.
    /// </summary>
    /// <param name="space">the color space</param>
    public void SetColorSpace(EnumeratedColorSpace space)
    {
        colorSpace = space;
        // Setting Unknown changes only the field, because BuildHeader rejects it; the bytes and
        // method stay as they were.
        if(colorSpace != EnumeratedColorSpace.Unknown)
        {
            bimu = BuildHeader(colorSpace);
            method = ColorSpecMethod.Enumerated;
            iccProfile = null;
        }
    }

    /// <summary>
    ///     Get the encoded bytes stream from the given Icc profile stream
    /// </summary>
    /// <param name="profile">Icc source stream</param>
    /// <returns>encoded stream result</returns>
    internal static byte[] ReadAll(Stream profile)
    {
        if(profile == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923674099));
        }

        if(0 >= profile.Length)
        {
            throw new Jpeg2000Exception(string.Format(ResourceStrings2.GetString(-923674094), profile.Length));
        }

        byte[] header;
        // A leading byte of 2 marks an ICC profile, matching ColorSpecMethod.IccProfile, and the
        // two zero bytes fill the header to 3 bytes.
        header = new byte[]
        {
            2,
            0,
            0
        };
        byte[] data;
        // The stream is read from its start until the array is full or the stream ends.
        data = BinaryUtil.ReadStreamBytes(profile);
        byte[] result;
        result = new byte[header.Length + profile.Length];
        Array.Copy(header, 0, result, 0, header.Length);
        Array.Copy(data, 0, result, header.Length, data.Length);
        return result;
    }

    /// <summary>
    ///     Get the encoded bytes stream from the given color space selection
    /// </summary>
    /// <param name="space">Color space selection</param>
    /// <returns>encoded stream result</returns>
    internal static byte[] BuildHeader(EnumeratedColorSpace space)
    {
        // Unknown is not allowed!
        if(space == EnumeratedColorSpace.Unknown)
        {
            throw new Jpeg2000Exception(string.Format(ResourceStrings2.GetString(-923673603), space));
        }

        byte[] header;
        // A leading byte of 1 marks an enumerated colour space; the four-byte code follows, giving
        // 7 bytes in all.
        header = new byte[]
        {
            1,
            0,
            0
        };
        uint value;
        value = (uint) space;
        byte[] result;
        using(var stream = new MemoryStream())
        {
            stream.Write(header, 0, header.Length);
            using(var writer = new BinaryDataWriter(ByteOrder.ceek(), stream, true))
            {
                writer.Write(value);
            }

            result = stream.ToArray();
        }

        return result;
    }
}
