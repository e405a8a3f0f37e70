/*
 * Reads a binary style sheet from the document stream into a StyleCollection. ReadStyles seeks to
 * the sheet and reads a header. Its optional tail parts (a fourth default font, latent style
 * entries and an extended block of default properties) are read only while bytes remain before the
 * header's end. Then each style record is read in turn. A record holds a fixed base, a name string
 * and property blocks whose layout depends on the style type; those blocks go to the paragraph,
 * character and body helpers built in the constructor. A bad signature, an unknown style type or
 * an overlong name is reported through Warn and stops further reading.
 */
using System;

using ZenbeMex;

internal sealed partial class StyleSheetReader
{
    readonly ZenbeMex.StyleCollection styles;
    readonly BodyWriter bodyWriter;
    readonly ParagraphSprmApplier sprmApplier;
    readonly CharacterStyleReader characterReader;
    /// <summary>
    /// ReadStyles assigns this, so the private Read methods work only during a ReadStyles call.
    /// </summary>
    System.IO.BinaryReader binaryReader;
    /// <summary>
    /// listState and cacheState are shared by every property read of one sheet, including the
    /// extended header.
    /// </summary>
    readonly ListState listState = new ListState();
    readonly CacheState cacheState = new CacheState();
    readonly LoadContext loadContext;
    readonly DocumentHelper documentHelper;
    internal static bool loggingEnabled;

    internal StyleSheetReader(LoadContext context, ZenbeMex.StyleCollection styles)
    {
        loadContext = context;
        this.styles = styles;
        sprmApplier = new ParagraphSprmApplier(context);
        characterReader = new CharacterStyleReader(context);
        bodyWriter = new BodyWriter(context);
        documentHelper = new DocumentHelper(styles.Document);
    }

    internal void ReadStyles(System.IO.BinaryReader reader, CompatHelper fib)
    {
        // A zero-length sheet is skipped with a warning, and the collection is left as it is.
        if (fib.ctbu.bcpp.djsl == 0)
        {
            Warn(StringTable2.Lookup(-2076334580));
            return;
        }

        binaryReader = reader;
        // djsk is the sheet's start offset and djsl its length, since ReadStyleDefinitions uses
        // their sum as the end bound.
        reader.BaseStream.Position = fib.ctbu.bcpp.djsk;

        int headerLength = reader.ReadUInt16();
        // headerStart lies just after the length word, so headerLength counts only the bytes that
        // follow it.
        long headerStart = reader.BaseStream.Position;

        int cstd = reader.ReadUInt16();
        int cbStdBase = reader.ReadUInt16();
        reader.ReadUInt16();
        int maxStyleIndex = reader.ReadUInt16();

        // Any other value here means an unreadable header. fiqm() is called, bfvx() is called on
        // the finz() properties of the Normal style returned by fipv, and no records are read.
        if (0x000F != reader.ReadUInt16())
        {
            Warn(StringTable2.Lookup(-2076334502));
            styles.fiqm();
            styles.fipv(StyleIdentifier.Normal, false).finz().bfvx();
            return;
        }

        reader.ReadUInt16();

        FontProperties defaultFont = styles.fipx();
        defaultFont.afgd(loadContext.fontInfos.fftw(reader.ReadInt16()));
        defaultFont.afgw(loadContext.fontInfos.fftw(reader.ReadInt16()));
        defaultFont.afgn(loadContext.fontInfos.fftw(reader.ReadInt16()));
        // This gives the fourth font a value even when the header ends before it.
        defaultFont.afgp(FontProperties.afjf());

        // Each later part is read only if bytes remain before this bound. For example, a
        // headerLength of 18 covers six words (12 bytes) plus three font indices (6 bytes), so
        // reading stops there. A length of 20 adds the fourth font, and anything longer goes on to
        // latent styles.
        long finOfSttshi = headerStart + headerLength;
        if (reader.BaseStream.Position < finOfSttshi)
        {
            defaultFont.afgp(loadContext.fontInfos.fftw(reader.ReadInt16()));
        }

        if (reader.BaseStream.Position < finOfSttshi)
        {
            // At or below 156, dmfi() is called now, and the latent data is also applied to the
            // styles after all records are read.
            if (maxStyleIndex <= 156)
            {
                styles.fiqg().dmfi();
            }
            ReadLatentStyles(maxStyleIndex);
        }
        else
        {
            // When the header has no room for latent entries, dmfl() is called and no entries are
            // read.
            styles.fiqg().dmfl();
        }

        if (reader.BaseStream.Position < finOfSttshi)
        {
            ReadExtendedHeader();
        }

        // If we didn't read the whole thing, go to the end of it.
        reader.BaseStream.Position = finOfSttshi;

        ReadStyleDefinitions(fib, cstd, cbStdBase);
        if (maxStyleIndex <= 156)
        {
            // This runs after the records so that every style already exists to receive its latent
            // settings.
            ApplyLatentStyles();
        }
    }

