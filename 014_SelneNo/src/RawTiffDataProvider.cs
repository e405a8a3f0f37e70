using System;

using SelneNo.CoreExceptions.ImageFormats;

using System.Collections.Generic;
using System.IO;
using System.Text;

using Newtonsoft.Json;
using System.Reflection;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class UnsupportedChunk : DjvuChunk
{
    public override BlockKind2 GetFormKind
    {
        get
        {
            return BlockKind2.Block;
        }
    }
}

internal static class ObjectDescriber
{
    /// <summary>
    /// Only public properties of the static type T are listed, so members added by a derived
    /// runtime type do not appear. Strings are kept even though they are IEnumerable; arrays and
    /// other collections are skipped. A null value prints as an empty text. Example: {Name="a",
    /// Size=3} gives "{\n Name: a\nSize: 3\n}".
    /// </summary>
    internal static string DescribeProperties<T>(T t) where T : class
    {
        var props = new List<string>();
        foreach (PropertyInfo pi in typeof(T).GetProperties())
        {
            if (!pi.CanRead) continue;
            if ((pi.PropertyType == typeof(string)) || (!pi.PropertyType.IsArray &&
                !typeof(System.Collections.IEnumerable).IsAssignableFrom(pi.PropertyType)))
            {
                props.Add(string.Format("{0}: {1}", pi.Name, pi.GetValue(t, null)));
            }
        }
        return string.Format("{{\n {0}\n}}", string.Join("\n", props.ToArray()));
    }
}

[JsonObject(MemberSerialization.OptIn)]
internal sealed class PaletteChunk2
{
    [JsonProperty]
    private int version;

    [JsonProperty]
    private int[] paletteColors;

    [JsonProperty]
    private int[] blitColors;

    internal PaletteChunk2(SerializableBinaryReader binaryReader)
    {
        ReadPalette(binaryReader);
    }

    /// <summary>
    /// Gets the version.
    /// </summary>
    /// <returns>Returns the palette version.</returns>
    public int Version()
    {
        return this.version;
    }

    /// <summary>
    /// Arrays in these setters compare by reference, not by contents.
    /// </summary>
    private void SetVersion(int value)
    {
        if (Version() != value)
        {
            this.version = value;
        }
    }

    /// <summary>
    /// Gets the palette colors.
    /// </summary>
    /// <returns>Returns palette colors.</returns>
    public int[] PaletteColors()
    {
        return this.paletteColors;
    }

    private void SetPaletteColors(int[] value)
    {
        if (PaletteColors() != value)
        {
            this.paletteColors = value;
        }
    }

    /// <summary>
    /// Gets the blit colors.
    /// </summary>
    /// <returns>Returns blit colors.</returns>
    public int[] BlitColors()
    {
        return this.blitColors;
    }

    private void SetBlitColors(int[] value)
    {
        if (BlitColors() != value)
        {
            this.blitColors = value;
        }
    }

    /// <summary>
    /// Gets the color by index.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <returns>Returns the color by index.</returns>
    public int GetPaletteColor(int index)
    {
        // Throws IndexOutOfRangeException for an index outside the palette.
        return this.PaletteColors()[index];
    }

    /// <summary>
    /// Reads a palette
    /// </summary>
    /// <param name="binaryReader">The binary stream.</param>
    /// <exception cref="DjvuImageException">IFF. Unsupported Version of Palette</exception>
    private void ReadPalette(SerializableBinaryReader binaryReader)
    {
        this.version = binaryReader.ReadByte();
        const int versionMask = 0x7F;
        // The low seven bits must be zero, so only version bytes 0x00 and 0x80 are accepted; bit
        // 0x80 marks the blit table.
        if ((this.version & versionMask) != 0)
        {
            throw new DjvuImageException("IFF. Unsupported Version of Palette");
        }

        // Signed 16-bit count; a negative value runs no iterations and yields an empty palette.
        int paletteColorCount = binaryReader.ReadInt16BigEndian();
        var paletteColorsList = new List<int>();
        for (int colorIndex = 0; colorIndex < paletteColorCount; colorIndex++)
        {
            sbyte b = binaryReader.ReadSByte();
            sbyte g = binaryReader.ReadSByte();
            sbyte r = binaryReader.ReadSByte();

            // This is intentional that r and b bytes swapped, because we convert them from spec Blue-Green-Red
            // order to RGB
            int color = (int)(0xFF000000 | (uint)(r << 16) | (uint)(g << 8 & 0xFFFF) | (uint)(b & 0xFF));

            paletteColorsList.Add(color);
        }

        this.paletteColors = paletteColorsList.ToArray();

        // When this bit is clear, blitColors stays null rather than empty.
        if ((this.version & 0x80) > 0)
        {
            int blitColorCount = binaryReader.ReadInt24BigEndian();
            SerializableBinaryReader reader = binaryReader.Duplicate();

            var blitColorsList = new List<int>();
            for (int colorIndex = 0; colorIndex < blitColorCount; colorIndex++)
            {
                int index = reader.ReadInt16BigEndian();
                blitColorsList.Add(index);
            }

            this.blitColors = blitColorsList.ToArray();
        }
    }

}

