/*
 * Models one 128-byte record of a structured-storage directory: name, entry type, colour,
 * left/right sibling and child ids, class id, state bits, two timestamps, start sector and stream
 * size. Entries are built in memory by the first three constructors or parsed from a BinaryReader
 * by the fourth, and Write emits the fields in the same order the reader consumes them.
 */
using System;
using System.IO;
using System.Text;

[CodecMarker]
internal sealed class DirectoryEntry
{
    internal string Name;
    internal StorageEntryType EntryType;
    internal NodeColor Color;
    internal uint LeftSiblingId;
    internal uint RightSiblingId;
    internal uint ChildId;
    internal Guid ClassId;
    internal uint StateBits;
    internal long CreationTime;
    internal long ModifiedTime;
    internal uint StartSector;
    internal long StreamSize;
    internal bool IsDirty;

    /// <summary>
    /// Links start at uint.MaxValue instead of 0, and the chained constructors below rely on these
    /// defaults.
    /// </summary>
    internal DirectoryEntry()
    {
        EntryType = StorageEntryType.Empty;
        Color = NodeColor.Black;
        LeftSiblingId = uint.MaxValue;
        RightSiblingId = uint.MaxValue;
        ChildId = uint.MaxValue;
        ClassId = Guid.Empty;
    }

    internal DirectoryEntry(string name, bool isRoot, Guid classId) : this()
    {
        Name = name;
        EntryType = isRoot ? StorageEntryType.Root : StorageEntryType.Storage;
        ClassId = classId;
        StartSector = isRoot ? uint.MaxValue : 0u;
    }

    internal DirectoryEntry(string name, StorageEntryType entryType, long streamSize) : this()
    {
        Name = name;
        EntryType = entryType;
        StreamSize = streamSize;
        StartSector = uint.MaxValue;
    }

    /// <summary>
    /// This constructor does not chain to this(), so the early returns leave plain C# field
    /// defaults (links 0, EntryType 0) after consuming 64 or 66 bytes.
    /// </summary>
    internal DirectoryEntry(BinaryReader reader)
    {
        int entryStart = (int)reader.BaseStream.Position;
        byte[] nameBytes = reader.ReadBytes(64);
        if (nameBytes.Length < 64)
        {
            return;
        }

        int nameLength = reader.ReadUInt16();
        // The stored length counts bytes, including the two-byte UTF-16 terminator.
        if (nameLength > 64)
        {
            return;
        }

        if (nameLength > 0)
        {
            if (nameLength > nameBytes.Length)
            {
                throw new InvalidOperationException("The structured storage seems to be corrupt.");
            }
            // Subtracting 2 drops the terminator, e.g. a 10-character name stored with length 22
            // decodes 20 bytes.
            Name = Encoding.Unicode.GetString(nameBytes, 0, nameLength - 2);
        }
        else
        {
            Name = null;
        }

        EntryType = (StorageEntryType)reader.ReadByte();
        if (EntryType == StorageEntryType.Empty)
        {
            // Empty records are skipped by seeking to entryStart + 128, so the next record read
            // starts aligned.
            reader.BaseStream.Position = entryStart + 128;
            return;
        }

        Color = (NodeColor)reader.ReadByte();
        LeftSiblingId = reader.ReadUInt32();
        RightSiblingId = reader.ReadUInt32();
        ChildId = reader.ReadUInt32();
        ClassId = new Guid(reader.ReadBytes(16));
        StateBits = reader.ReadUInt32();
        CreationTime = reader.ReadInt64();
        // 20 = 8 (modified time) + 4 (start sector) + 4 (size) + 4 (skipped); without them those
        // fields keep their defaults.
        if (StreamUtils.CanRead(reader, 20))
        {
            ModifiedTime = reader.ReadInt64();
            StartSector = reader.ReadUInt32();
            StreamSize = reader.ReadUInt32();
            reader.ReadInt32();
        }
    }

    /// <summary>
    /// Writes exactly 128 bytes: 64 name, 2 length, 1+1 type and colour, 12 links, 16 class id, 4
    /// state, 8+8 times, 4 sector, 4 size, 4 zero.
    /// </summary>
    internal void Write(BinaryWriter writer)
    {
        byte[] nameBuffer = new byte[64];
        int nameLength;
        if (TextUtilities.HasText(Name))
        {
            byte[] nameBytes = Encoding.Unicode.GetBytes(Name);
            // 62 bytes is 31 UTF-16 characters; the last two buffer bytes stay zero as the
            // terminator that the +2 below counts.
            if (nameBytes.Length > 62)
            {
                throw new InvalidOperationException(string.Format("The name '{0}' is too long for writing to structured storage.", Name));
            }
            Array.Copy(nameBytes, 0, nameBuffer, 0, nameBytes.Length);
            nameLength = nameBytes.Length + 2;
        }
        else
        {
            nameLength = 0;
        }

        writer.Write(nameBuffer);
        writer.Write((ushort)nameLength);
        writer.Write((byte)EntryType);
        writer.Write((byte)Color);
        writer.Write(LeftSiblingId);
        writer.Write(RightSiblingId);
        writer.Write(ChildId);
        writer.Write(ClassId.ToByteArray());
        writer.Write(StateBits);
        writer.Write(CreationTime);
        writer.Write(ModifiedTime);
        writer.Write(StartSector);
        // Only the low 32 bits of StreamSize are written, matching the reader's ReadUInt32.
        writer.Write((uint)StreamSize);
        writer.Write(0);
    }
}
