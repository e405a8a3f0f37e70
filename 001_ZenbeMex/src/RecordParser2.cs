/*
 * Turns a list of typed stream chunks into an ElementLists, dispatching each chunk by its numeric
 * id to a reader for that record layout. Each reader opens the chunk's stream and reads fields in
 * a fixed order, using HasBytes before optional trailing parts so shorter records still parse.
 * When parsing a chunk raises FileCorruptedException, the chunk's id is logged and a default entry
 * of the same kind is added instead, keeping one entry per recognized chunk in each list.
 * Unrecognized ids are skipped in both paths.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;

internal static class RecordParser2 {
    internal static ElementLists ParseRecords(List<StreamChunk> blocks, UniqueStringList loggingCtx) {
        var lists = new ElementLists();

        foreach (var block in blocks) {
            try {
                ParseBlock(lists, block);
            } catch (FileCorruptedException) {
                // The message goes in through AddUnique with the chunk id formatted in; other
                // exception types are not caught and reach the caller.
                loggingCtx.AddUnique(string.Format(StringTable2.Lookup(-2076262295), block.GetId()));
                AddDefaultEntry(lists, block.GetId());
            }
        }

        return lists;
    }

    private static void ParseBlock(ElementLists list, StreamChunk block) {
        switch (block.GetId()) {
            case 17:
                // Id 17 replaces the grid columns rather than appending, so a later chunk with
                // this id overrides an earlier one.
                list.SetGridColumns(ReadIntArray(block));
                break;
            case 19:
                list.GetBpfEntries().Add(ReadFlaggedRecord(block));
                break;
            case 21:
                list.GetXrqEntries().Add(ReadFontDescriptor(block));
                break;
            case 25:
                list.GetPzmEntries().Add(ReadFrameRecord(block));
                break;
            case 20:
                list.GetQqoEntries().Add(ReadListFormatState(block));
                break;
            case 18:
                list.GetXmdEntries().Add(ReadFontRecord(block));
                break;
            case 26:
                list.GetHndEntries().Add(ReadTextRecord(block));
                break;
            case 23:
                list.GetKwhEntries().Add(ReadItemList(block));
                break;
            case 24:
                list.GetNbvEntries().Add(ReadDelimiter(block));
                break;
        }
    }

    private static void AddDefaultEntry(ElementLists list, int blockType) {
        // Id 17 has no default, so a corrupt grid-column chunk leaves any earlier value in place.
        switch (blockType) {
            case 19:
                list.GetBpfEntries().Add(new FlaggedRecord());
                break;
            case 21: {
                    var pLvlf = new FontDescriptor3 { Scale = 1000 };

                    list.GetXrqEntries().Add(pLvlf);
                    break;
                }

            case 25: {
                    var pLvlt = new FrameRecord2 { Distance = 160 };

                    list.GetPzmEntries().Add(pLvlt);
                    break;
                }

            case 20:
                list.GetQqoEntries().Add(new ListFormatState2());
                break;
            case 18:
                list.GetXmdEntries().Add(new FontRecord3());
                break;
            case 26:
                list.GetHndEntries().Add(new TextRecord());
                break;
            case 23:
                list.GetKwhEntries().Add(new ItemList3());
                break;
            case 24:
                list.GetNbvEntries().Add(new DelimiterHolder());
                break;
        }
    }

    private static int[] ReadIntArray(StreamChunk block) {
        // Bytes past the last whole group of four are ignored; BitConverter reads in the machine's
        // byte order.
        var ids = new int[block.GetData().Length / 4];

        for (var i = 0; i < ids.Length; i++) {
            ids[i] = BitConverter.ToInt32(block.GetData(), i * 4);
        }

        return ids;
    }

    private static FlaggedRecord ReadFlaggedRecord(StreamChunk block) {
        var sr = block.OpenStream();
        var pLVL = new FlaggedRecord();
        pLVL.Flags = sr.ReadByte();
        pLVL.Name = sr.ReadString();

        // Bit 0x80 means one byte to skip followed by an alternate name; at least 3 bytes must
        // remain.
        if ((pLVL.Flags & 128) != 0 && sr.HasBytes(3)) {
            sr.ReadByte();
            pLVL.AlternateName = sr.ReadString();
        }

        // Bit 0x40 marks a 10-byte block that is skipped.
        if ((pLVL.Flags & 64) != 0 && sr.HasBytes(10)) {
            sr.Skip(10);
        }

        if ((pLVL.Flags & 32) != 0 && sr.HasBytes(2)) {
            pLVL.Suffix = sr.ReadString();
        }

        return pLVL;
    }

    private static FontDescriptor3 ReadFontDescriptor(StreamChunk block)
    {
        var sr = block.OpenStream();
        var lstf = new FontDescriptor3();
        // Each seven-element array is read in full before the next, so the layout is grouped by
        // field, not by entry; the arrays must hold at least seven items.
        for (var j = 0; j < 7; j++) {
            lstf.Codes[j] = sr.ReadUInt16();
        }

        for (var j = 0; j < 7; j++) {
            lstf.Types[j] = sr.ReadByte();
        }

        for (var j = 0; j < 7; j++) {
            lstf.Offsets[j] = (sbyte)sr.ReadByte();
        }

        for (var j = 0; j < 7; j++) {
            lstf.Styles[j] = sr.ReadByte();
        }

        for (var j = 0; j < 7; j++) {
            lstf.Shifts[j] = (sbyte)sr.ReadByte();
        }

        // The record is 66 bytes: 14 for the codes, 28 for the four byte arrays, then scale,
        // options, 2 skipped bytes and four 32-bit colors.
        lstf.Scale = sr.ReadInt16();
        lstf.Options = sr.ReadUInt32();
        sr.Skip(2);
        lstf.Color = sr.ReadUInt32();
        lstf.FillColor = sr.ReadUInt32();
        lstf.LineColor = sr.ReadUInt32();
        lstf.ShadowColor = sr.ReadUInt32();

        return lstf;
    }

    private static FrameRecord2 ReadFrameRecord(StreamChunk block)
    {
        var sr = block.OpenStream();
        var lstf = new FrameRecord2();
        lstf.Flags = sr.ReadUInt32();
        lstf.Left = sr.ReadInt16();
        lstf.Top = sr.ReadInt16();
        lstf.Right = sr.ReadInt16();
        lstf.Bottom = sr.ReadInt16();
        lstf.Padding = sr.ReadInt16();

        // This value becomes Distance only when the trailing options block is absent.
        var pos = sr.ReadInt16();

        lstf.HorizontalAnchor = sr.ReadUInt16();
        lstf.VerticalAnchor = sr.ReadUInt16();
        lstf.WrapMode = sr.ReadUInt16();
        sr.Skip(8);

        // Extended flags and the options block are checked separately: with exactly 4 trailing
        // bytes, ExtendedFlags is read and the fallback branch runs.
        if (sr.HasBytes(4)) {
            lstf.ExtendedFlags = sr.ReadUInt32();
        }

        if (sr.HasBytes(8)) {
            lstf.Options = sr.ReadUInt32();
            // Example: options 0x23 gives alignment 3 (low five bits); in the fallback, flags 0x06
            // gives alignment 2 (low two bits).
            lstf.Alignment = (int)lstf.Options & 0x1F;
            lstf.Distance = (int)sr.ReadUInt32();
        } else {
            lstf.Alignment = (int)lstf.Flags & 0x03;
            lstf.Distance = pos;
        }

        return lstf;
    }

    private static ListFormatState2 ReadListFormatState(StreamChunk block) {
        var reader = block.OpenStream();
        var lstf = new ListFormatState2();
        lstf.Kind = reader.ReadUInt16();
        lstf.FirstLevel = ReadLayoutState(reader);
        lstf.SecondLevel = ReadLayoutState(reader);
        lstf.ThirdLevel = ReadLayoutState(reader);
        lstf.FourthLevel = ReadLayoutState(reader);
        lstf.FifthLevel = ReadLayoutState(reader);

        // The five layout states (6 bytes each) are mandatory; everything after them is optional.
        if (!reader.HasBytes(4)) {
            return lstf;
        }

        var misc = (uint)reader.ReadUInt32();
        // Bit 0 of misc gates a 12-byte tail: a 4-byte value and then 8 skipped bytes.
        if ((misc & 1) == 0 || !reader.HasBytes(12)) {
            return lstf;
        }

        var refCount = reader.ReadUInt32();
        reader.Skip(8);

        // 0xFFFFFFFF means no extra flags, leaving HasExtraFlags false.
        if (refCount == 0xFFFFFFFF) {
            return lstf;
        }

        // Only the low 24 bits are kept: 0x12345678 becomes 0x345678.
        lstf.ExtraFlags = refCount & 0xFFFFFF;
        lstf.HasExtraFlags = true;

        return lstf;
    }

    /// <summary>
    /// Reads 6 bytes: two single bytes, then a 32-bit value with its top byte cleared.
    /// </summary>
    private static LayoutState4 ReadLayoutState(RecordReader4 sr) {
        return new LayoutState4 {
            StartIndex = sr.ReadByte(),
            Depth = sr.ReadByte(),
            Flags = sr.ReadUInt32() & 0xFFFFFF,
        };
    }

    private static FontRecord3 ReadFontRecord(StreamChunk block) {
        RecordReader4 sr = block.OpenStream();
        ushort grupld = sr.ReadUInt16();

        FontRecord3 UPX = new FontRecord3();
        // The low four bits give Kind and bits 4–5 give Variant: 0x23 yields kind 3, variant 2.
        UPX.Kind = grupld & 0x0F;
        UPX.Variant = grupld >> 4 & 0x03;

        if (UPX.Kind == 0) {
            var str0 = sr.ReadString();
            var str1 = sr.ReadString();
            // Both strings are read to keep the stream in step; the second is used when IsValid
            // rejects the first.
            UPX.Name = StringHelper.IsValid(str0) ? str0 : str1;
        } else {
            UPX.Code = sr.ReadUInt16();

            if (UPX.Kind == 1 && sr.HasBytes(2)) {
                UPX.AlternateName = sr.ReadString();
            }
        }

        return UPX;
    }

    private static TextRecord ReadTextRecord(StreamChunk block) {
        RecordReader4 rgchdatasr = block.OpenStream();
        // Initializer members are evaluated in the written order, which here is the stream order,
        // so reordering them changes what is read; Kind keeps only the low two bits.
        TextRecord xst = new TextRecord { Text = rgchdatasr.ReadString(), AlternateText = rgchdatasr.ReadString(), Kind = rgchdatasr.ReadByte() & 0x03, Options = rgchdatasr.ReadByte() };
        rgchdatasr.Skip(2);
        xst.Start = rgchdatasr.ReadUInt16();
        xst.End = rgchdatasr.ReadUInt16();

        return xst;
    }

    private static void ReadBorder(RecordReader4 sr, BorderInfo sp) {
        sp.Color = sr.ReadUInt32();
        sp.Width = sr.ReadInt32();
        sp.Style = sr.ReadInt32();

        var num2 = sr.ReadUInt32();
        // Converted to int in the default unchecked context, so 0xFFFFFFFF becomes -1 and other
        // values above int.MaxValue turn negative.
        sp.Spacing = (int)(num2 == uint.MaxValue ? uint.MaxValue : num2);
    }

    private static ItemList3 ReadItemList(StreamChunk block) {
        RecordReader4 sr = block.OpenStream();

        ItemList3 dptg = new ItemList3();

        for (var i = 0; i < 7; i++) {
            ContextInfo tba = new ContextInfo();
            ReadBorder(sr, tba.state);
            tba.name = sr.ReadString();

            dptg.Items.Add(tba);
        }

        // A missing level field defaults to 1, and Math.Max lifts 0 to 1.
        var ind = sr.HasBytes(2) ? sr.ReadUInt16() : 1;

        foreach (var tba in dptg.Items) {
            tba.level = Math.Max(1, ind);
        }

        // 28 bytes is one 32-bit level per item, overriding the shared one; values that turn
        // negative as int are lifted to 1.
        if (sr.HasBytes(28)) {
            foreach (var tba in dptg.Items) {
                tba.level = Math.Max(1, (int)sr.ReadUInt32());
            }
        }

        return dptg;
    }

    private static DelimiterHolder ReadDelimiter(StreamChunk block) {
        RecordReader4 sr = block.OpenStream();
        var rgch = new DelimiterHolder();

        ReadBorder(sr, rgch.Border);
        // The character is a 16-bit code unit read after the 16-byte border.
        rgch.Character = (char)sr.ReadUInt16();

        return rgch;
    }
}