[JsonObject(MemberSerialization.OptIn)]
internal sealed class SceneNode2 : NodeBase
{
    [JsonProperty]
    private int parent;

    [JsonProperty]
    private long userData;

    [JsonProperty]
    private GrayscaleRaster bitmap;

    [JsonConstructor]
    public SceneNode2()
    {
        parent = 0;
        this.bitmap = null;
    }

    public int Parent()
    {
        return this.parent;
    }

    public void SetParent(int value)
    {
        if (Parent() != value)
        {
            this.parent = value;
        }
    }

    public long UserData()
    {
        return this.userData;
    }

    public void SetUserData(long value)
    {
        if (UserData() != value)
        {
            this.userData = value;
        }
    }

    public GrayscaleRaster Bitmap()
    {
        return this.bitmap;
    }

    private void SetBitmap(GrayscaleRaster value)
    {
        if (this.Bitmap() != value)
        {
            this.bitmap = value;
        }
    }

    /// <summary>
    /// Returns a copy of this instance.
    /// </summary>
    /// <returns>Returns a copy of this instance.</returns>
    public SceneNode2 DeepClone()
    {
        // The bitmap is first copied by reference and then replaced by its clone, so the copy
        // never shares a raster with the source. A null bitmap stays null.
        var image = new SceneNode2();
        image.SetBitmap(this.Bitmap());
        image.SetParent(Parent());
        image.SetUserData(UserData());
        image.bitmap = image.bitmap?.Clone();
        return image;
    }

    /// <summary>
    /// Sets the parent for this instance and assigns a new bitmap.
    /// </summary>
    /// <param name="parent">The parent.</param>
    /// <returns>Returns this instance.</returns>
    public SceneNode2 WithParent(int parent)
    {
        // Changes this instance and discards its existing bitmap for a new empty one.
        this.SetParent(parent);
        this.SetBitmap(new GrayscaleRaster());
        return this;
    }

}

internal static class BinaryStreamHelpers
{
    /// <summary>
    /// Read exactly four bytes for magic number
    /// </summary>
    /// <param name="rawData">The binary reader.</param>
    public static void ExpectSignature(BinaryReader rawData)
    {
        if (rawData == null)
        {
            throw new System.ArgumentNullException("rawData");
        }

        // Four bytes are read even on mismatch; fewer at end of stream give a short string that
        // fails the comparison.
        string sn = Encoding.UTF8.GetString(rawData.ReadBytes(4));
        if (sn != "DDS ")
        {
            throw new Exception(
                string.Format("Invalid magic number #{0:X}, this is {1} image", "DDS ", sn));
        }
    }

    /// <summary>
    /// Read a Bigendian short (two byte) quantity into an short  
    /// </summary>
    /// <param name="binaryReader">The binary reader.</param>
    /// <returns>
    /// A Bigendian-encoded short.
    /// </returns>
    public static short ReadShort(BinaryReader binaryReader)
    {
        if (binaryReader == null)
        {
            throw new System.ArgumentNullException("binaryReader");
        }
        return ReadBigEndianInt16(binaryReader);
    }

    /// <summary>
    /// Read a pascal string
    /// </summary>
    /// <param name="rawData">The binary reader.</param>
    /// <returns>The string read.</returns>
    public static string ReadPrefixedString(BinaryReader rawData)
    {
        if (rawData == null)
        {
            throw new System.ArgumentNullException("rawData");
        }
        // One-byte length, so at most 255 bytes; at end of stream ReadBytes may return fewer.
        int length = rawData.ReadByte();
        byte[] bytes = rawData.ReadBytes(length);
        string result = length > 0 ? Encoding.UTF8.GetString(bytes) : string.Empty;

        // Padding is judged from the absolute stream position, not from where the string began.
        // Example: starting at 0, one length byte plus four data bytes ends at 5, so one byte is
        // skipped to reach 6.
        SkipPadding(rawData);
        return result;
    }