    private void ApplyLatentStyles()
    {
        LatentStyleCollection lsd = styles.fiqg();
        foreach (ZenbeMex.Style st in styles)
        {
            // Styles with no latent entry keep the values read from their own records.
            if (st.StyleIdentifier != ZenbeMex.StyleIdentifier.DefaultParagraphFont)
            {
                LatentStyleInfo info = lsd[st.StyleIdentifier];
                if (info != null)
                {
                    st.Locked = info.amvw();
                    st.IsQuickStyle = info.amvx();
                    st.Priority = info.amvz();

                    // The style is made visible and the entry's amvw and amvx are set to false.
                    // Locked and IsQuickStyle have already been copied from the entry by then.
                    if (info.amwa())
                    {
                        st.SemiHidden = false;
                        st.UnhideWhenUsed = false;
                        info.amvw(false);
                        info.amvx(false);
                    }
                }
            }
        }
    }

    private void ReadLatentStyles(int count)
    {
        binaryReader.ReadUInt16(); //  (unused)
        LatentStyleCollection inlnedDefaultInfo = styles.fiqg();
        for (var i = 0; i < count; i++)
        {
            // Each entry is a 32-bit word, and its index becomes the StyleIdentifier. For example,
            // 0x00000633 sets locked and qFormat, leaves both personal flags false, and gives a
            // priority of (0x633 >> 4) & 0xfff = 99.
            int bitField = binaryReader.ReadInt32();
            bool locked = (bitField & 0x0001) != 0;
            bool qFormat = (bitField & 0x0002) != 0;
            bool personalStyle = (bitField & 0x0004) != 0;
            bool personalComposeStyle = (bitField & 0x0008) != 0;
            int priority = (bitField >> 4) & 0xfff;

            LatentStyleInfo info = new LatentStyleInfo((StyleIdentifier)i, locked, personalComposeStyle, qFormat, priority, personalStyle);
            if(!inlnedDefaultInfo.dmfi(info))
            {
                inlnedDefaultInfo.dmfl(info);
            }
        }
    }

    private void ReadExtendedHeader()
    {
        // ReadInt32 throws EndOfStreamException when fewer than four bytes remain, while ReadBytes
        // returns a shorter array without throwing.
        try
        {
            var width = binaryReader.ReadInt32();
            byte[] data = binaryReader.ReadBytes(width);
            characterReader.apdk(data, styles.fipx(), cacheState);
            styles.fipx().bfvw(190);
            styles.fipx().bfvw(350);

            // A second length-prefixed block goes to the paragraph sprm applier, which applies it
            // to a new ParagraphFormatData2 with the shared listState.
            var bstnbwtn = binaryReader.ReadInt32();
            byte[] b = binaryReader.ReadBytes(bstnbwtn);
            var estsd = new ParagraphFormatData2();
            sprmApplier.ApplyGrpprl(b, estsd, listState);
        }
        catch (System.IO.EndOfStreamException)
        {
            // A truncated block only triggers bfvx() on the default font, and ReadStyles then
            // seeks to the header end anyway.
            styles.fipx().bfvx();
        }
    }


    private void ReadStyleDefinitions(CompatHelper fib, int cstd, int cbStdBase)
    {
        bool ignoreStyleNumberMap = !fib.ctce();
        int endPosOfStyle = fib.ctbu.bcpp.djsk + fib.ctbu.bcpp.djsl;//position where StyleSheet end

        for (int i = 0; i < cstd; i++)
        {
            // check that we don't read beyond end of buffer
            if (binaryReader.BaseStream.Position >= endPosOfStyle)
            {
                // Once the stream reaches the sheet's end, reading stops even if cstd claims more
                // records, and the styles read so far remain.
                break;
            }

            if (!ReadStyleDefinition(i, cbStdBase, ignoreStyleNumberMap))
            {
                // One bad record ends the loop, so no later style is added.
                Warn(string.Format(StringTable2.Lookup(-2076334489), i));
                return;
            }
        }
    }

