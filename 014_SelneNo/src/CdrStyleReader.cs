/*
 * Parses a style record into CdrStyle entries added to the document's Styles, not to the object
 * passed in. First it reads key tables for fills, outlines, fonts, alignment and bullet indents
 * into dictionaries, skipping sections it does not keep. Then it reads per-style property records
 * and resolves their keys through those tables and the document's Fonts, Fills and OutLines. Most
 * counts are clamped against the bytes left, so a corrupt count cannot drive reads past the
 * stream. The layout varies with docHeader.Version and Precision. A failure at version 800
 * triggers a reread as 801.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo.FileFormats.Cdr.Objects;

internal sealed class CdrStyleReader : CdrObjectReader
{
    protected override void ReadObjectBody(ChunkStreamReader bufReader, CdrImageLoader docHeader, CdrObject ccObject, int maxSize)
    {
        // Any object that is not a CdrStyle returns before anything is read.
        CdrStyle parentStyle = ccObject as CdrStyle;
        if (parentStyle == null)
        {
            return;
        }

        // Saved so the version-800 retry in the catch block can rewind to the start of the record.
        long startPosition = bufReader.GetStream().Position;
        int fillsNumber = bufReader.ReadInt32();
        // fillsNumber also caps the number of style property records read near the end, so zero
        // means no styles.
        if (fillsNumber == 0)
        {
            return;
        }

        int length = bufReader.ReadInt32();
        // Each fill entry is 12 bytes (key, 4 skipped bytes, value), plus 48 trailing bytes from
        // version 1300 on. At version 1300, 600 remaining bytes allow at most 600 / 60 = 10
        // entries.
        var numerator = 12 + (docHeader.Version >= 1300 ? 48 : 0);
        if (length > bufReader.GetRemainingBytes() / numerator)
        {
            length = (int)(bufReader.GetRemainingBytes() / numerator);
        }

        int i = 0;
        Dictionary<int, int> fillKeys = new Dictionary<int, int>();
        for (i = 0; i < length; i++)
        {
            int key = bufReader.ReadInt32();
            bufReader.GetStream().Seek(4, SeekOrigin.Current);
            // Dictionary.Add throws on a repeated key. This read is outside the try below, so such
            // an exception is not retried.
            fillKeys.Add(key, bufReader.ReadInt32());
            if (docHeader.Version >= 1300)
            {
                bufReader.GetStream().Seek(48, SeekOrigin.Current);
            }
        }

        int outLinesNumber = bufReader.ReadInt32();
        // An outline entry has the same 12-byte shape as a fill entry, with no version-dependent
        // tail.
        if (outLinesNumber > bufReader.GetRemainingBytes() / 12)
        {
            outLinesNumber = (int)(bufReader.GetRemainingBytes() / 12);
        }

        Dictionary<int, int> outLinesKeys = new Dictionary<int, int>();
        for (i = 0; i < outLinesNumber; i++)
        {
            int key = bufReader.ReadInt32();
            bufReader.GetStream().Seek(4, SeekOrigin.Current);
            outLinesKeys.Add(key, bufReader.ReadInt32());
        }

        int fontsNumber = bufReader.ReadInt32();
        // Estimated font entry size: 16 bytes, plus one scaled length (2 or 4 bytes), plus two
        // version-sized gaps. At precision 16 and version 1000 this is 16 + 2 + 40 = 58.
        int textInStyleLength = 16 +
                                (docHeader.Precision == 16 ? 2 : 4) +
                                2 *
                                (docHeader.Version < 1000 ? 12 : 20);
        // Проверка данных
        if (fontsNumber > bufReader.GetRemainingBytes() / textInStyleLength)
        {
            fontsNumber = (int)(bufReader.GetRemainingBytes() / textInStyleLength);
        }

        Dictionary<int, int> fontsKeys = new Dictionary<int, int>();
        Dictionary<int, short> fontsEncodings = new Dictionary<int, short>();
        Dictionary<int, double> sizeFont = new Dictionary<int, double>();
        for (i = 0; i < fontsNumber; i++)
        {
            int keyText = bufReader.ReadInt32();
            if (docHeader.Version < 1000)
            {
                bufReader.GetStream().Seek(12, SeekOrigin.Current);
            }
            else
            {
                bufReader.GetStream().Seek(20, SeekOrigin.Current);
            }

            // The font field is a 16-bit index that is later looked up in the document's Fonts.
            fontsKeys.Add(keyText, (int)bufReader.ReadInt16());
            short encoding = bufReader.ReadInt16();
            fontsEncodings.Add(keyText, encoding);
            bufReader.GetStream().Seek(8, SeekOrigin.Current);
            if (docHeader.Version >= 1300)
            {
                int si = bufReader.ReadInt32();
                // The value 42333 marks a size stored as a scaled length after it. Otherwise the
                // integer itself is the size divided by 254000, so 508000 becomes 2.0, and the 4
                // bytes that follow are skipped.
                if (si == 42333)
                {
                    sizeFont.Add(keyText, bufReader.ReadScaledLength(docHeader.Precision));
                }
                else
                {
                    sizeFont.Add(keyText, si / 254000f);
                    bufReader.GetStream().Seek(4, SeekOrigin.Current);
                }
            }
            else
            {
                sizeFont.Add(keyText, bufReader.ReadScaledLength(docHeader.Precision));
                bufReader.GetStream().Seek(4, SeekOrigin.Current);
            }

            // The trailing gap per font entry is 8 bytes before version 1000 and 16 bytes after.
            if (docHeader.Version < 1000)
            {
                bufReader.GetStream().Seek(8, SeekOrigin.Current);
            }
            else
            {
                bufReader.GetStream().Seek(16, SeekOrigin.Current);
            }
        }

        int alignNumber = bufReader.ReadInt32();
        if (alignNumber > bufReader.GetRemainingBytes() / 12)
        {
            alignNumber = (int)(bufReader.GetRemainingBytes() / 12);
        }

        Dictionary<int, int> alignKeys = new Dictionary<int, int>();
        for (i = 0; i < alignNumber; i++)
        {
            int key = bufReader.ReadInt32();
            bufReader.GetStream().Seek(4, SeekOrigin.Current);
            alignKeys.Add(key, bufReader.ReadInt32());
        }

        int linesInStyle = bufReader.ReadInt32();
        // These sections have fixed 52-, 152- and 784-byte records and are skipped. The 64-bit
        // multiply keeps a large count from overflowing int.
        bufReader.GetStream().Seek(52L * linesInStyle, SeekOrigin.Current);

        int effectsInStyle = bufReader.ReadInt32();
        bufReader.GetStream().Seek(152L * effectsInStyle, SeekOrigin.Current);

        int distortInStyle = bufReader.ReadInt32();
        bufReader.GetStream().Seek(784L * distortInStyle, SeekOrigin.Current);

        int numOfFilterListRecs = bufReader.ReadInt32();
        // Filter records vary in size with version and content. The loop also stops once fewer
        // than 16 bytes remain.
        for (i = 0; i < numOfFilterListRecs && bufReader.GetRemainingBytes() >= 16; i++)
        {
            bufReader.GetStream().Seek(40, SeekOrigin.Current);
            if (docHeader.Version > 1300)
            {
                bufReader.GetStream().Seek(4, SeekOrigin.Current);
            }

            if (docHeader.Version >= 1300)
            {
                int recordSize = bufReader.ReadInt32();
                if (recordSize != 0)
                {
                    // At version 1400 a record size of 0x11 takes 64 bytes instead of 68.
                    if (docHeader.Version == 1400 && recordSize == 0x11)
                    {
                        bufReader.GetStream().Seek(64, SeekOrigin.Current);
                    }
                    else
                    {
                        bufReader.GetStream().Seek(68, SeekOrigin.Current);
                    }
                }
                else
                {
                    bufReader.GetStream().Seek(12, SeekOrigin.Current);
                }
            }
            else
            {
                bufReader.GetStream().Seek(20, SeekOrigin.Current);
                if (docHeader.Version >= 1000)
                {
                    bufReader.GetStream().Seek(8, SeekOrigin.Current);
                }

                if (bufReader.ReadInt32() != 0)
                {
                    bufReader.GetStream().Seek(8, SeekOrigin.Current);
                }

                bufReader.GetStream().Seek(8, SeekOrigin.Current);
            }
        }

        int bulletKeysNumber = bufReader.ReadInt32();
        // A bullet entry is a 4-byte key, 12 skipped bytes and three scaled lengths. At precision
        // 16 that is 4 + 12 + 6 = 22 bytes.
        int bulletNumberLength = 4 + 12 + 3 * (docHeader.Precision == 16 ? 2 : 4);
        // Проверка данных 
        if (bulletKeysNumber > bufReader.GetRemainingBytes() / bulletNumberLength)
        {
            bulletKeysNumber = (int)(bufReader.GetRemainingBytes() / bulletNumberLength);
        }

        Dictionary<int, double> starkeysFirstIndents = new Dictionary<int, double>();
        Dictionary<int, double> bulletKeysRightIndents = new Dictionary<int, double>();
        Dictionary<int, double> bulletKeysLeftIndents = new Dictionary<int, double>();
        for (i = 0; i < bulletKeysNumber; i++)
        {
            int key = bufReader.ReadInt32();
            bufReader.GetStream().Seek(12, SeekOrigin.Current);
            // The three lengths come in the order right, first, left. AddToDictionary lets a later
            // duplicate key win instead of throwing.
            AddToDictionary(bulletKeysRightIndents, key, bufReader.ReadScaledLength(docHeader.Precision));
            AddToDictionary(starkeysFirstIndents, key, bufReader.ReadScaledLength(docHeader.Precision));
            AddToDictionary(bulletKeysLeftIndents, key, bufReader.ReadScaledLength(docHeader.Precision));
        }

        int numOfFT2S = bufReader.ReadInt32();
        long size = 32;
        if (docHeader.Version >= 1300)
        {
            size += 4;
        }

        // A negative product or one larger than maxSize ends parsing with no styles added.
        long skip = size * numOfFT2S;

        if (skip < 0 || skip > maxSize)
        {
            return;
        }

        bufReader.GetStream().Seek(skip, SeekOrigin.Current);

        int special = bufReader.ReadInt32();
        long remain = bufReader.GetRemainingBytes();
        // The 28-byte records get the same range check before they are skipped.
        if (special < 0 || special > (remain / 28))
        {
            return;
        }

        bufReader.GetStream().Seek(28 * special, SeekOrigin.Current);

        try
        {
            bool hasV9Data = false;
            // Only versions above 800 carry the extra 12-byte entries and the fifth value read
            // when count > 1. A retry at 801 takes this path.
            if (docHeader.Version > 800)
            {
                hasV9Data = true;

                int countv9Data = bufReader.ReadInt32();
                remain = bufReader.GetRemainingBytes();
                skip = countv9Data * 12;
                if (skip < 0 || remain < skip)
                {
                    return;
                }

                bufReader.GetStream().Seek(12 * countv9Data, SeekOrigin.Current);
            }

            Dictionary<int, CdrStyleProperties> v = new Dictionary<int, CdrStyleProperties>();
            // Each style property record needs at least 32 bytes, so a short tail ends the loop
            // early.
            for (i = 0; i < fillsNumber && bufReader.GetRemainingBytes() >= 32; i++)
            {
                int count = bufReader.ReadInt32();
                int parent = bufReader.ReadInt32();
                CdrStyleProperties dobject = new CdrStyleProperties();
                dobject.omc(bufReader.ReadInt32());
                bufReader.GetStream().Seek(8, SeekOrigin.Current);

                int n = bufReader.ReadInt32();
                if (docHeader.Version >= 1200)
                {
                    n *= 2;
                }

                // The skipped length n is doubled from version 1200 on, so 10 becomes 20 bytes.
                bufReader.GetStream().Seek(n, SeekOrigin.Current);

                dobject.ome(bufReader.ReadInt32());
                dobject.omg(bufReader.ReadInt32());

                // count sets how many value groups follow. Above 1, four values are read (five
                // with v9 data). Above 2, five more are read.
                if (count > 1)
                {
                    dobject.omi(bufReader.ReadInt32());
                    dobject.omk(bufReader.ReadInt32());
                    dobject.omm(bufReader.ReadInt32());
                    dobject.omo(bufReader.ReadInt32());

                    if (hasV9Data)
                    {
                        dobject.omq(bufReader.ReadInt32());
                    }
                }

                if (count > 2)
                {
                    dobject.oms(bufReader.ReadInt32());
                    dobject.omu(bufReader.ReadInt32());
                    dobject.omw(bufReader.ReadInt32());
                    dobject.omy(bufReader.ReadInt32());
                    dobject.ona(bufReader.ReadInt32());
                }

                dobject.onc(parent);
                // Records are keyed by parent, so a later record with the same parent replaces an
                // earlier one.
                v[parent] = dobject;
            }
            foreach (KeyValuePair<int, CdrStyleProperties> perv in v)
            {
                // A key of 0 means unset, and a key missing from its table is ignored, leaving
                // that CdrStyle property unassigned.
                CdrStyle ccStyle = new CdrStyle();
                int fontKey = perv.Value.omh();
                if (fontKey != 0)
                {
                    if (fontsKeys.ContainsKey(fontKey))
                    {
                        // Font lookup takes two steps: style key to font table index, then font
                        // index to the document font.
                        int intersect = fontsKeys[fontKey];
                        if (docHeader.CdrDocument.Fonts.ContainsKey(intersect))
                        {
                            CdrFont font = docHeader.CdrDocument.Fonts[intersect];
                            ccStyle.FontName = font.FontName;
                            ccStyle.Charset = font.Encoding;
                        }
                    }

                    // The encoding from the style's font table overrides the encoding copied from
                    // the document font.
                    if (fontsEncodings.ContainsKey(fontKey))
                        ccStyle.Charset = fontsEncodings[fontKey];
                    if (sizeFont.ContainsKey(fontKey))
                    {
                        ccStyle.FontSize = sizeFont[fontKey];
                    }
                }

                int alignKey = perv.Value.omj();
                if (alignKey != 0 && alignKeys.ContainsKey(alignKey))
                {
                    ccStyle.Align = alignKeys[alignKey];
                }

                int bulletKeyLeftIndent = perv.Value.omv();
                if (bulletKeyLeftIndent != 0)
                {
                    if (bulletKeysRightIndents.ContainsKey(bulletKeyLeftIndent))
                        ccStyle.RightIndent = bulletKeysRightIndents[bulletKeyLeftIndent];
                    if (starkeysFirstIndents.ContainsKey(bulletKeyLeftIndent))
                        ccStyle.FirstIndent = starkeysFirstIndents[bulletKeyLeftIndent];
                    if (bulletKeysLeftIndents.ContainsKey(bulletKeyLeftIndent))
                        ccStyle.LeftIndent = bulletKeysLeftIndents[bulletKeyLeftIndent];
                }

                int fillKey = perv.Value.omd();
                if (fillKey != 0 && fillKeys.ContainsKey(fillKey))
                {
                    // The Fills indexer throws if the mapped index is absent from the document.
                    // That exception is caught below.
                    ccStyle.Fill = docHeader.CdrDocument.Fills[fillKeys[fillKey]];
                }

                int outlineKey = perv.Value.omf();
                if (outlineKey != 0 && outLinesKeys.ContainsKey(outlineKey))
                {
                    ccStyle.OutLine = docHeader.CdrDocument.OutLines[outLinesKeys[outlineKey]];
                }

                int parentStyleKey = perv.Value.omb();
                if (parentStyleKey != 0)
                {
                    ccStyle.ParentId = parentStyleKey;
                }

                ccStyle.Id = perv.Value.onb();
                // Styles.Add throws on a duplicate id. Inside this try, that leads to the retry at
                // version 800 and is rethrown otherwise.
                docHeader.CdrDocument.Styles.Add(ccStyle.Id, ccStyle);
            }
        }
        catch
        {
            // The version stays at 801 for the rest of the document. A failure on the reread
            // rethrows, because the version is no longer 800.
            if (docHeader.Version == 800)
            {
                docHeader.Version = 801;
                bufReader.GetStream().Seek(startPosition, SeekOrigin.Begin);
                ReadObject(bufReader, docHeader, parentStyle, maxSize);
            }
            else
            {
                throw;
            }
        }
    }

    /// <summary>
    /// Inserts or overwrites, so a repeated key keeps the last value.
    /// </summary>
    private void AddToDictionary(Dictionary<int, double> dictionary, int k, double v)
    {
        if (dictionary.ContainsKey(k))
        {
            dictionary[k] = v;
            return;
        }

        dictionary.Add(k, v);
    }
}
