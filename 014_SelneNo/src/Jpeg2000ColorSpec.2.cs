using System;
using System.IO;
using SelneNo.CoreExceptions.ImageFormats;

/// <summary>
/// Class which represents the JPEG2000 Colour Specification Box.
/// </summary>
internal sealed class Jpeg2000ColorSpec : CadBinaryData
{
    /// <summary>
    /// The stream.
    /// </summary>
    private Stream stream;

    /// <summary>
    /// The data method.
    /// </summary>
    private Jpeg2000ColorSpec.ColorSpecMethod dataMethod;

    /// <summary>
    /// The colour space method
    /// </summary>
    private ColorSpace colourSpaceMethod = ColorSpace.SRgb;
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="Jpeg2000ColorSpec"/> class.
    /// </summary>
    public Jpeg2000ColorSpec()
        : this(ColorSpace.SRgb)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Jpeg2000ColorSpec"/> class.
    /// </summary>
    /// <param name="icc">
    /// The icc profile.
    /// </param>
    public Jpeg2000ColorSpec(Stream icc)
        : base(1668246642, MakeData(icc))
    {
        // Keeps the caller's stream; its profile bytes were already copied into the box data by
        // MakeData.
        this.stream = icc;
        this.dataMethod = Jpeg2000ColorSpec.ColorSpecMethod.Icp;
        this.colourSpaceMethod = ColorSpace.Unknown;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Jpeg2000ColorSpec"/> class.
    /// </summary>
    /// <param name="colourSpec">
    /// The colour spec.
    /// </param>
    public Jpeg2000ColorSpec(ColorSpace colourSpec)
        : base(1668246642, MakeData(colourSpec))
    {
        this.colourSpaceMethod = colourSpec;
        this.dataMethod = Jpeg2000ColorSpec.ColorSpecMethod.Ecs;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Jpeg2000ColorSpec"/> class.
    /// </summary>
    /// <param name="type">
    /// The type.
    /// </param>
    /// <param name="dat">
    /// The data.
    /// </param>
    public Jpeg2000ColorSpec(int type, byte[] dat)
        : base(type, dat)
    {
        // A valid box has a method byte, two more bytes, and a four-byte big-endian value, so at
        // least 7 bytes.
        if (this.data.Length < 7)
        {
            throw new Jpeg2000Exception(string.Format(StringTable.GetString(1522708313), this.data.Length));
        }

        this.dataMethod = (Jpeg2000ColorSpec.ColorSpecMethod)this.data[0];
        switch (this.dataMethod)
        {
            case Jpeg2000ColorSpec.ColorSpecMethod.Ecs:
                // Enumerated colour space is read from bytes 3 to 6, after the method byte and the
                // two following bytes.
                this.colourSpaceMethod = (ColorSpace)(int)BigEndianConverter.ReadBigEndianUInt32(this.data, 3);
                break;
            case Jpeg2000ColorSpec.ColorSpecMethod.Icp:
                // The profile stream wraps the box data from byte 3 without copying it.
                this.stream = new MemoryStream(this.data, 3, this.data.Length - 3);
                this.colourSpaceMethod = ColorSpace.Unknown;
                break;
            default:
                throw new Jpeg2000Exception(string.Format(StringTable.GetString(1522708260), this.dataMethod));
        }
    }

    #endregion

    #region Public Methods and Operators

    /// <summary>
    /// Gets the Icc profile from the box.
    /// </summary>
    /// <returns>
    /// The <see cref="Stream"/>.
    /// </returns>
    public Stream GetStream()
    {
        return this.stream;
    }

    /// <summary>
    /// Sets the source ICC profile for the file.
    /// </summary>
    /// <param name="value">
    /// The value.
    /// </param>
    public void SetStream(Stream value)
    {
        this.stream = value;
        // A null or empty stream is stored but leaves data, method and colour space unchanged.
        if (this.stream != null && this.stream.Length > 0)
        {
            this.data = MakeData(this.stream);
            this.dataMethod = Jpeg2000ColorSpec.ColorSpecMethod.Icp;
            this.colourSpaceMethod = ColorSpace.Unknown;
        }
    }

    /// <summary>
    /// Gets the colour space method.
    /// </summary>
    /// <returns>
    /// The <see cref="ColorSpace"/>.
    /// </returns>
    public ColorSpace GetColorSpace()
    {
        return this.colourSpaceMethod;
    }

    /// <summary>
    /// Sets the colour space method
    /// </summary>
    /// <param name="value">
    /// The colour space method
    /// </param>
    public void SetColorSpace(ColorSpace value)
    {
        this.colourSpaceMethod = value;
        // Setting Unknown stores the value only; data and stream keep their previous content.
        if (this.colourSpaceMethod != ColorSpace.Unknown)
        {
            this.data = MakeData(this.colourSpaceMethod);
            this.dataMethod = Jpeg2000ColorSpec.ColorSpecMethod.Ecs;
            this.stream = null;
        }
    }

    # endregion

    # region Make Data Helpers

    /// <summary>
    /// Make.
    /// </summary>
    /// <param name="stream">
    /// The stream.
    /// </param>
    /// <returns>
    /// The <see cref="byte"/> array.
    /// </returns>
    /// <exception cref="Jpeg2000Exception">
    /// </exception>
    internal static byte[] MakeData(Stream stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522708238));
        }

