/*
 * Serializes a style collection into a binary stylesheet. WriteStshi first writes a
 * length-prefixed header block holding the slot count, default font indices, latent-style flags
 * and the default run and paragraph property bytes, then one record or empty slot per style
 * position. Each length field is first written as zero and patched later by seeking back and
 * returning to the end, so the stream must support seeking. Padding inside a style record is
 * placed by Align relative to the record start. Property bytes come from ParagraphPropertiesWriter
 * and pup, which share the mChangeFlags and mShapeRecord scratch objects.
 */
using System;
using System.IO;
using ZenbeMex;
using ZenbeMex.Fonts;
using ZenbeMex.Themes;

/// <summary>
/// Responsible for writing the STSH - the stylesheet table.
/// </summary>
internal sealed partial class StyleSheetWriter2
{
    private readonly Theme mTheme;
    private readonly woz mNameTable;
    private readonly FontInfoCollection mFontInfos;
    private readonly StyleCollection mStyles;
    private readonly axm mAuxWriter;
    private readonly ParagraphPropertiesWriter mParaWriter;
    private readonly pup mRunWriter;
    private readonly IWarningCallback mWarningCallback;
    /// <summary>
    /// Assigned by WriteStshi and used by every private write method, so none of them may run
    /// before WriteStshi.
    /// </summary>
    private BinaryWriter mWriter;
    private bool mIsLatentStyleListAdded;
    private readonly RunFormat mRunFormat;
    private readonly ChangeFlags mChangeFlags = new ChangeFlags();
    private readonly ShapeRecord mShapeRecord = new ShapeRecord();

    internal StyleSheetWriter2(DocumentContext context, StyleCollection styles)
    {
        mFontInfos = context.acke;
        mTheme = context.ackd;
        mNameTable = context.ackc;
        mStyles = styles;
        mParaWriter = new ParagraphPropertiesWriter(context);
        mRunWriter = new pup(context);
        mAuxWriter = new axm(context);
        mRunFormat = new RunFormat();
        mWarningCallback = context.ackf;
    }

    /// <summary>
    /// Returns the total bytes written from the start of the header length field, counting that
    /// field, the header block and all style slots.
    /// </summary>
    internal int WriteStshi(BinaryWriter writer)
    {
        mWriter = writer;

        // Slot count, at least 15 and at most 0xFFD. For example, fiwu() = 10 gives max(10, 14) +
        // 1 = 15, and fiwu() = 5000 gives 5001, which is clipped to 4093.
        int totalStyleCount = Math.Min(Math.Max(mStyles.fiwu(), 14) + 1, 0xFFD);
        int startPos = (int)mWriter.BaseStream.Position;
        // Placeholder for cbStshi, it is written after the content.
        mWriter.Write((ushort)0);

        int data = (int)mWriter.BaseStream.Position;
        WriteStshiCore(totalStyleCount, 0x10B);
        WriteLsdList(0x10B);
        WriteDefaultPapAndChp();

        int dataEnd = (int)mWriter.BaseStream.Position;
        // The stored length excludes the two placeholder bytes: a 1100-byte block after the
        // placeholder is stored as 1100.
        int length = dataEnd - data;

        mWriter.BaseStream.Position = startPos;
        mWriter.Write((ushort)length);
        // Returning to dataEnd puts the style slots after the block instead of over it, and it
        // keeps them out of the patched length.
        mWriter.BaseStream.Position = dataEnd;

        // Runs only after WriteDefaultPapAndChp, so anything these eekw calls change cannot reach
        // the default property bytes already written, only the styles that follow.
        if (mStyles.fiwx())
        {
            mStyles.fiwv().eekw((AttributeContainer)mRunFormat, RunFormat.dhbk);
            mStyles.fiwv().eekw((AttributeContainer)mRunFormat, RunFormat.dhbl);
            mIsLatentStyleListAdded = true;
        }

        WriteStyles(totalStyleCount);

        return (int)mWriter.BaseStream.Position - startPos;
    }