    private bool ReadStyleDefinition(int pos, int cbStdBase, bool ignoreStyleNumberMap)
    {
        // The record length excludes this word, because startPos is taken after it.
        int len = binaryReader.ReadUInt16();

        if (len == 0)
        {
            // A zero length marks an empty slot. Slot 0 then gets a Normal paragraph style with a
            // fixed name and no aliases; other empty slots are skipped.
            if (pos == 0)
            {
                ZenbeMex.Style nul = ZenbeMex.Style.finj(ZenbeMex.StyleType.Paragraph, 0, ZenbeMex.StyleIdentifier.Normal, StringTable2.Lookup(-2076829780));
                styles.fipv(nul, null);
            }

            return true;
        }

        long startPos = binaryReader.BaseStream.Position;

        ZenbeMex.Style curStd = ReadStyleBase(pos, cbStdBase);

        if (curStd == null) return false;

        if (curStd.StyleIdentifier == ZenbeMex.StyleIdentifier.Normal && loadContext.IsCompatibilityMode())
        {
            curStd.finy().bvuf(1090, false);
            curStd.finy().bvuf(1240, false);
            curStd.finy().bvuf(1250, false);
            curStd.finy().bvuf(1270, false);
            curStd.finy().bvuf(1510, ZenbeMex.BaselineAlignment.Baseline);
        }

        bool pxLFCantBeDeleted = false;

        // A base longer than ten bytes carries three more fields. The first is a 12-bit value,
        // replaced by 0x2fff when finq() then reports 0, with a flag in bit 12. The others are a
        // 32-bit value and a priority in bits 4 to 15.
        if (cbStdBase > 10)
        {
            int temp = binaryReader.ReadUInt16();
            curStd.finl(temp & 0xfff);

            if (curStd.finq() == 0)
            {
                curStd.finl(0x2fff);
            }

            pxLFCantBeDeleted = ((temp & 0x1000) >> 12) != 0;

            curStd.fins(binaryReader.ReadInt32());

            temp = binaryReader.ReadUInt16();
            curStd.Priority = ((temp >> 4) & 0xfff);
        }

        // move parser to begin of grupx
        binaryReader.BaseStream.Position = startPos + cbStdBase;
        AlignStream(binaryReader.BaseStream, (int)startPos);

        string styleNames = BinaryStringReader.ReadEncodedString(binaryReader, ignoreStyleNumberMap, true);

        // maxLen counts the bytes used by the base and the name. If it exceeds len, the name ran
        // past the record, so the record is skipped and false stops reading.
        int maxLen = (int) binaryReader.BaseStream.Position - (int) startPos;

        if (maxLen > len)
        {
            binaryReader.BaseStream.Position = startPos + len;
            AlignStream(binaryReader.BaseStream, (int)startPos);
            return false;
        }

        // The first name is the primary one and the rest are aliases. For example, "Heading 1,H1"
        // gives the name "Heading 1" and the alias "H1", while a name without commas gives an
        // empty alias array.
        string[] names = styleNames.Split(',');
        curStd.finj(names[0]);

        if (maxLen < len)
        {
            // The bytes after the name, len minus maxLen, hold the property blocks.
            ReadStyleProperties(curStd, (int) startPos, len - maxLen);

            curStd.finz().bfvw(10010);
            curStd.finy().bfvw(10010);

            AlignStream(binaryReader.BaseStream, (int) startPos);

            // If the properties left bytes unread, cxun handles them when the flag from bit 12 is
            // set; otherwise only a warning naming the style is issued.
            if (startPos + len - binaryReader.BaseStream.Position > 0)
            {
                if (pxLFCantBeDeleted)
                {
                    cxun(curStd, (int) startPos);
                }
                else
                {
                    Warn(string.Format(StringTable2.Lookup(-2076334389), curStd.Name));
                }
            }
        }

        // Every record ends at startPos + len, whatever the property parsing consumed, so the next
        // record starts at the right place.
        binaryReader.BaseStream.Position = startPos + len;
        AlignStream(binaryReader.BaseStream, (int)startPos);

        var alias = new string[(names.Length) - 1];
        Array.Copy(names, 1, alias, 0, alias.Length);

        // A Normal style whose fino() is not 0x2fff gets a warning and finj(0x2fff) before it is
        // added.
        if (curStd.StyleIdentifier == ZenbeMex.StyleIdentifier.Normal && curStd.fino() != 0x2fff)
        {
            Warn(StringTable2.Lookup(-2076354279));
            curStd.finj(0x2fff);
        }

        styles.fipv(curStd, alias);
        documentHelper.bxzz(curStd);
        return true;
    }

