/*
 * Turns a FileModel into a byte array made of a 12-byte header, one 16-byte directory record for
 * each of the ten tags, and the table bodies, each padded to a multiple of four bytes. Serialize
 * runs the steps in a fixed order. Validate checks for fonts and three required entries.
 * PrepareHeader fills the header search fields, fixed entry values and timestamps, and rejects
 * repeated characters. Build places the tables, writes them, patches each table's checksum into
 * its directory record, and finally writes a whole-file adjustment into one entry.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

sealed class SectionFileWriter
{
    private static string[] tableTags = new string[]
    {
        ResourceStrings.GetString(-1405739945),
        ResourceStrings.GetString(-1405738216),
        ResourceStrings.GetString(-1405731807),
        ResourceStrings.GetString(-1405738164),
        ResourceStrings.GetString(-1405738157),
        ResourceStrings.GetString(-1405738138),
        ResourceStrings.GetString(-1405731788),
        ResourceStrings.GetString(-1405738193),
        ResourceStrings.GetString(-1405738131),
        ResourceStrings.GetString(-1405738128)
    };

    public byte[] Serialize(FileModel model)
    {
        this.Validate(model);
        this.PrepareHeader(model);
        return this.Build(model);
    }

    private void Validate(FileModel model)
    {
        // A model without fonts is rejected before anything is changed.
        if (model.GetFonts().Length == 0)
        {
            throw new System.Exception(ResourceStrings.GetString(-1405740154));
        }

        if (model[ResourceStrings.GetString(-1405739945)] == null || model[ResourceStrings.GetString(-1405738164)] == null || model[ResourceStrings.GetString(-1405738131)] == null)
        {
            throw new System.Exception(ResourceStrings.GetString(-1405740123));
        }
    }

    private void PrepareHeader(FileModel model)
    {
        if (double.IsNaN(model.GetVersion()))
        {
            model.SetVersion(1d);
        }

        model.SetTableCount((ushort)tableTags.Length);
        // With ten tags, log2(10) is about 3.32, so entrySelector is 3, searchRange is 2^3 * 16 =
        // 128 and rangeShift is 160 - 128 = 32.
        model.SetEntrySelector((ushort)System.Math.Floor(System.Math.Log(model.GetTableCount()) / System.Math.Log(2)));
        model.SetSearchRange((ushort)(System.Math.Pow(2, model.GetEntrySelector()) * 16));
        model.SetRangeShift((ushort)(model.GetTableCount() * 16 - model.GetSearchRange()));

        model[ResourceStrings.GetString(-1405738164)][ResourceStrings.GetString(-1405746978)] = 0U;
        model[ResourceStrings.GetString(-1405738164)][ResourceStrings.GetString(-1405746953)] = 0x5F0F3CF5U;

        var _ = model[ResourceStrings.GetString(-1405738164)][ResourceStrings.GetString(-1405747161)];

        // A single timestamp is taken, so both fields get the same value when both are missing.
        System.DateTime now = System.DateTime.Now;

        if (model[ResourceStrings.GetString(-1405738164)][ResourceStrings.GetString(-1405747161)] == null)
        {
            model[ResourceStrings.GetString(-1405738164)][ResourceStrings.GetString(-1405747161)] = now;
        }

        if (model[ResourceStrings.GetString(-1405738164)][ResourceStrings.GetString(-1405747159)] == null)
        {
            model[ResourceStrings.GetString(-1405738164)][ResourceStrings.GetString(-1405747159)] = now;
        }

        var usedCharacters = new System.Collections.Generic.List<int>();

        foreach (var font in model.GetFonts())
        {
            // Each font's character list is sorted in place, which changes the model itself.
            font.GetCharacters().Sort();

            foreach (var character in font.GetCharacters())
            {
                // A character that appears twice, whether in one font or in two, throws; the
                // linear IndexOf makes this check quadratic in the total number of characters.
                if (usedCharacters.IndexOf(character) >= 0)
                {
                    throw new System.Exception(ResourceStrings.GetString(-1405740074));
                }

                usedCharacters.Add(character);
            }
        }
    }

    private byte[] Build(FileModel model)
    {
        // Table bodies start right after the header and directory: 12 + 10 * 16 = 172.
        uint offset = 12 + (uint)model.GetTableCount() * 16;
        uint headOffset = 0;

        foreach (string tag in tableTags)
        {

            Field2 entry = Field2.CreateFromValues(tag, model[tag]);
            model.GetTables()[tag] = entry;
        }

        foreach (var tag in tableTags)
        {
            uint tableOffset;
            uint paddedLength;

            tableOffset = offset;

            var table = model.GetTables()[tag];
            table.SetSize(tableOffset);

            var length = table.GetByteCount(model);
            paddedLength = length;

            if (tag == ResourceStrings.GetString(-1405738164))
            {
                headOffset = tableOffset;
            }
            
            // Lengths are rounded up to four bytes, so a 54-byte table takes 56 bytes and the next
            // table stays aligned.
            if (paddedLength % 4 != 0)
            {
                paddedLength += 4 - paddedLength % 4;
            }

            // SetCount stores the unpadded length and SetOffset the padded one; the write loop
            // later uses these for its padding and checksum range.
            table.SetCount(length);
            table.SetOffset(paddedLength);

            offset += paddedLength;
        }

        {
            byte[] buffer = new byte[(int)offset];

            var writer = new ByteBufferWriter(buffer, 0u);

            writer.Write(model.GetVersion(), null);
            writer.Write(model.GetTableCount(), null);
            writer.Write(model.GetSearchRange(), null);
            writer.Write(model.GetEntrySelector(), null);
            writer.Write(model.GetRangeShift(), null);

            Field2.CreateFromValues(ResourceStrings.GetString(-1405731628), null).Write(writer, model);

            foreach (var table in model.GetTables().Values)
            {
                var start = writer.Position();
                table.Write(writer, model);

                if (table.GetCount() % 4 != 0)
                {
                    writer.WritePadding(4 - table.GetCount() % 4, null);
                }

                // The checksum covers the table's padded span from where its write began and is
                // kept with SetLevel until the directory is patched.
                table.SetLevel(BinaryHelpers.ComputeChecksum(buffer, start, table.GetOffset()));
            }

            {
                int index = 0;

                foreach (Field2 table in model.GetTables().Values)
                {
                    // Directory records start after the 12-byte header, and each record's checksum
                    // sits 4 bytes in, so index 2 is written at 12 + 36 = 48.
                    int checksumPosition = 12 + (index * 16 + 4);
                    writer.WriteUInt32(table.GetLevel(), (uint)checksumPosition);

                    index++;
                }

                {
                    // Adding 2^32 before the modulo keeps the difference non-negative when the
                    // file checksum is larger than the constant, so the result fits a uint.
                    uint adjustment = (uint)((long)(0xB1B0AFBAu - BinaryHelpers.ComputeChecksum(buffer, 0u, 0u) + 0x100000000UL) % 0x100000000L);
                    writer.WriteUInt32(adjustment, (uint)(headOffset + 8));

                    return buffer;
                }
            }
        }
    }
}