    private void WriteStshiCore(int count, int version)
    {
        // Six fixed 16-bit fields come first: the slot count, two constants, the version passed
        // in, and two more constants.
        mWriter.Write((ushort)count);
        mWriter.Write((ushort)18);
        mWriter.Write((ushort)1);
        mWriter.Write((ushort)version);

        mWriter.Write((ushort)15);
        mWriter.Write((ushort)0);

        RunFormat defaultRunFormat = mStyles.fiwv();
        // Each of the four font slots of the default run format is resolved against the theme,
        // mapped to a font table index, and truncated to 16 bits.
        mWriter.Write((ushort)mFontInfos.fgas(defaultRunFormat.dhdl().dfbo(mTheme)));
        mWriter.Write((ushort)mFontInfos.fgas(defaultRunFormat.dhdm().dfbo(mTheme)));
        mWriter.Write((ushort)mFontInfos.fgas(defaultRunFormat.dhdn().dfbo(mTheme)));
        mWriter.Write((ushort)mFontInfos.fgas(defaultRunFormat.dhdo().dfbo(mTheme)));
    }

    /// <summary>
    /// Writes the latent style data - 4 bytes for every built in style.
    /// </summary>
    private void WriteLsdList(int styleCount)
    {
        mWriter.Write((ushort)4);
        int result, value;
        edj latentStyles = mStyles.fixf();
        // The document-wide latent defaults are packed into one int, with four flags in bits 0-3
        // and axgl() shifted into bit 4 and up. This value replaces any identifier that has no
        // entry of its own.
        result = 0;
        result |= latentStyles.axgg() ? 0x01 : 0x00;
        result |= latentStyles.axgj() ? 0x02 : 0x00;
        result |= latentStyles.axgm() ? 0x04 : 0x00;
        result |= latentStyles.axgh() ? 0x08 : 0x00;
        result |= latentStyles.axgl() << 4;

        int i = 0;
        laz element;
        // Writes exactly styleCount 32-bit entries, one per identifier value from 0. When called
        // from WriteStshi that is 0x10B (267) entries, or 1068 bytes.
        for (; i < styleCount; ++i)
        {
            value = 0;
            element = latentStyles[(StyleIdentifier)i];
            if (element != null)
            {
                value |= element.cmtj() ? 0x01 : 0x00;
                value |= element.cmtl() ? 0x02 : 0x00;
                value |= element.cmtn() ? 0x04 : 0x00;
                value |= element.cmtk() ? 0x08 : 0x00;
                value |= element.cmtm() << 4;
            }
            else
                value = result;

            mWriter.Write(value);
        }
    }

    /// <summary>
    /// Writes the default CHPX and PAPX values
    /// </summary>
    private void WriteDefaultPapAndChp()
    {
        bgm chp = mRunWriter.dmhg(mStyles.fiwv(), mShapeRecord, false);
        mWriter.Write(chp.ebuz().Length);
        mWriter.Write(chp.ebuz());

        ipy pap = mParaWriter.WriteParagraph(mStyles.fiww(), mChangeFlags, mStyles.fiww().cgjv());
        mWriter.Write(pap.ebuz().Length);
        mWriter.Write(pap.ebuz());
    }

    /// <summary>
    /// Write each style in the StyleCollection.
    /// If the style is not supported WriteStyle will NOT be called for it.
    /// An empty style is written out for every unused position before a style and at the end of the table.
    /// </summary>
    private void WriteStyles(int totalStyleCount)
    {
        // Counts slots already written, real or empty. For example, supported styles with fiuj()
        // 0, 1 and 5 produce style 0, style 1, three empty ushorts for slots 2-4, style 5, and
        // then empty slots up to totalStyleCount.
        int emptyCount = 0;
        for (int i = 0; i < mStyles.Count; i++)
        {
            Style s = mStyles[i];
            if (!DocumentHelpers.CheckStyleSupported(s, mWarningCallback, WarningSource.Doc))
                continue;

            // Slots are matched by position only. A style whose fiuj() is below the current count
            // gets no padding and lands in the next slot, so collection order decides placement.
            while (emptyCount < s.fiuj())
            {
                mWriter.Write((ushort)0);
                emptyCount++;
            }

            WriteStyle(s);
            emptyCount++;
        }

        // Write empty styles for any styles at the end of the table
        while (emptyCount < totalStyleCount)
        {
            // If more styles were written than totalStyleCount, this loop writes nothing.
            mWriter.Write((ushort)0);
            emptyCount++;
        }
    }

