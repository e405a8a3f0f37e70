/*
 * Reads a packed file as a header, an optional payload and a body. Both constructors load at once,
 * so Header and Body are filled before Save can run. Save writes out the body after undoing its
 * stored form: XOR decoding when the Encrypted flag is set, then unpacking through SectionPacker
 * when the Compressed flag is set.
 */
using System;
using System.IO;

internal sealed class PackedFileReader
{
    public FileHeader2 Header;
    public byte[] Payload;
    public byte[] Body;

    public PackedFileReader(Stream stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1523052942), StringTable.GetString(1522945925));
        }
        Header = new FileHeader2();
        Load(stream);
    }

    public PackedFileReader(string path)
    {
        if (path == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1523052651), StringTable.GetString(1523052597));
        }
        // The file stream is disposed after loading; only the arrays read from it are kept.
        using (Stream stream = File.OpenRead(path))
        {
            Header = new FileHeader2();
            Load(stream);
        }
    }

    public void Save(Stream stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1523052581), StringTable.GetString(1523052545));
        }
        // Decode changes the array in place, so working on a copy keeps Body in its stored form
        // for later Save calls.
        byte[] data = new byte[Body.Length];
        Buffer.BlockCopy(Body, 0, data, 0, Body.Length);
        if ((Header.GetObjectType() & FileFlags.Encrypted) == FileFlags.Encrypted)
        {
            Decode(data);
        }
        if ((Header.GetObjectType() & FileFlags.Compressed) == FileFlags.Compressed)
        {
            data = Unpack(data);
        }
        stream.Write(data, 0, data.Length);
    }

    public void Save(string path)
    {
        if (path == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1523052788), StringTable.GetString(1523052753));
        }
        using (Stream stream = File.Create(path))
        {
            Save(stream);
        }
    }

    private void Load(Stream stream)
    {
        // The reader is left undisposed; disposing a BinaryReader closes the stream it wraps.
        BinaryReader reader = new BinaryReader(stream);
        Header.ReadFrom(reader);
        // Only a 2.2 header is followed by a payload, whose byte count comes from GetChecksum. The
        // body length comes from GetFlags.
        if (Header.GetAttributes().MajorVersion == 2 && Header.GetAttributes().MinorVersion == 2)
        {
            Payload = reader.ReadBytes((int)Header.GetChecksum());
        }
        Body = reader.ReadBytes((int)Header.GetFlags());
    }

    private static void Decode(byte[] data)
    {
        for (int i = 0; i < data.Length; i++)
        {
            data[i] = (byte)(data[i] ^ 80);
        }
    }

    private static byte[] Unpack(byte[] data)
    {
        SectionPacker packer = new SectionPacker(new BinaryContainer(data));
        return packer.Build();
    }
}