        if (stream.Length <= 0)
        {
            throw new Jpeg2000Exception(string.Format(StringTable.GetString(1522708467), stream.Length));
        }

        // Layout: method 2, then two zero bytes, then the profile bytes.
        var prefix = new byte[] { 2, 0, 0 };
        var imageComponents = new byte[stream.Length];
        // The stream is read from its start until the buffer is full or the stream ends.
        stream.Position = 0;
        int offset = 0;
        while (offset < imageComponents.Length)
        {
            int read = stream.Read(imageComponents, offset, imageComponents.Length - offset);
            if (read <= 0)
            {
                break;
            }

            offset += read;
        }

        var data = new byte[prefix.Length + stream.Length];

        Array.Copy(prefix, 0, data, 0, prefix.Length);
        Array.Copy(imageComponents, 0, data, prefix.Length, imageComponents.Length);
        return data;
    }

    /// <summary>
    /// The make data.
    /// </summary>
    /// <param name="colourSpaceMethod">
    /// The colour space method.
    /// </param>
    /// <returns>
    /// The <see cref="byte"/> array.
    /// </returns>
    /// <exception cref="Jpeg2000Exception">
    /// </exception>
    internal static byte[] MakeData(ColorSpace colourSpaceMethod)
    {
        if (colourSpaceMethod == ColorSpace.Unknown)
        {
            throw new Jpeg2000Exception(string.Format(StringTable.GetString(1522708446), colourSpaceMethod));
        }

        // Layout: method 1, two zero bytes, then the colour space as a big-endian uint, 7 bytes in
        // all.
        var prefix = new byte[]
            {
                1, 
                0, 
                0
            };

        uint imageComponents = (uint)colourSpaceMethod;

        byte[] data = null;
        using (var memoryStream = new MemoryStream())
        {
            memoryStream.Write(prefix, 0, prefix.Length);
            // The trailing true argument keeps the memory stream open after the writer is
            // disposed, so ToArray still works.
            using (BinaryStreamWriter2 binaryWriter = new BinaryStreamWriter2(ByteConverter.GetBigEndianCodec(), memoryStream, true))
            {
                binaryWriter.Write(imageComponents);
            }

            data = memoryStream.ToArray();
        }

        return data;
    }

    # endregion

    /// <summary>
    /// Defines which colour space method the data was created by
    /// </summary>
    internal enum ColorSpecMethod : int
    {
        /// <summary>
        /// Unknown method.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Enumerated color space method
        /// </summary>
        Ecs = 1,

        /// <summary>
        /// Any Color Space Method. (An Icc profile)
        /// </summary>
        Icp = 2
    }

    /// <summary>
    /// The Enumerated Colour Space Values
    /// </summary>
    internal enum ColorSpace : int
    {
        /// <summary>
        /// The sRGB colour space.
        /// </summary>
        SRgb = 16,

        /// <summary>
        /// The monochrome
        /// </summary>
        Monochrome = 17,

        /// <summary>
        /// The YCbCr colour space.
        /// </summary>
        YCbCr = 22,

        /// <summary>
        /// The unknown.
        /// </summary>
        Unknown = 0
    }
}