    /// <summary>
    /// Writes a STD which represents a style.
    /// </summary>
    private void WriteStyle(ZenbeMex.Style style)
    {
        // Outer length placeholder. The value written back is measured from cbStd, so it excludes
        // these two bytes.
        int cbStds = (int)mWriter.BaseStream.Position;
        mWriter.Write((ushort)0);

        int cbStd = (int)mWriter.BaseStream.Position;

        // The returned position is a second length placeholder inside the base part, and both
        // placeholders receive the same cbStdLen.
        int curPosition = WriteBaseStyle(style);
        Align(mWriter.BaseStream, cbStd);

        ImageFileWriter.bamx(mStyles.fixe(style, true), int.MaxValue, mWriter, true, true);
        bjbu(style, cbStd);
        Align(mWriter.BaseStream, cbStd);

        // fiuw() also adds one to GetUpxCount and sets bit 0x1000 in the base part, so these three
        // must stay in agreement.
        if (style.fiuw())
            WriteGrpchp(style, cbStd);

        // Get the length of the whole STD and seek back to write the length data.
        int endPosition = (int)mWriter.BaseStream.Position;
        int cbStdLen = endPosition - cbStd;

        // Uses the same MathUtil.adye test that makes Align skip a byte. A total record length for
        // which it holds is rejected instead of written.
        if (MathUtil.adye((long)cbStdLen))
            throw new InvalidOperationException(StringTable.cgza(1247570727));

        mWriter.BaseStream.Seek(cbStds, SeekOrigin.Begin);
        mWriter.Write((ushort)cbStdLen);

        mWriter.BaseStream.Seek(curPosition, SeekOrigin.Begin);
        mWriter.Write((ushort)cbStdLen);
        mWriter.BaseStream.Seek(endPosition, SeekOrigin.Begin);
    }

    /// <summary>
    /// Writes the additional property group of the style, preceded by its header.
    /// </summary>
    private void WriteGrpchp(ZenbeMex.Style style, int basePosition)
    {
        // The paragraph format's aqxv() takes precedence, and the run format's value is used only
        // when the paragraph one is null.
        kxf revision = style.fiuu().aqxv() != null ? style.fiuu().aqxv() : style.fiuv().aqxv();
        long count = mWriter.BaseStream.Position;
        mWriter.Write((ushort)0);
        mWriter.Write((ushort)6);

        mvn.cxll(revision.erfc(), mWriter);
        mWriter.Write((ushort)mNameTable.euzu(revision.erfb()));

        // These values are saved here and passed back under key 10010 with eeky once both formats
        // are written, after bedi(10010) was applied for the writes.
        kxf paraRevision = style.fiuu().aqxv();
        kxf runRevision = style.fiuv().aqxv();
        style.fiuu().bedi(10010);
        style.fiuv().bedi(10010);
        if (style.Type == StyleType.Paragraph)
        {
            WriteParagraphFormat(style.fiuu(), style.fiuu().cgjv());
            Align(mWriter.BaseStream, basePosition);
        }

        WriteRunFormat(style.fiuv());
        Align(mWriter.BaseStream, basePosition);

        style.fiuu().eeky(10010, paraRevision);
        style.fiuv().eeky(10010, runRevision);

        // Group size without its own length field: with 40 bytes written since count, cb is 38.
        // Seeking to count, writing two bytes and adding cb lands at the group's end.
        int cb = (int)(mWriter.BaseStream.Position - count) - 2;
        mWriter.BaseStream.Position = count;
        mWriter.Write((ushort)cb);
        mWriter.BaseStream.Position += cb;
    }

