/*
 * Reads, writes and sizes a versioned glyph-name table. Read seeks to the section, reads its fixed
 * fields through a nested section, and for version 2 also reads an index list and a block of name
 * strings. GetLength must run before Write. It sets a default version, stores the glyph count, and
 * builds the index and name arrays that Write casts back to int[] and byte[][].
 */
using System.Collections.Generic;

internal sealed class LzwBlockCodec : Section
{
    public LzwBlockCodec(uint d, uint v, uint c) : base(ResourceCache.Lookup(596696640), d, v, c)
    {
    }

    public LzwBlockCodec(System.Collections.Generic.Dictionary<string, object> d) : base(ResourceCache.Lookup(596696640))
    {
        this.values = d;
    }

    public override System.Collections.Generic.Dictionary<string, object> Read(ReadContext d, BuildContext v)
    {
        d.Seek(this.offset);
        // This value selects the layout, and only 2 and 2.5 are handled specially.
        double version = d.ReadFixed(null);
        Dictionary<string, object> result = Section.Create(d, v, ResourceCache.Lookup(596689397), this.offset, this.length, this.checksum).Read(d, v);
        if (version == 2d)
        {
            ushort count = d.ReadUInt16(null);
            List<ushort> indexes = new List<ushort>();
            for (int i = 0; i < count; i++)
            {
                indexes.Add(d.ReadUInt16(null));
            }
            uint position = d.GetPosition();
            // This counts the bytes left in the section after the indexes. With offset 100, length
            // 300 and position 140, the result is 260.
            uint remaining = this.length - (position - this.offset);
            byte[] names = d.ReadBytes(d.GetPosition(), remaining);
            result[ResourceCache.Lookup(596698986)] = indexes;
            result[ResourceCache.Lookup(596697459)] = BinaryEncoding.ToNullTerminatedStrings(names);
        }
        else if (version == 2.5)
        {
            // Stores 3 under the same key that Write and GetLength treat as the version.
            result[ResourceCache.Lookup(596698476)] = 3d;
        }
        return result;
    }

    public override void Write(BinaryPatchWriter d, BuildContext v)
    {
        Dictionary<string, object> table = v[ResourceCache.Lookup(596696640)];
        d.Write((double)table[ResourceCache.Lookup(596698476)], null);
        d.Write((double)table[ResourceCache.Lookup(596702607)], null);
        d.Write((short)table[ResourceCache.Lookup(596702717)], null);
        d.Write((short)table[ResourceCache.Lookup(596702677)], null);
        d.WriteUInt32((uint)table[ResourceCache.Lookup(596702639)], null);
        d.WriteUInt32((uint)table[ResourceCache.Lookup(596698449)], null);
        d.WriteUInt32((uint)table[ResourceCache.Lookup(596698444)], null);
        d.WriteUInt32((uint)table[ResourceCache.Lookup(596698299)], null);
        d.WriteUInt32((uint)table[ResourceCache.Lookup(596698281)], null);
        // Only version 2 carries the count, the indexes and the names after the fixed fields.
        if ((double)table[ResourceCache.Lookup(596698476)] == 2d)
        {
            int glyphCount = v.GetGlyphs().Length;
            // This count matches the index array, because GetLength adds exactly one index per
            // glyph.
            d.Write((ushort)glyphCount, null);
            int[] indexes = (int[])v.GetTables()[ResourceCache.Lookup(596696640)][ResourceCache.Lookup(596698986)];
            for (int i = 0; i < indexes.Length; i++)
            {
                d.Write((ushort)indexes[i], null);
            }
            foreach (byte[] name in (byte[][])v.GetTables()[ResourceCache.Lookup(596696640)][ResourceCache.Lookup(596697459)])
            {
                d.Write(name, null, 0u);
            }
        }
    }

    public override uint GetLength(BuildContext d)
    {
        int glyphCount = d.GetGlyphs().Length;
        // A missing version defaults to 3, which is the header-only layout.
        if (d[ResourceCache.Lookup(596696640)][ResourceCache.Lookup(596698476)] == null)
        {
            d[ResourceCache.Lookup(596696640)][ResourceCache.Lookup(596698476)] = 3d;
        }
        d[ResourceCache.Lookup(596696640)][ResourceCache.Lookup(596698281)] = (uint)glyphCount;
        double version = (double)d[ResourceCache.Lookup(596696640)][ResourceCache.Lookup(596698476)];
        // Versions 3 and 1 have only the fixed 32-byte header.
        if (version == 3d || version == 1d)
        {
            return 32u;
        }
        // The size is the 32-byte header, plus 2 bytes for the count, plus 2 bytes per glyph
        // index, so 3 glyphs give 40 bytes before any names.
        int size = 34 + glyphCount * 2;
        List<byte[]> names = new List<byte[]>();
        List<int> indexes = new List<int>();
        int extra = 0;
        for (int i = 0; i < glyphCount; i++)
        {
            if (i == 0)
            {
                // Glyph 0 always maps to index 0 and adds no name.
                indexes.Add(0);
                continue;
            }
            KeyedSet glyph = d.GetGlyphs()[i];
            // The lookup uses the glyph's first code point, or 0 when it has none. A result of -1
            // means no standard entry exists.
            int code = glyph.GetCodePoints().Count > 0 ? glyph.GetCodePoints()[0] : 0;
            int standard = StaticCodeTable.GetIndexes()[code];
            if (standard != -1)
            {
                indexes.Add(standard);
                continue;
            }
            string name = glyph.GetName();
            // Custom names are numbered from 258 in the order they are found.
            indexes.Add(258 + extra++);
            if (string.IsNullOrEmpty(name) || name[0] < ' ')
            {
                // An empty name, or one starting with a control character, is stored as a single
                // zero byte.
                names.Add(new byte[1]);
                size++;
            }
            else
            {
                byte[] bytes = BinaryEncoding.ToLengthPrefixedBytes(name);
                names.Add(bytes);
                size += bytes.Length;
            }
        }
        // These arrays are saved so Write can emit exactly what was sized here.
        d.GetTables()[ResourceCache.Lookup(596696640)][ResourceCache.Lookup(596698986)] = indexes.ToArray();
        d.GetTables()[ResourceCache.Lookup(596696640)][ResourceCache.Lookup(596697459)] = names.ToArray();
        return (uint)size;
    }
}
