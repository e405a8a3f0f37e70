/*
 * Encodes character formatting into binary records keyed by gck codes, either for one run through
 * WriteRunProperties or for a table style and its conditional variants through WriteTableStyle.
 * Both paths set the property source eotq before aglb runs. aglb passes mBinTableHeader to eoua,
 * then walks eotq entry by entry, sending each opcode to the base writer and picking an emitter by
 * value kind. aglb(int) writes the header records from the RunOptions2 captured by
 * WriteRunProperties.
 */
using System;
using ZenbeMex;
using ZenbeMex.Fonts;
using ZenbeMex.Themes;

internal sealed class CharacterStyleWriter : SprmWriterBase
{
    internal CharacterStyleWriter(RenderContext builder) : base(builder)
    {
        mDocumentFonts = builder.acke;
        mDocumentTheme = builder.ackd;
    }


    /// <summary>
    /// Stores the special-character options and the form-field flag for aglb and aglb(int) to read.
    /// It then hands pap to the base eoua and wraps the result in a StyleBlock. The stored values
    /// stay until the next call.
    /// </summary>
    internal StyleBlock WriteRunProperties(PropertyBag4 pap, RunOptions2 specialCharProps, bool isFormFieldResult)
    {
        mSpecialCharInfo = specialCharProps;
        mIsFormFieldResult = isFormFieldResult;

        return new StyleBlock(eoua(pap));
    }


    internal byte[] WriteTableStyle(TableStyle style)
    {
        // Rewinding the output stream makes each table style start writing at offset 0.
        eotr.BaseStream.Position = 0;

        eotq = style.fiuv();
        aglb();

        // Only conditional styles whose fcwm() is true are written. A CCnf record carrying fcwi()
        // comes first and its returned position is kept. The conditional properties are then
        // emitted through aglb, and that position is handed back to eoua.
        foreach (var conditionalStyle in style.ConditionalStyles.fcwx())
        {
            if (conditionalStyle.fcwm())
            {
                long pos = eoua(gck.CCnf, conditionalStyle.fcwi());
                eotq = conditionalStyle.fcwl();
                aglb();
                eoua(pos);
            }
        }

        return eoua();
    }


