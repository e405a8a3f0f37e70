/*
 * Reads and writes a font's 'name' table. Reading parses the header and its 12-byte records and
 * loads each record's string bytes. It then keeps only records of one platform/encoding/language
 * triple, preferring (3, 1, 1033) and falling back to (1, 0, 0), and builds a dictionary from them
 * keyed through q4.mxg(). Writing needs two calls in order. The length method builds a sorted D4
 * array, two records per property, and stores it in the build context; the save method then writes
 * that stored array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

/// <summary>
/// Represents the font 'name' table.
/// </summary>
internal sealed class NameTable : Section
{
    public NameTable(uint tableOffset, uint tableSize, uint fontDataOffset)
        : base(ResourceCache.Lookup(596696669), tableOffset, tableSize, fontDataOffset)
    {
    }

    /// <summary>
    /// Keeps the given property dictionary in m; no table position or size is supplied on this
    /// path.
    /// </summary>
    public NameTable(System.Collections.Generic.Dictionary<string, object> properties)
        : base(ResourceCache.Lookup(596696669))
    {
        this.m = properties;
    }

    /// <summary>
    /// Extracts properties from the 'name' table.
    /// </summary>
    public override System.Collections.Generic.Dictionary<string, object> b4iFd(tm tagData, BuildContext context)
    {
        tagData.d(this.eir);
        // The first ushort, the table format, is read and discarded; the record count and the
        // string-storage offset follow.
        tagData.nlm(null);
        ushort count = tagData.nlm(null);
        ushort stringOffset = tagData.nlm(null);

        System.Collections.Generic.List<D4> list = new System.Collections.Generic.List<D4>();
        // Each record is six ushorts (12 bytes), read in the same order the D4 constructor takes
        // them: platform, encoding, language, name ID, length, offset.
        for (int i = 0; i < count; i++)
        {
            ushort platformId = tagData.nlm(null);
            ushort encodingId = tagData.nlm(null);
            ushort languageId = tagData.nlm(null);
            ushort nameId = tagData.nlm(null);
            ushort length = tagData.nlm(null);
            ushort offset = tagData.nlm(null);
            list.Add(new D4(platformId, encodingId, languageId, nameId, length, offset));
        }

        // Record string offsets are relative to this point: this.eir plus the header's
        // stringOffset.
        uint stringStart = this.eir + stringOffset;
        bool flag = false;
        for (int i = 0; i < count; i++)
        {
            D4 element = list[i];
            element.d(tagData.d(stringStart + element.B(), (uint)element.n()));
            // flag records whether any record has the triple (3, 1, 1033); once true it stays
            // true, and the loop goes on only to load the remaining strings.
            if (!flag && element.d() == 3 && element.v() == 1 && element.c() == 1033)
            {
                flag = true;
            }
        }

        ushort platform = 1;
        ushort encoding = 0;
        ushort language = 0;
        if (flag)
        {
            platform = 3;
            encoding = 1;
            language = 1033;
        }

        System.Collections.Generic.Dictionary<string, object> dictionary =
                                                              new System.Collections.Generic.Dictionary<string, object>();
        for (int i = 0; i < count; i++)
        {
            D4 d4 = list[i];
            // A record is kept only if it matches the chosen triple and q4.mxg().mxf accepts its
            // d4.t() value; Dictionary.Add throws ArgumentException if two kept records map to the
            // same key.
            if (d4.d() == platform && d4.v() == encoding && d4.c() == language
                && q4.mxg().mxf(d4.t()))
            {
                // Strings of the (1, 0, 0) choice are decoded as UTF-8 and those of (3, 1, 1033)
                // as UTF-16, chosen by whether language is 0.
                dictionary.Add(q4.mxg()[d4.t()],
                               language == 0 ? BinaryEncoding.ToUtf8String(d4.ifv()) : BinaryEncoding.ToUtf16String(d4.ifv()));
            }
        }

        return dictionary;
    }

    /// <summary>
    /// Saves the data.
    /// </summary>
    public override void b4iFd(BinaryPatchWriter baseStream, BuildContext context)
    {
        // Must run after the length method, which stores this D4 array in the build context under
        // the same two keys.
        D4[] array = (D4[])context.idb()[ResourceCache.Lookup(596696669)][ResourceCache.Lookup(596697459)];
        baseStream.d((ushort)0, null);
        baseStream.d((ushort)array.Length, null);
        // The header is format 0, the record count, and the string-storage offset: 6 header bytes
        // plus 12 per record, e.g. 4 records give 54.
        baseStream.d((ushort)(6 + array.Length * 12), null);

        int num = 0;
        foreach (D4 d in array)
        {
            baseStream.d(d.d(), null);
            baseStream.d(d.v(), null);
            baseStream.d(d.c(), null);
            baseStream.d(d.t(), null);
            baseStream.d((ushort)(d.ifv()).Length, null);
            // Offsets are running sums of the earlier string lengths, e.g. strings of 5 and 10
            // bytes get offsets 0 and 5; both casts keep only the low 16 bits.
            baseStream.d((ushort)num, null);
            num += (d.ifv()).Length;
        }

        // Strings follow all the records, in the same order, which matches the offsets written
        // above.
        foreach (D4 d2 in array)
        {
            baseStream.d(d2.ifv(), null, 0u);
        }
    }

    /// <summary>
    /// Calculates length of the 'name' table data.
    /// </summary>
    public override uint b4iFd(BuildContext context)
    {
        System.Collections.Generic.Dictionary<string, object> dictionary = context[ResourceCache.Lookup(596696669)];
        System.Collections.Generic.List<D4> list = new System.Collections.Generic.List<D4>();
        // 6 is the header size; each property adds two 12-byte records plus the byte counts of
        // both encodings.
        int num = 6;
        foreach (System.Collections.Generic.KeyValuePair<string, object> keyValuePair in dictionary)
        {
            ushort num2;
            if (!q4.mxg().d().TryGetValue(keyValuePair.Key, out num2)) num2 = 65535;
            // The (string) casts throw InvalidCastException if a property value is not a string.
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes((string)keyValuePair.Value);
            byte[] bytes2 = BinaryEncoding.ToUtf16Bytes((string)keyValuePair.Value);
            if (num2 != 65535)
            {
                // Each property yields a (1, 0, 0) record with UTF-8 bytes and a (3, 1, 1033)
                // record with UTF-16 bytes, the two triples the reader looks for; e.g. 5 UTF-8 and
                // 10 UTF-16 bytes add 24 + 5 + 10 = 39.
                D4 d = new D4(1, 0, 0, num2, 0, 0);
                d.d(bytes);
                D4 d2 = new D4(3, 1, 1033, num2, 0, 0);
                d2.d(bytes2);
                list.Add(d);
                list.Add(d2);
                num += 24 + bytes.Length + bytes2.Length;
            }
        }

        // Records are sorted by D4's own comparison before storing, so the save method writes them
        // in that order. The total returned equals 6 + 12 per record + all string bytes, which is
        // exactly what the save method writes.
        list.Sort();
        context.idb()[ResourceCache.Lookup(596696669)][ResourceCache.Lookup(596697459)] = list.ToArray();
        return (uint)num;
    }
}
