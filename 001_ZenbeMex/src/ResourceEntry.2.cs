/*
 * Directory entry stored as a fixed 128-byte record. The record holds a 64-byte UTF-16 name and
 * its byte length, kind and scope bytes, three uint links, a 16-byte GUID and uint attributes.
 * These are followed by a 64-bit offset and size, a uint ordinal, a 32-bit length and 4 zero
 * bytes. The reading constructor parses one record and, when it skips part of one, seeks to the
 * next; Write emits the same layout.
 */
using System;
using System.IO;

internal sealed partial class ResourceEntry
{
    internal string Name;
    internal ResourceKind Kind;
    internal ResourceScope Scope;
    internal uint Start;
    internal uint End;
    internal uint Child;
    internal Guid Identifier;
    internal uint Attributes;
    internal long Offset;
    internal long Size;
    internal uint Ordinal;
    internal long Length;
    internal bool IsHidden;

    internal ResourceEntry()
    {
        Kind = ResourceKind.Empty;
        Scope = ResourceScope.Black;
        Start = uint.MaxValue;
        End = uint.MaxValue;
        Child = uint.MaxValue;
        Identifier = Guid.Empty;
    }

    internal ResourceEntry(string name, bool isRoot, Guid identifier)
        : this()
    {
        Name = name;
        Kind = isRoot ? ResourceKind.Root : ResourceKind.Storage;
        Identifier = identifier;
        // Roots get an Ordinal of uint.MaxValue, while storage entries get 0.
        Ordinal = isRoot ? uint.MaxValue : 0;
    }

    internal ResourceEntry(string name, ResourceKind kind, long length)
        : this()
    {
        Name = name;
        Kind = kind;
        Length = length;
        Ordinal = uint.MaxValue;
    }

    /// <summary>
    /// Does not chain to the default constructor, so an early return leaves every field at its zero
    /// default rather than the uint.MaxValue markers.
    /// </summary>
    internal ResourceEntry(BinaryReader reader)
    {
        int position = (int)reader.BaseStream.Position;
        byte[] nameBytes = reader.ReadBytes(64);

        // A record cut short inside its name field leaves the stream wherever ReadBytes stopped.
        if (nameBytes.Length < 64)
        {
            return;
        }

        int nameLength = reader.ReadUInt16();
        // A length over 64 cannot fit the name field, so the rest of the record is skipped by
        // seeking to its 128-byte end.
        if (nameLength > 64)
        {
            reader.BaseStream.Position = position + 128;
            return;
        }

        if (nameLength > 0)
        {
            if (nameLength > nameBytes.Length)
            {
                throw new InvalidOperationException(StringTable.Get(1247182397));
            }
            // The length counts the 2-byte terminator, which is dropped: a name of AB is stored as
            // 4 bytes plus 2, gets length 6, and is decoded from 4 bytes.
            this.Name = System.Text.Encoding.Unicode.GetString(nameBytes, 0, nameLength - 2);
        }
        else
        {
            this.Name = null;
        }

        this.Kind = (ResourceKind)reader.ReadByte();
        if (this.Kind == ResourceKind.Empty)
        {
            reader.BaseStream.Position = position + 128;
            return;
        }

        this.Scope = (ResourceScope)reader.ReadByte();
        this.Start = reader.ReadUInt32();
        this.End = reader.ReadUInt32();
        this.Child = reader.ReadUInt32();
        this.Identifier = new Guid(reader.ReadBytes(16));
        this.Attributes = reader.ReadUInt32();
        this.Offset = reader.ReadInt64();

        // The last 20 bytes are read only if the stream still holds them (size 8, ordinal 4,
        // length 4, reserved 4); otherwise those fields stay zero.
        if (StreamBytes.HasRemaining(reader, 20))
        {
            this.Size = reader.ReadInt64();
            this.Ordinal = reader.ReadUInt32();
            this.Length = reader.ReadUInt32();
            // Read and discarded so the stream ends at the end of the record.
            reader.ReadInt32();
        }
    }

    internal void Write(BinaryWriter writer)
    {
        byte[] nameBytes = new byte[64];
        int nameLength;

        if (TextUtilities.HasContent(this.Name))
        {
            byte[] nameData = System.Text.Encoding.Unicode.GetBytes(this.Name);
            // 62 bytes, or 31 UTF-16 code units, is the most that leaves room for the terminator
            // in the 64-byte field; the array starts zeroed, so the terminator and padding need no
            // writes.
            if (nameData.Length > 62)
            {
                throw new InvalidOperationException(string.Format(StringTable.Get(1247182339), this.Name));
            }

            Array.Copy(nameData, 0, nameBytes, 0, nameData.Length);
            nameLength = nameData.Length + 2;
        }
        else
        {
            // When HasContent is false a length of 0 is written, which the reader turns back into
            // a null Name.
            nameLength = 0;
        }

        writer.Write(nameBytes);
        writer.Write((ushort)nameLength);
        writer.Write((byte)this.Kind);
        writer.Write((byte)this.Scope);
        writer.Write(this.Start);
        writer.Write(this.End);
        writer.Write(this.Child);
        writer.Write(this.Identifier.ToByteArray());
        writer.Write(this.Attributes);
        writer.Write(this.Offset);
        writer.Write(this.Size);
        writer.Write(this.Ordinal);
        // Length is cut to 32 bits to match the uint the reader reads back.
        writer.Write((uint)this.Length);
        // Writes an int, 4 zero bytes that close the 128-byte record.
        writer.Write(0);
    }
}