    /// <summary>
    /// Read a length-prefixed block of bytes.
    /// </summary>
    /// <param name="rawData">The binary reader.</param>
    /// <returns>Return the raw data bytes.</returns>
    public static byte[] ReadByteArray(BinaryReader rawData)
    {
        if (rawData == null)
        {
            throw new System.ArgumentNullException("rawData");
        }
        // Signed length; a negative value makes ReadBytes throw ArgumentOutOfRangeException.
        int length = ReadBigEndianInt32(rawData);
        byte[] result = rawData.ReadBytes(length);

        SkipPadding(rawData);
        return result;

    }

    /// <summary>
    /// Writes exactly four bytes for magic number
    /// </summary>
    /// <param name="rawData">The binary writer.</param>
    public static void WriteSignature(BinaryWriter rawData)
    {
        if (rawData == null)
        {
            throw new System.ArgumentNullException("rawData");
        }

        rawData.Write(Encoding.UTF8.GetBytes("DDS "));
    }

    /// <summary>
    /// Writes a Bigendian short (two byte) quantity
    /// </summary>
    /// <param name="binaryWriter">binary data.</param>
    /// <param name="value">The value.</param>
    public static void WriteShort(BinaryWriter binaryWriter, short value)
    {
        if (binaryWriter == null)
        {
            throw new System.ArgumentNullException("binaryWriter");
        }
        binaryWriter.Write(EndianBitConverter.GetBigEndianBytes(value));
    }

    /// <summary>
    /// Writes a pascal string in a binary
    /// </summary>
    /// <param name="binaryWriter">binary stream</param>
    /// <param name="value">string to write</param>
    public static void WritePrefixedString(BinaryWriter binaryWriter, string value)
    {
        if (binaryWriter == null)
        { throw new System.ArgumentNullException("binaryWriter"); }
        if (value == null)
        {
            throw new System.ArgumentNullException("value");
        }

        // The prefix counts UTF-8 bytes, not characters.
        byte[] bytes = Encoding.UTF8.GetBytes(value);
        // The prefix holds 0 to 255, so longer text is cut at 255 bytes.
        int length = Math.Min(bytes.Length, 255);
        binaryWriter.Write((byte)length);
        binaryWriter.Write(bytes, 0, length);

        // Must mirror SkipPadding so the reader and writer agree on where the next field starts.
        WritePadding(binaryWriter);
    }

    /// <summary>
    /// Writes a length-prefixed int block of bytes
    /// </summary>
    /// <param name="binaryWriter">binary data.</param>
    /// <param name="value">array to write</param>
    public static void WriteByteArray(BinaryWriter binaryWriter, byte[] value)
    {
        if (binaryWriter == null)
        {
            throw new System.ArgumentNullException("binaryWriter");
        }
        if (value == null)
        {
            throw new System.ArgumentNullException("value");
        }

        binaryWriter.Write(EndianBitConverter.GetBigEndianBytes(value.Length));
        binaryWriter.Write(value);

        WritePadding(binaryWriter);
    }

    private static short ReadBigEndianInt16(BinaryReader rawData)
    {
        return EndianBitConverter.ReadInt16BigEndian(rawData.ReadBytes(2), 0);
    }

    private static int ReadBigEndianInt32(BinaryReader rawData)
    {
        return EndianBitConverter.ReadInt32BigEndian(rawData.ReadBytes(4), 0);
    }

    /// <summary>
    /// Skips a padding byte so that the position aligns to 2 bytes
    /// </summary>
    private static void SkipPadding(BinaryReader rawData)
    {
        if (CanSkipPadding(rawData.BaseStream))
        {
            rawData.ReadByte();
        }
    }

    /// <summary>
    /// Writes a padding byte so that the position aligns to 2 bytes
    /// </summary>
    /// <param name="binaryWriter">binary stream</param>
    private static void WritePadding(BinaryWriter binaryWriter)
    {
        if (CanSkipPadding(binaryWriter.BaseStream))
        {
            binaryWriter.Write((byte)0);
        }
    }

    /// <summary>
    /// Determines whether the stream position needs padding.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <returns>Returns true if the stream position is odd.</returns>
    private static bool CanSkipPadding(Stream stream)
    {
        // Needs a stream that reports Position; streams that cannot seek throw
        // NotSupportedException here.
        return stream.Position % 2 > 0;
    }
}