    /// <summary>
    /// Entries are emitted in eotq's own index order, not in the order of the case labels, which
    /// are unsorted (235 sits after 270). For a table style, mIsFormFieldResult still holds the
    /// value from the last WriteRunProperties call.
    /// </summary>
    protected override void aglb()
    {
        eoua(mBinTableHeader);

        if (mIsFormFieldResult)
            eoua(gck.CFFldVanish, (object)true);

        for (int i = 0; i < eotq.bedi(); i++)
        {
            int opcode = eotq.bedq(i);
            object val = eotq.bedp(i);

            eoua(opcode);

            switch (opcode)
            {
                // Opcode 600 gets only the eoua(opcode) call above and no record of its own.
                case 600:
                    continue;
                case 10:
                    eoub(gck.CFSpecVanish, val);
                    continue;
                // Opcodes 12 and 14 write the delete and insert marks from cloneable entries; 13
                // and 15 do the same from tracked revisions.
                case 12:
                    WriteCloneableRevision(false);
                    continue;
                case 14:
                    WriteCloneableRevision(true);
                    continue;
                case 13:
                    WriteTrackedRevision(false);
                    continue;
                case 15:
                    WriteTrackedRevision(true);
                    continue;
                case 20:
                    eouf(gck.CHighlight, val);
                    continue;
                case 30:
                    eoue(gck.CCharacterRsid, val);
                    continue;
                case 40:
                    eoue(gck.CInsertRsid, val);
                    continue;
                case 50:
                    // The style index is written only when CharacterScripts.awec accepts it;
                    // otherwise the entry produces no record.
                    if (!CharacterScripts.awec((int)val))
                        continue;
                    eoud(gck.CIstd, val);
                    continue;
                case 60:
                    eoub(gck.CFBold, val);
                    continue;
                case 70:
                    eoub(gck.CFItalic, val);
                    continue;
                case 80:
                    eoub(gck.CFStrike, val);
                    continue;
                case 90:
                    eoub(gck.CFOutline, val);
                    continue;
                case 100:
                    eoub(gck.CFShadow, val);
                    continue;
                case 110:
                    eoub(gck.CFSmallCaps, val);
                    continue;
                case 120:
                    eoub(gck.CFCaps, val);
                    continue;
                case 130:
                    eoub(gck.CFVanish, val);
                    continue;
                case 140:
                    eoub(gck.CKul, val);
                    continue;
                case 150:
                    eoud(gck.CDxaSpace, val);
                    continue;
                case 160:
                    eouf(gck.CIco, val);
                    continue;
                case 170:
                    eoub(gck.CFEmboss, val);
                    continue;
                case 180:
                    eoub(gck.CFImprint, val);
                    continue;
                case 190:
                    eoud(gck.CHps, val);
                    continue;
                case 200:
                    eoud(gck.CHpsPos, val);
                    continue;
                case 210:
                    eoub(gck.CIss, val);
                    continue;
                case 220:
                    eoud(gck.CHpsKern, val);
                    continue;
                case 230:
                    WriteFont(gck.CFtcAscii, val);
                    continue;
                case 240:
                    WriteFont(gck.CFtcOther, val);
                    continue;
                case 250:
                    eoub(gck.CFBoldBi, val);
                    continue;
                case 260:
                    eoub(gck.CFItalicBi, val);
                    continue;
                case 270:
                    WriteFont(gck.CFtcBi, val);
                    continue;
                case 235:
                    WriteFont(gck.CFtcFarEast, val);
                    continue;
                case 290:
                    eoud(gck.CCharScale, val);
                    continue;
                case 300:
                    eoub(gck.CFDStrike, val);
                    continue;
                case 310:
                    eoub(gck.CSfxText, val);
                    continue;
                case 265:
                    eoub(gck.CFBiDi, val);
                    continue;
                case 268:
                    eoub(gck.CFComplexScript, val);
                    continue;
                case 330:
                    eoub(gck.CFUsePgsuSettings, val);
                    continue;
                case 340:
                    eoud(gck.CLidBi, val);
                    continue;
                case 350:
                    eoud(gck.CHpsBi, val);
                    continue;
                case 360:
                    eouh(gck.CBrc80, val);
                    continue;
                case 370:
                    eouj(gck.CShd, val);
                    continue;
                case 380:
                    {
                        // When the check on property 440 holds, both language records get the
                        // fixed value 1024 and val is ignored. Otherwise CLid80 takes val, and
                        // CLidFarEast80 is written from property 390 only when Indent1 and Indent2
                        // differ.
                        if (GetProperties().Emphasis().bdnl((IItemStore)GetProperties(), 440).bdnm())
                        {
                            eoud(gck.CLid80, (object)1024);
                            eoud(gck.CLidFarEast80, (object)1024);
                        }
                        else
                        {
                            eoud(gck.CLid80, (int)val);
                            if (GetProperties().Indent1() != GetProperties().Indent2())
                                eoud(gck.CLidFarEast80, GetProperties().eekw(390));
                        }
                        continue;
                    }
                case 400:
                    eoub(gck.CIdctHint, val);
                    continue;
                case 440:
                    eoub(gck.CFNoProof, val);
                    continue;
                case 450:
                    eoug(gck.CUnderlineColor, val);
                    continue;
                case 460:
                    // Nothing is written unless eotq.bedm(460) is true. The record then carries
                    // the revision kind from 460 and the value of 470, each truncated to one byte,
                    // so values above 255 lose their high bits.
                    if (!eotq.bedm(460))
                        continue;
                    eotr.dkeu(gck.CYsri);
                    var revisionKind = (RevisionKind)eotq.eeky(460);
                    eotr.Write((byte)revisionKind);
                    int lid = (int)eotq.eeky(470);
                    eotr.Write((byte)lid);
                    continue;
                case 480:
                    eoue(gck.CPbiIBullet, val);
                    continue;
                case 490:
                    eoud(gck.CPbiGrf, val);
                    continue;
                case 45:
                    eoub(gck.CLineBreakClear, val);
                    continue;
                case 770:
                    // EmphasisMark.None produces no record; any other mark is stored as its byte
                    // value.
                    var emphasisMark = (EmphasisMark)val;
                    if (emphasisMark == EmphasisMark.None)
                        continue;
                    eoub(gck.CKcd, (byte)emphasisMark);
                    continue;
                case 780:
                    WriteLayout((BorderSettings)val);
                    continue;
                case 880:
                    var fitText = (FitTextInfo)val;
                    eotr.dkeu(gck.CFitText);
                    eotr.Write((byte)0x08);
                    eotr.Write(fitText.cqnc());
                    eotr.Write(fitText.cqnd());
                    continue;
                case 132:
                    eoub(gck.CFWebHidden, val);
                    continue;
            }
        }

        // These closing steps run once after all entries, so the CPropRMark record comes last in
        // every aglb pass.
        eouc();

        eoua(gck.CPropRMark, gck.CWall);
    }