    private ZenbeMex.Style ReadStyleBase(int pos, int cbStdBase)
    {
        int temp;
        ZenbeMex.Style curStd = null;

        // In the first word, bits 0 to 11 give the identifier, and bits 13 and 14 give the table
        // and list customised flags.
        temp = binaryReader.ReadUInt16();
        ZenbeMex.StyleIdentifier styleIdentifier = (ZenbeMex.StyleIdentifier)(temp & 0xfff);
        bool fTableStyleCustomized = ((temp & 0x2000) >> 13) != 0;
        bool fListStyleCustomized = ((temp & 0x4000) >> 14) != 0;

        temp = binaryReader.ReadUInt16();
        // In the second word, bits 0 to 3 give the type and bits 4 to 15 go through
        // MapLimitForward. For example, 0x0011 gives type 1 and value 1.
        ZenbeMex.StyleType stdtype = (ZenbeMex.StyleType)(temp & 0xf);

        // Only types 1 to 4 are accepted. Any other type gives a warning and returns null, and the
        // rest of the base stays unread.
        if ((int)stdtype < 1 || (int)stdtype > 4)
        {
            Warn(string.Format(StringTable2.Lookup(-2076354219), (int)stdtype));
        }
        else
        {
            curStd = ZenbeMex.Style.finj(stdtype, pos, styleIdentifier, null);
            curStd.finj(DocumentHelpers.MapLimitForward((temp >> 4) & 0xfff));
            curStd.fimb = fTableStyleCustomized;
            curStd.fimc = fListStyleCustomized;

            temp = binaryReader.ReadUInt16();
            curStd.fink(DocumentHelpers.MapLimitForward((temp >> 4) & 0xfff));

            binaryReader.ReadUInt16();

            // The flag word exists outside compatibility mode and in any base longer than 10
            // bytes; otherwise the stream stays two bytes shorter here.
            if (!loadContext.IsCompatibilityMode() || cbStdBase > 10)
            {
                // For example, 0x0101 sets AutomaticallyUpdate and SemiHidden and leaves the other
                // flags false. Mask 0x000c makes fint true if either bit 2 or bit 3 is set.
                temp = binaryReader.ReadUInt16();
                curStd.AutomaticallyUpdate = ((temp & 0x0001) != 0);
                curStd.finj(((temp & 0x0002) != 0));
                curStd.fint(((temp & 0x000c) != 0));
                curStd.fink(((temp & 0x0010) != 0));
                curStd.finl(((temp & 0x0020) != 0));
                curStd.fins(((temp & 0x0040) != 0));
                curStd.SemiHidden = ((temp & 0x0100) != 0);
                curStd.Locked = (temp & 0x0200) != 0;
                curStd.fimd = (temp & 0x0400) != 0;
                curStd.UnhideWhenUsed = (temp & 0x0800) != 0;
                curStd.IsQuickStyle = (temp & 0x1000) != 0;
            }
        }

        return curStd;
    }

