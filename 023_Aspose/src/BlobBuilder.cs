using System;
using System.Collections.Generic;

internal sealed class BlobBuilder
{
    public BlobBuilder()
    {
    }

    // Tags of the tables written to the SFNT container
    private static string[] tableTags = { "cmap", "fpgm", "glyf", "head", "hhea", "hmtx", "loca", "maxp", "post", "prep" };

    // Entry point: calculate and write the data for the SFNT container by provided font data and font table data
    public byte[] Build(BuildContext context)
    {
       Validate(context);
        this.FixHeader(context);
        return Assemble(context);
    }

    private void Validate(BuildContext context)
    {
        if (context.idc().Length == 0)
        {
            throw new Exception("Error (SfntFontHeaderBuilder): no font data to be included into the sfnt.");
        }

        if (context["cmap"] == null || context["head"] == null || context["post"] == null)
        {
            throw new Exception("Error (SfntFontHeaderBuilder): font file doesn't contain essential tables (glyf, loca or hmtx).");
        }
       
    }

    // Fixes fields in the container with information actual for the SFNT container
    private void FixHeader(BuildContext context)
    {
        if (double.IsNaN(context.d()))
        {
            context.d(1.0);
        }

        // Search info
        context.ida((ushort)tableTags.Length); 
        // With ida() = 10: entry selector = floor(log2 10) = 3, search range = 2^3 * 16 = 128,
        // range shift = 10 * 16 - 128 = 32.
        context.c((ushort)System.Math.Floor(System.Math.Log(context.ida()) / System.Math.Log(2))); 
        context.v((ushort)((System.Math.Pow(2, context.c())) * 16)); 
        context.t((ushort)(context.ida() * 16 - context.v())); 

        context["head"][ResourceCache.Lookup(596704750)] = 0U;
        // 0x5F0F3CF5 is the fixed magic number the TrueType head table requires.
        context["head"][ResourceCache.Lookup(596704711)] = 0x5F0F3CF5U; // 1594834165U
        _ = context["head"][ResourceCache.Lookup(596704535)];
        _ = context["head"][ResourceCache.Lookup(596704535)];

        DateTime now = DateTime.Now;

        // The current local time is used only when the field is absent, so supplied dates are
        // kept.
        if (context["head"][ResourceCache.Lookup(596704535)] == null)
            context["head"][ResourceCache.Lookup(596704535)] = now;

        if (context["head"][ResourceCache.Lookup(596704537)] == null)
            context["head"][ResourceCache.Lookup(596704537)] = now;

        List<int> tableIDs = new List<int>();
        foreach (KeyedSet tablebld in context.idc())
        {
            // This sorts each table's ID list in place. Duplicates across all tables throw, and
            // the linear IndexOf makes this check quadratic in the number of IDs.
            tablebld.knq().Sort();
            foreach (int id in tablebld.knq())
            {
                if (tableIDs.IndexOf(id) >= 0)
                {
                    throw new Exception("Error (SfntFontHeaderBuilder): Dublicated tags among the tables included into the datafork-sfnt.");
                }
                tableIDs.Add(id);
            }
        }
    }

    // Calcultates data for the SFNT container by the font and included tables data
    private byte[] Assemble(BuildContext context)
    {
        // Creation of entries for each table - writing "dummy" offset and length
        uint i = (12U + context.ida() * 16U); // ! 12 = 4 * 3, 16 = 4 * 4
        // The directory starts after a 12-byte header plus one 16-byte entry per table. For
        // example, 10 tables put the first table at offset 172.
        byte[] dst;
        BinaryPatchWriter writer;
        uint f = 0;

        foreach (string key in tableTags)
        {
            Section tableEntryBuilder = Section.d(key, context[key]);
            context.idb()[key] = tableEntryBuilder;
        }

        foreach (string tag in tableTags)
        {
            uint offset = i; // i is the global offset for current table
            Section entry = context.idb()[tag];
            entry.d(offset);
            uint length = entry.b4iFd(context);
            uint num = length;

            // The head offset is kept because its checksum adjustment field, at offset 8, is
            // patched last.
            if (tag == "head") 
                f = offset;

            // Pad the calculated length to the next DWord (4-byte) boundary if necessary.
            if ((num & 3U) != 0)
                num += 4U - (num & 3U);

            // The unpadded length goes into the directory. The padded length advances the layout,
            // so for example 54 becomes 56.
            entry.c(length);
            entry.t(num);
            i += num;
        }

        {
            {
                // Writing the real values into the target buffer
                dst = new byte[(int)i]; 
                writer = new BinaryPatchWriter(dst, 0U);
                writer.d(context.d(), null);
                writer.d(context.ida(), null);
                writer.d(context.v(), null);
                writer.d(context.c(), null);
                writer.d(context.t(), null);

                Section.d("FONTLABSFNTFIX", (Dictionary<string, object>)null).b4iFd(writer, context);


                // Writing tables: the "offset" and "length" entries would be saved separately starting 12nd byte
                foreach (Section entryBuilder in context.idb().Values)
                {
                    uint memberPosition = writer.d();
                    entryBuilder.b4iFd(writer, context);
                    if ((entryBuilder.c() & 3U) != 0)
                    {
                        writer.c(4U - (entryBuilder.c() & 3U), null);
                    }
                    // The checksum spans the padded length, so it includes the padding.
                    entryBuilder.v(BinaryEncoding.ComputeChecksum(dst, memberPosition, entryBuilder.t()));
                }

                {
                    int num = 0;
                    foreach (Section value3 in context.idb().Values)
                    {
                        // Each directory entry is tag, checksum, offset, length. The +4 targets
                        // the checksum, and it assumes idb() enumerates entries in the order they
                        // were added.
                        int num3 = 12 + num * 16 + 4;
                        writer.v(value3.v(), (uint)num3);
                        num++;
                    }
                    {
                        // This must run after every table checksum is patched. 0xB1B0AFBA minus
                        // the whole-file checksum is the SFNT checksum adjustment.
                        uint num4 = (2981146554U - BinaryEncoding.ComputeChecksum(dst, 0U, 0U));
                        writer.v(num4, f + 8U);
                        return dst;
                    }
                }
            }
        }
    }
}