    /// <summary>
    /// Writes the records for opcodes 16, 202 and 402, the same three listed in mBinTableHeader.
    /// Any other opcode throws InvalidOperationException with the opcode in the message, and
    /// without special-character options 16 and 202 write nothing.
    /// </summary>
    protected override void aglb(int opcode)
    {
        switch (opcode)
        {
            case 16:
                if (mSpecialCharInfo != null)
                {
                    if (mSpecialCharInfo.doow != 0)
                    {
                        // The symbol record packs the font index into the low 16 bits and the
                        // character code above them: index 3 with code 0xF0A7 gives 0xF0A70003. It
                        // is skipped when doow is 0, and CPicLocation is skipped when doov is -1.
                        int symbolIndex = mDocumentFonts.fgas(mSpecialCharInfo.doox);
                        int charCode = mSpecialCharInfo.doow;
                        eotr.dkex(gck.CSymbol, symbolIndex | charCode << 16);
                    }
                    if (mSpecialCharInfo.doov != -1)
                        eotr.dkex(gck.CPicLocation, mSpecialCharInfo.doov);
                    if (mSpecialCharInfo.doou)
                        eotr.dkeu(gck.CFOle2, 1);
                    if (mSpecialCharInfo.doos)
                        eotr.dkeu(gck.CFData, 1);
                }
                return;
            case 202:
                if (mSpecialCharInfo != null)
                {
                    if (mSpecialCharInfo.door)
                        eotr.dkeu(gck.CFSpec, 1);
                    if (mSpecialCharInfo.doot)
                        eotr.dkeu(gck.CFObj, 1);
                }
                return;
            case 402:
                // The CCv, CShdEx, CBrc, CLid and CLidFarEast records read properties 160, 370,
                // 360, 380 and 390. The main loop writes those same entries as CIco, CShd, CBrc80,
                // CLid80 and CLidFarEast80.
                eouh(gck.CCv, 160);
                eoul(gck.CShdEx, 370);
                eouj(gck.CBrc, 360);
                eoud(gck.CLid, GetProperties().eekw(380));
                eoud(gck.CLidFarEast, GetProperties().eekw(390));
                return;
            default:
                throw new InvalidOperationException(string.Format(StringTable.cgza(1247570938), opcode));
        }
    }


    /// <summary>
    /// A null value writes nothing. Theme references are first resolved to a font name. When eoud()
    /// is true the name goes through hei.bqkt; otherwise it is looked up in the document font
    /// table. The result is written under tableId.
    /// </summary>
    private void WriteFont(gck tableId, object valObj)
    {
        if (valObj != null)
        {
            string fontName = ThemeFontReference.Resolve(valObj, mDocumentTheme);
            eotr.dkev(tableId, eoud() ? hei.bqkt(fontName) : mDocumentFonts.fgas(fontName));
        }
    }


    private void WriteCloneableRevision(bool isInsert)
    {
        // Picks the insert or delete entry from the current properties and casts it to BorderEntry
        // for the shared writer.
        CloneableEntry entry = isInsert ? GetProperties().aqxx() : GetProperties().aqxw();
        WriteRevisionEntry(isInsert, (BorderEntry)entry);
    }


    private void WriteTrackedRevision(bool isInsert)
    {
        TrackedRevision revision = isInsert ? GetProperties().aqxz() : GetProperties().aqxy();
        WriteRevisionEntry(isInsert, (BorderEntry)revision);
    }


    private void WriteRevisionEntry(bool isInsert, BorderEntry entry)
    {
        // A missing entry writes none of the three records for that revision.
        if (entry == null)
            return;

        eotr.dkeu(isInsert ? gck.CFRMarkIns : gck.CFRMarkDel, 129);

        // The author is stored as an index obtained from eots. The date is serialized straight
        // into eotr by DateFormatter2, right after the date record's code.
        int authorIndex = eots.euzu(entry.erfb());
        eotr.dkev(isInsert ? gck.CIbstRMark : gck.CIbstRMarkDel, authorIndex);
        eotr.dkeu(isInsert ? gck.CDttmRMark : gck.CDttmRMarkDel);
        DateFormatter2.cxll(entry.erfc(), eotr);
    }


    private void WriteLayout(BorderSettings tc2Opts)
    {
        eotr.dkeu(gck.CFELayout);
        eotr.Write((byte)0x06);

        // Flags are packed into one 16-bit value: bit 0 from bkdv, bit 1 from bkdw, bkdx from bit
        // 8 up and bit 12 from bkdy. For example, bkdv true, bkdw false, bkdx 2 and bkdy true give
        // 1 | 0x200 | 0x1000 = 0x1201.
        int combo = 0;
        combo |= tc2Opts.bkdv() ? 1 : 0;
        combo |= tc2Opts.bkdw() ? 1 << 1 : 0;
        combo |= ((int)tc2Opts.bkdx()) << 8;
        combo |= tc2Opts.bkdy() ? 1 << 12 : 0;

        eotr.Write((ushort)combo);
        eotr.Write(tc2Opts.bkdz());
    }


    /// <summary>
    /// The cast expects the current property source to be a PropertyBag4 and throws
    /// InvalidCastException otherwise.
    /// </summary>
    private PropertyBag4 GetProperties()
    {
        return (PropertyBag4)eotq;
    }


    private readonly FontInfoCollection mDocumentFonts;
    private RunOptions2 mSpecialCharInfo;
    private bool mIsFormFieldResult;
    private readonly Theme mDocumentTheme;


    /// <summary>
    /// Opcodes handed to eoua at the start of every aglb pass.
    /// </summary>
    private static readonly int[] mBinTableHeader = { 16, 202, 402 };
}