    private void ReadStyleProperties(ZenbeMex.Style cachedStyleDef, int encodedStyleDefChunk, int grupxLength)
    {
        // Remaining bytes are measured from the start of the property area, while AlignStream
        // measures from the record start.
        int styleEncodePos = (int)binaryReader.BaseStream.Position;
        bool loadedStyleProperty = false;
        switch (cachedStyleDef.Type)
        {
            case StyleType.Paragraph:
                {
                    // The paragraph block needs at least six bytes. The character block is read
                    // only if bytes remain, and its result alone decides loadedStyleProperty.
                    if (grupxLength >= 6)
                    {
                        AlignStream(binaryReader.BaseStream, encodedStyleDefChunk);
                        this.ReadParagraphProperties(cachedStyleDef.finy());

                        if (binaryReader.BaseStream.Position - styleEncodePos < grupxLength)
                        {
                            AlignStream(binaryReader.BaseStream, encodedStyleDefChunk);
                            loadedStyleProperty |= this.ReadCharacterProperties(cachedStyleDef.finz());
                        }
                    }
                }
                break;
            case StyleType.Character:
                {
                    if (grupxLength >= 2)
                    {
                        AlignStream(binaryReader.BaseStream, encodedStyleDefChunk);
                        ReadCharacterProperties(cachedStyleDef.finz());
                        loadedStyleProperty = true;
                    }
                }
                break;
            case StyleType.List:
                {
                    // A list style has only a paragraph block and counts as loaded whatever the
                    // length.
                    AlignStream(binaryReader.BaseStream, encodedStyleDefChunk);
                    ReadParagraphProperties(cachedStyleDef.finy());
                    loadedStyleProperty = true;
                }
                break;
            case StyleType.Table:
                {
                    // The body, paragraph and character blocks follow in that order, each read
                    // only while bytes remain, and only a read character block marks the style
                    // loaded.
                    ZenbeMex.TableStyle tableStyle = (ZenbeMex.TableStyle)cachedStyleDef;
                    AlignStream(binaryReader.BaseStream, encodedStyleDefChunk);
                    ReadTableBody(tableStyle);

                    if (binaryReader.BaseStream.Position - styleEncodePos < grupxLength)
                    {
                        AlignStream(binaryReader.BaseStream, encodedStyleDefChunk);
                        ReadTableParagraphProperties(tableStyle);
                        if (binaryReader.BaseStream.Position - styleEncodePos < grupxLength)
                        {
                            AlignStream(binaryReader.BaseStream, encodedStyleDefChunk);
                            ReadTableCharacterProperties(tableStyle);
                            loadedStyleProperty = true;
                        }
                    }
                }
                break;
            default:
                throw new System.InvalidOperationException(StringTable2.Lookup(-2076354158));
        }

        // When nothing counted as loaded, both property sets get bfvx(), and the warning uses the
        // value of finn().
        if (!loadedStyleProperty)
        {
            cachedStyleDef.finz().bfvx();
            cachedStyleDef.finy().bfvx();
            
            Warn(string.Format(StringTable2.Lookup(-2076354120), cachedStyleDef.finn()));
        }
    }

    private void ReadTableBody(ZenbeMex.TableStyle tableStyle)
    {
        BinaryPayload payload = BinaryPayload.ReadPayload(binaryReader);
        bodyWriter.ehjb(payload.cdsw(), tableStyle);
    }

    private void ReadTableCharacterProperties(ZenbeMex.TableStyle tableStyle)
    {
        SizedByteBlock nul = SizedByteBlock.ReadFrom(binaryReader, false);
        characterReader.apdk(nul.cdsw(), tableStyle);
    }

    private void ReadTableParagraphProperties(ZenbeMex.TableStyle tableStyle)
    {
        DocumentInfo ppc = DocumentInfo.ereu(binaryReader, false, loadContext.stream);
        sprmApplier.ApplyTableStyle(ppc.cdsw(), tableStyle);
    }

    private void ReadParagraphProperties(ParagraphFormatData2 list)
    {
        DocumentInfo ppc = DocumentInfo.ereu(binaryReader, false, loadContext.stream);
        sprmApplier.ApplyPropertyContainer(ppc, list, listState);
    }

    private bool ReadCharacterProperties(FontProperties chp)
    {
        SizedByteBlock nul = SizedByteBlock.ReadFrom(binaryReader, false);
        // Only the paragraph-style path uses this result.
        return characterReader.apdk(nul.cdsw(), chp, cacheState);
    }

    internal static void AlignStream(System.IO.Stream input, int startPos)
    {
        // When MathUtil.efpg is true for the distance from startPos, the position moves forward
        // one byte. A stream too short for that is first lengthened with SetLength, which needs a
        // writable, seekable stream.
        if (MathUtil.efpg(input.Position - startPos))
        {
            long index = input.Position + 1;
            if (input.Length < index) input.SetLength(index);
            input.Position = index;
        }
    }

    private void Warn(string message)
    {
        // Without a warningCallback the message is dropped, and the caller's control flow is the
        // same either way.
        if (loadContext.warningCallback != null)
        {
            loadContext.warningCallback.Warning(new WarningInfo(ZenbeMex.WarningType.UnexpectedContent, ZenbeMex.WarningSource.Doc, message));
        }
    }
}