    /// <summary>
    /// Writes out the base part of the STD for this style and returns the position of its length field.
    /// </summary>
    private int WriteBaseStyle(Style style)
    {
        // The identifier shares its word with the 0x2000 and 0x4000 flags, so an identifier of
        // 0x2000 or more would overlap them.
        int tmp = (int)style.StyleIdentifier;
        tmp |= style.fisx ? 0x2000 : 0;
        tmp |= style.fisy ? 0x4000 : 0;
        mWriter.Write((ushort)tmp);

        tmp = (int)style.Type;
        // Type stays in the low four bits and fiuk() goes in bits 4 and up; fiuk() 3 gives 0x30.
        // An out-of-limit fiuk() sets all twelve upper bits, 0xFFF0.
        tmp |= DocumentHelpers.IsWithinLimit(style.fiuk()) ? style.fiuk() << 4 : 0xFFF0;
        mWriter.Write((ushort)tmp);

        tmp = GetUpxCount(style);
        // The group count from GetUpxCount takes the low bits. When fiul() is out of limit, fiuj()
        // is shifted in its place.
        tmp |= DocumentHelpers.IsWithinLimit(style.fiul()) ? style.fiul() << 4 : style.fiuj() << 4;
        mWriter.Write((ushort)tmp);

        // WriteStyle later overwrites the zero written next with the full record length.
        int pos = (int)mWriter.BaseStream.Position;

        mWriter.Write((ushort)0);
        tmp = 0;
        tmp |= style.AutomaticallyUpdate ? 0x0001 : 0x0000;
        tmp |= style.fiuo() ? 0x0002 : 0x0000;
        tmp |= style.fius() ? 0x000C : 0x0000;
        tmp |= style.fiup() ? 0x0010 : 0x0000;
        tmp |= style.fiuq() ? 0x0020 : 0x0000;
        tmp |= style.fiur() ? 0x0040 : 0x0000;
        tmp |= style.SemiHidden ? 0x0100 : 0x0000;
        tmp |= style.Locked ? 0x0200 : 0x0000;
        tmp |= style.fisz ? 0x0400 : 0x0000;
        tmp |= style.UnhideWhenUsed ? 0x0800 : 0x0000;
        tmp |= style.IsQuickStyle ? 0x1000 : 0x0000;
        mWriter.Write((ushort)tmp);

        // Zero when fium() is 12287 or out of limit, otherwise its FromSentinel value; bit 0x1000
        // is then added when fiuw() holds.
        tmp = style.fium() == 12287 || !DocumentHelpers.IsWithinLimit(style.fium()) ? 0 : DocumentHelpers.FromSentinel(style.fium());
        if (style.fiuw())
            tmp |= 0x1000;

        mWriter.Write((ushort)tmp);
        mWriter.Write(style.fiun());

        tmp = 0;
        tmp |= style.Priority << 4;
        mWriter.Write((ushort)tmp);

        return pos;
    }

    private void WriteParagraphFormat(ParagraphFormat2 paragraphFmt, bool flag)
    {
        mParaWriter.WriteParagraph(paragraphFmt, mChangeFlags, flag).aiob(mWriter, false);
    }

    private void WriteRunFormat(RunFormat runFmt)
    {
        mRunWriter.dmhg(bjbu(runFmt), mShapeRecord, false).aiob(mWriter, false);
    }

    /// <summary>
    /// Moves the stream one byte forward when the offset from the base position requires it.
    /// </summary>
    internal static void Align(Stream s, int basePosition)
    {
        if (MathUtil.adye((long)((int)s.Position - basePosition)))
        {
            int pos = (int)s.Position + 1;
            // Extends the stream when the skipped byte lies past its end, so the padding exists
            // even if nothing is written after it.
            if (s.Length < pos)
                s.SetLength(pos);

            s.Position = pos;
        }
    }

    /// <summary>
    /// Returns the number of property groups written for this style.
    /// </summary>
    private static int GetUpxCount(ZenbeMex.Style style)
    {
        // fiuw() adds one group for character and paragraph styles, matching the group WriteGrpchp
        // writes. List and table counts are fixed, and any other type throws.
        switch (style.Type)
        {
            case StyleType.Character:
                return style.fiuw() ? 2 : 1;

            case StyleType.Paragraph:
                return style.fiuw() ? 3 : 2;

            case StyleType.List:
                return 1;

            case StyleType.Table:
                return 3;

            default:
                throw new InvalidOperationException(StringTable.cgza(1247575854));
        }
    }
}
