/*
 * Reads and writes one versioned tag of a file model. ToDictionary seeks to Size, reads a
 * fixed-point version and lets a nested Field2 parse the common fields. For version 2.0 it also
 * reads a ushort-counted mapping list and decodes the remaining bytes within Count as strings.
 * GetByteCount must run before Write. It defaults the version to 3 and records the entry count.
 * For versions other than 1 and 3 it also builds the mapping and the encoded names that Write
 * emits after the fixed fields.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

internal sealed class PacketSerializer : Field2
{
    #region Tag write logic sample

    /// <inheritdoc />
    public PacketSerializer(uint size, uint count, uint level)
        : base(ResourceStrings.GetString(-1405738128), size, count, level)
    {
    }

    public PacketSerializer(Dictionary<string, object> values)
        : base(ResourceStrings.GetString(-1405738128))
    {
        this.Values = values;
    }

    /// <inheritdoc />
    public override Dictionary<string, object> ToDictionary(ByteStreamReader2 reader, FileModel model)
    {
        // Size serves as the tag's start offset, and Count is later used as its length.
        reader.Position = this.Size;

        var version = reader.ReadFixedPoint();
        // The nested field parses the shared leading values and supplies the dictionary that this
        // method extends.
        var values = Field2.Create(reader, model, ResourceStrings.GetString(-1405731643), this.Size, this.Count, this.Level).ToDictionary(reader, model);

        if (version == 2.0)
        {
            ushort count = reader.ReadUInt16();
            List<ushort> sMapping = new List<ushort>();

            for (int i = 0; i < count; i++)
            {
                sMapping.Add(reader.ReadUInt16());
            }

            var saveTagPos2 = reader.Position;
            // Bytes left in the tag are Count minus what was consumed since Size. For example,
            // Size 100, Count 60 and position 130 give 30 bytes of string data.
            uint remaining = this.Count - (saveTagPos2 - this.Size);

            byte[] data = reader.ReadBytes(reader.Position, remaining);

            values[ResourceStrings.GetString(-1405740454)] = sMapping;
            values[ResourceStrings.GetString(-1405739965)] = BinaryHelpers.DecodeStringArray(data);
        }
        else if (version == 2.5)
        {
            // Version 2.5 carries no mapping, and 3 is stored under the key that Write and
            // GetByteCount read as the version.
            values[ResourceStrings.GetString(-1405740964)] = 3d;
        }

        return values;
    }

    /// <inheritdoc />
    public override void Write(ByteBufferWriter writer, FileModel model)
    {
        Dictionary<string, object> tagValue = model[ResourceStrings.GetString(-1405738128)];
        writer.WriteDouble((double)tagValue[ResourceStrings.GetString(-1405740964)]);
        writer.WriteDouble((double)tagValue[ResourceStrings.GetString(-1405744961)]);
        writer.WriteInt16((short)tagValue[ResourceStrings.GetString(-1405744947)]);
        writer.WriteInt16((short)tagValue[ResourceStrings.GetString(-1405744923)]);
        writer.WriteUInt32((uint)tagValue[ResourceStrings.GetString(-1405744993)]);
        writer.WriteUInt32((uint)tagValue[ResourceStrings.GetString(-1405740959)]);
        writer.WriteUInt32((uint)tagValue[ResourceStrings.GetString(-1405740932)]);
        writer.WriteUInt32((uint)tagValue[ResourceStrings.GetString(-1405740661)]);
        writer.WriteUInt32((uint)tagValue[ResourceStrings.GetString(-1405740647)]);

        // Only version 2 appends the mapping and names, and both come from the arrays GetByteCount
        // stored.
        if ((double)tagValue[ResourceStrings.GetString(-1405740964)] == 2)
        {
            var dl = model.GetEntries().Length;
            writer.WriteUInt16((ushort)dl);
            var sMap = (int[])model.GetTagValues()[ResourceStrings.GetString(-1405738128)][ResourceStrings.GetString(-1405740454)];
            for (int i = 0, l = sMap.Length; i < l; i++)
            {
                writer.WriteUInt16((ushort)sMap[i]);
            }

            foreach (var b in (byte[][])model.GetTagValues()[ResourceStrings.GetString(-1405738128)][ResourceStrings.GetString(-1405739965)])
            {
                writer.WriteBytes(b, null, 0);
            }
        }
    }

    /// <inheritdoc />
    public override uint GetByteCount(FileModel model)
    {
        // out additional bytes - system bytes for tag header
        var outAdditionalBytes = 34;

        var spectrumsAmount = model.GetEntries().Length;

        // A missing version defaults to 3, which leads to the fixed 32-byte result below.
        if (model[ResourceStrings.GetString(-1405738128)][ResourceStrings.GetString(-1405740964)] == null)
        {
            model[ResourceStrings.GetString(-1405738128)][ResourceStrings.GetString(-1405740964)] = 3d;
        }

        // This is recorded before the version check, so the entry count is set for every version.
        model[ResourceStrings.GetString(-1405738128)][ResourceStrings.GetString(-1405740647)] = (uint)spectrumsAmount;

        if ((double)model[ResourceStrings.GetString(-1405738128)][ResourceStrings.GetString(-1405740964)] == 3 ||
            (double)model[ResourceStrings.GetString(-1405738128)][ResourceStrings.GetString(-1405740964)] == 1)
        {
            return 32;
        }

        // out (2 * amount of spectrums) bytes for 2 byte size of every string
        outAdditionalBytes += spectrumsAmount * 2;

        // out +(bytes amount) for every string
        List<byte[]> vals = new List<byte[]>();
        var sMap = new List<int>();
        int channelIndex = 0;
        // Entry 0 always maps to 0. Other entries map to their band's code, or else to 258 plus a
        // running index, with their name stored. For example, three entries where entry 1's band
        // has code 5 and entry 2's has none give map [0, 5, 258] and one stored name.
        for (int i = 0; i < spectrumsAmount; i++)
        {
            if (i == 0)
            {
                sMap.Add(0);
                continue;
            }

            var spectrum = model.GetEntries()[i];

            // Entries without bands look up band 0, and a code of -1 means the table has none for
            // it.
            var band = spectrum.GetBands().Count > 0 ? spectrum.GetBands()[0] : 0;
            var index = CodeTable2.GetCodes()[band];
            if (index != -1)
            {
                sMap.Add(index);
                continue;
            }

            var str = spectrum.GetName();
            // Empty names, or names starting with a character below space, are stored as a single
            // zero byte.
            if (string.IsNullOrEmpty(str) || str[0] < ' ')
            {
                sMap.Add(258 + channelIndex++);
                vals.Add(new byte[1]);
                outAdditionalBytes++; //for extra byte
            }
            else
            {
                sMap.Add(258 + channelIndex++);
                var buffer = BinaryHelpers.EncodeShortAscii(str);
                vals.Add(buffer);
                outAdditionalBytes += buffer.Length;
            }
        }

        // Write casts these back to int[] and byte[][].
        model.GetTagValues()[ResourceStrings.GetString(-1405738128)][ResourceStrings.GetString(-1405740454)] = sMap.ToArray();
        model.GetTagValues()[ResourceStrings.GetString(-1405738128)][ResourceStrings.GetString(-1405739965)] = vals.ToArray();

        return (uint)outAdditionalBytes;
    }

    #endregion
}
