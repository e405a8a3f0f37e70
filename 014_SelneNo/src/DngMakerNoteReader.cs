/*
 * Walks nested tagged directories in a raw camera file and copies their values into RawData, the
 * loader context and its options. A directory is found through a 32-bit pointer in the last four
 * bytes of its block. Each entry holds a 16-bit tag, a 32-bit length and a 32-bit offset from the
 * block start, and two tag families recurse into nested blocks. Entries are handled in file order,
 * so the wbIndex read from one tag steers how later tags fill the colour multipliers.
 * ApplyIlluminant and UnpackCompressedRows are called from inside this walk.
 */
using System;

using SelneNo.FileFormats.Dng.Decoder;

/// <summary>
/// Reads the maker note records of raw camera files.
/// </summary>
internal sealed class DngMakerNoteReader
{
    /// <summary>
    /// globs is the absolute start of the block, efoff its length and depth the nesting level; the
    /// directory pointer read from the block's last four bytes is also relative to globs.
    /// </summary>
    internal static void ReadDngTags(ref LoaderContext reader, ref RawData data, ref DngDecoderOptions options, long globs, long efoff, int depth)
    {
        // Starts at -1 in every call, recursive ones included. Tag 0x102a sets it and 0x10a9 may
        // remap it, so tags 0x32, 0x10a9 and 0x1030 see a real value only if those tags came
        // earlier in this same directory.
        int wbIndex = -1;
        // XOR keys for the multipliers of tag 0x32; that tag can zero both, after which the XOR
        // leaves values unchanged for the rest of this call.
        ushort[] sorder = { 0x410, 0x45f3 };
        // A second Seek argument of 0 positions absolutely, and 1 is used below for relative
        // skips.
        reader.GetSection().GetStream().Seek(globs + efoff - 4, 0);
        int off = (int)ReaderHelper.ReadUInt32(ref reader) + (int)globs;
        reader.GetSection().GetStream().Seek(off, 0);
        int count = (int)ReaderHelper.ReadUInt16(ref reader);
        // Stops when the entry count or the nesting depth exceeds 127, which also bounds the
        // recursion below.
        if ((count | depth) > 0x7f)
        {
            return;
        }

        while (count-- > 0)
        {
            int tag = (int)ReaderHelper.ReadUInt16(ref reader);
            int len = (int)ReaderHelper.ReadUInt32(ref reader);
            // Position just past the 4-byte offset field, i.e. the next entry; the Seek at the end
            // of the loop returns here whatever a handler reads.
            int nextoff = (int)reader.GetSection().GetStream().GetPosition() + 4;
            // Moves to the entry's value data; tags 0x501c, 0x5029, 0x5813, 0x5814, 0x5817, 0x5834
            // and 0x580e ignore it and use len itself as the value.
            reader.GetSection().GetStream().Seek(globs + ReaderHelper.ReadUInt32(ref reader), 0);
            // The expression equals 0x38 only when the tag's high byte is 0x28 or 0x30; such
            // entries are nested blocks that start at the value position, with len as their
            // length.
            if ((((tag >> 8) + 8 | 8) == 0x38))
            {
                ReadDngTags(ref reader, ref data, ref options, reader.GetSection().GetStream().GetPosition(), len, depth + 1);
            }
            if (tag == 0x810)
            {
                byte[] text = new byte[64];
                reader.GetSection().GetStream().ReadToLength(ref text, 64, 1);
                // All 64 bytes are decoded, so any padding after the text is part of the string
                // passed on.
                data.ImageOtherParameters.SetArtist(System.Text.Encoding.ASCII.GetString(text, 0, text.Length));
            }
            if (tag == 0x80a)
            {
                byte[] text = new byte[64];
                reader.GetSection().GetStream().ReadToLength(ref text, 64, 1);
                data.ImageDataParameters.SetCameraManufacturer(System.Text.Encoding.ASCII.GetString(text, 0, text.Length));
                // Steps back from the end of the 64-byte read so the model starts one byte past
                // the stored manufacturer text: a length of 5 gives a skip of -58, landing 6 bytes
                // after the manufacturer began.
                reader.GetSection().GetStream().Seek(data.ImageDataParameters.CameraManufacturer.Length - 63, 1);
                text = new byte[64];
                reader.GetSection().GetStream().ReadToLength(ref text, 64, 1);
                data.ImageDataParameters.SetModel(System.Text.Encoding.ASCII.GetString(text, 0, text.Length));
            }
            if (tag == 0x1810)
            {
                // Four consecutive 32-bit values; width, height and flip are cut to 16 bits, while
                // the pixel aspect keeps all 32.
                data.GetRawDimensions().SetWidth((ushort)ReaderHelper.ReadUInt32(ref reader));
                data.GetRawDimensions().SetHeight((ushort)ReaderHelper.ReadUInt32(ref reader));
                data.GetRawDimensions().SetPixelAspect(ReaderHelper.ReadUInt32(ref reader));
                data.GetRawDimensions().SetFlip((ushort)ReaderHelper.ReadUInt32(ref reader));
            }
            if (tag == 0x1835)
            {
                reader.GetBlock().SetCompression((uint)ReaderHelper.ReadUInt32(ref reader));
            }
            if (tag == 0x2007)
            {
                // Only records where the value data begins, with len as the thumbnail length;
                // nothing is read here.
                reader.GetSection().SetThumbnailOffset(reader.GetSection().GetStream().GetPosition());
                data.GetThumbnail().SetLength((uint)len);
            }
            if (tag == 0x1818)
            {
                // Both values are base-2 exponents: a stored 3 gives a shutter speed of 2^-3 =
                // 0.125 and an aperture of 2^1.5, which is also copied into the header's ScaleX.
                data.ImageOtherParameters.SetShutterSpeed(ReaderHelper.Power(2f, -ReaderHelper.ReadUInt32(ref reader)));
                data.ImageOtherParameters.SetAperture(ReaderHelper.Power(2f, ReaderHelper.ReadUInt32(ref reader) / 2f));
                data.GetExifData().GetHeader().SetScaleX(data.ImageOtherParameters.Aperture);
            }
            if (tag == 0x102a)
            {
                // Two 16-bit values are summed into one exponent: a sum of 320 gives 2^(10 - 5) *
                // 100 = 3200.
                data.ImageOtherParameters.SetIsoSpeed(ReaderHelper.Power(2f, (ReaderHelper.ReadUInt16(ref reader) + ReaderHelper.ReadUInt16(ref reader)) / 32f - 5f) * 100f);
                data.ImageOtherParameters.SetAperture(ApexToFloat((ushort)ReaderHelper.ReadUInt16(ref reader)));
                data.GetExifData().GetHeader().SetScaleX(data.ImageOtherParameters.Aperture);
                // The cast to short makes the exponent signed, so a stored 96 gives 2^-3 = 0.125,
                // while negative values give speeds above 1.
                data.ImageOtherParameters.SetShutterSpeed(ReaderHelper.Power(2f, -(short)ReaderHelper.ReadUInt16(ref reader) / 32f));
                wbIndex = (int)ReaderHelper.ReadUInt16(ref reader);
                // Indexes above 17 fall back to 0, which lets tag 0x32 later mark multiplier 0 as
                // -1.
                if (wbIndex > 17)
                {
                    wbIndex = 0;
                }
                reader.GetSection().GetStream().Seek(32, 1);
                // When the exponent form exceeds 1,000,000, the 16-bit value after the 32-byte
                // skip is used instead, in tenths.
                if (data.ImageOtherParameters.ShutterSpeed > 1000000.0)
                {
                    data.ImageOtherParameters.SetShutterSpeed(ReaderHelper.ReadUInt16(ref reader) / 10.0f);
                }
            }
            if (tag == 0x102c)
            {
                // The first word selects the layout: above 0x200 the values follow a 118-byte skip
                // and go to slots 2, 3, 0, 1; otherwise they follow a 98-byte skip and go to slots
                // 1, 0, 2, 3.
                if (ReaderHelper.ReadUInt16(ref reader) > 0x200)
                {
                    reader.GetSection().GetStream().Seek(118, 1);
                    for (int c = 0; c < 4; c++)
                    {
                        data.GetColorData().GetMultipliers()[c ^ 2] = ReaderHelper.ReadUInt16(ref reader);
                    }
                }
                else
                {
                    reader.GetSection().GetStream().Seek(98, 1);
                    for (int c = 0; c < 4; c++)
                    {
                        data.GetColorData().GetMultipliers()[c ^ (c >> 1) ^ 1] = ReaderHelper.ReadUInt16(ref reader);
                    }
                }
            }
            if (tag == 0x102d)
            {
                // After a 44-byte skip, four 16-bit values fill the header; when the fourth is not
                // 1, both minimum values are divided by it.
                reader.GetSection().GetStream().Seek(44, 1);
                data.GetExifData().GetHeader().SetObjectHandle((ulong)ReaderHelper.ReadUInt16(ref reader));
                data.GetExifData().GetHeader().SetMinimumY(ReaderHelper.ReadUInt16(ref reader));
                data.GetExifData().GetHeader().SetMinimumX(ReaderHelper.ReadUInt16(ref reader));
                data.GetExifData().GetHeader().SetVisibilityFlag((short)ReaderHelper.ReadUInt16(ref reader));
                if (data.GetExifData().GetHeader().GetVisibilityFlag() != 1)
                {
                    CadHeaderData minimumYHeader = data.GetExifData().GetHeader();
                    minimumYHeader.SetMinimumY(minimumYHeader.GetMinimumY() / data.GetExifData().GetHeader().GetVisibilityFlag());
                    CadHeaderData minimumXHeader = data.GetExifData().GetHeader();
                    minimumXHeader.SetMinimumX(minimumXHeader.GetMinimumX() / data.GetExifData().GetHeader().GetVisibilityFlag());
                }
                data.GetExifData().GetHeader().SetInsertX(ApexToFloat((ushort)ReaderHelper.ReadUInt16(ref reader)));
                data.GetExifData().GetHeader().SetInsertY(ApexToFloat((ushort)ReaderHelper.ReadUInt16(ref reader)));
            }
            if (tag == 0x32)
            {
                // A block of length 0x300 holds reciprocals after a 72-byte skip: each value v
                // becomes 1024 / v in slots 0, 1, 3, 2, so v = 512 gives 2.
                if (len == 0x300)
                {
                    reader.GetSection().GetStream().Seek(72, 1);
                    for (int c = 0; c < 4; c++)
                    {
                        data.GetColorData().GetMultipliers()[c ^ (c >> 1)] = 1024f / ReaderHelper.ReadUInt16(ref reader);
                    }
                    if (wbIndex == 0)
                    {
                        data.GetColorData().GetMultipliers()[0] = -1;
                    }
                }
                else if (data.GetColorData().GetMultipliers()[0] == 0)
                {
                    int index;
                    // Reached only while multiplier 0 is still 0, so values from an earlier tag
                    // are kept; the first word picks the digit table and decides whether the XOR
                    // keys stay in effect.
                    if (ReaderHelper.ReadUInt16(ref reader) == sorder[0])
                    {
                        // When the model contains the literal checked here, the first table is
                        // used. For example, wbIndex 2 in the second table gives 2, plus 2 is 4,
                        // so the seek below skips 78 + 4 * 8 = 110 bytes; indexes past the six
                        // digits give -1 and nothing is read.
                        index = DigitAt(data.ImageDataParameters.Model.IndexOf("600D") > -1 ? "142257" : "142727", wbIndex);
                        if (index >= 0)
                        {
                            index += 2;
                        }
                    }
                    else
                    {
                        index = DigitAt(StringTable.GetString(1522924541), wbIndex);
                        sorder[0] = 0;
                        sorder[1] = 0;
                    }
                    if (index >= 0)
                    {
                        reader.GetSection().GetStream().Seek(78 + index * 8, 1);
                        for (int i = 0; i < 4; i++)
                        {
                            // Each word is XORed with key i & 1 and stored in slots 1, 0, 2, 3.
                            data.GetColorData().GetMultipliers()[i ^ (i >> 1) ^ 1] = ReaderHelper.ReadUInt16(ref reader) ^ sorder[i & 1];
                        }
                        if (wbIndex == 0)
                        {
                            data.GetColorData().GetMultipliers()[0] = -1;
                        }
                    }
                }
            }
            if (tag == 0x10a9)
            {
                // Longer blocks remap wbIndex through a digit table, e.g. 0 becomes 3; the new
                // value also applies to any later tag.
                if (len > 0x42)
                {
                    wbIndex = DigitAt("365x21480", wbIndex);
                }
                if (wbIndex >= 0)
                {
                    // Groups are 8 bytes apart after a 2-byte lead, and slots are filled in the
                    // order 0, 1, 3, 2.
                    reader.GetSection().GetStream().Seek(2 + wbIndex * 8, 1);
                    for (int d = 0; d < 4; d++)
                    {
                        data.GetColorData().GetMultipliers()[d ^ (d >> 1)] = ReaderHelper.ReadUInt16(ref reader);
                    }
                }
            }
            // 0x18040 has bits 6, 15 and 16 set, so only those wbIndex values unpack the curve;
            // with wbIndex -1 the shift count wraps to 31 and the test fails.
            if (tag == 0x1030 && (0x18040 >> wbIndex & 1) > 0)
            {
                UnpackCompressedRows(ref reader, ref data, ref options);
            }
            if (tag == 0x1031)
            {
                // The second and third 16-bit values become the raw width and height.
                long blackBits = ReaderHelper.ReadUInt16(ref reader);
                long maxData = ReaderHelper.ReadUInt16(ref reader);
                data.GetRawDimensions().SetRawWidth((ushort)maxData);
                data.GetRawDimensions().SetRawHeight((ushort)ReaderHelper.ReadUInt16(ref reader));
            }
            if (tag == 0x501c)
            {
                // Only the low 16 bits of len are kept.
                data.ImageOtherParameters.SetIsoSpeed(len & 0xffff);
            }
            if (tag == 0x5029)
            {
                // The high 16 bits become InsertZ and the low byte the line type index; when that
                // index is 2, InsertZ is divided by 32 before it becomes the focal length, e.g.
                // len 0x00320000 gives 50.
                data.GetExifData().GetHeader().SetInsertZ(len >> 16);
                data.GetExifData().GetHeader().SetLineTypeIndex((short)(len & 0xff));
                if (data.GetExifData().GetHeader().GetLineTypeIndex() == 2)
                {
                    data.GetExifData().GetHeader().SetVisibilityFlag(32);
                    CadHeaderData insertHeader = data.GetExifData().GetHeader();
                    insertHeader.SetInsertZ(insertHeader.GetInsertZ() / data.GetExifData().GetHeader().GetVisibilityFlag());
                }
                data.ImageOtherParameters.SetFocalLength(data.GetExifData().GetHeader().GetInsertZ());
            }
            if (tag == 0x5813)
            {
                data.GetColorData().SetFlashUsed(len);
            }
            if (tag == 0x5814)
            {
                data.GetColorData().SetExposureValue(len);
            }
            if (tag == 0x5817)
            {
                data.ImageOtherParameters.SetShotOrder((uint)len);
            }
            if (tag == 0x5834)
            {
                // len is stored as the unique id and then passed on to ApplyIlluminant.
                reader.GetOptions().SetUniqueId((uint)len);
                ApplyIlluminant(ref reader, ref data, ref options, reader.GetOptions().GetUniqueId());
            }
            if (tag == 0x580e)
            {
                data.ImageOtherParameters.SetTimestamp(len);
            }
            if (tag == 0x180e)
            {
                // Unlike tag 0x580e, this tag reads the timestamp from the value data rather than
                // from len.
                data.ImageOtherParameters.SetTimestamp(ReaderHelper.ReadUInt32(ref reader));
            }
            // Without this reset, the next tag, length and offset would be read from wherever the
            // handler stopped.
            reader.GetSection().GetStream().Seek(nextoff, 0);
        }
    }

    /// <summary>
    /// Stores the id as the header's owner handle, then sets ColorIndex, LineWeight and sometimes
    /// VersionMinor by matching the id against fixed lists; the first matching branch wins, e.g.
    /// 2147483649 gives ColorIndex 4 and LineWeight 3.
    /// </summary>
    internal static void ApplyIlluminant(ref LoaderContext aOut, ref RawData aData, ref DngDecoderOptions aContainer, uint aMaxValue)
    {
        aData.GetExifData().GetHeader().SetOwnerHandle(aMaxValue);
        var isSRAW = aMaxValue == 2147483649u || aMaxValue == 2147484020u ||
                     aMaxValue == 2147484210u || aMaxValue == 2147484009u ||
                     aMaxValue == 2147484289u;
        var isMRAW = aMaxValue == 2147484007u || aMaxValue == 2147484040u ||
                     aMaxValue == 2147484181u || aMaxValue == 2147484179u ||
                     aMaxValue == 2147484184u || aMaxValue == 2147484293u ||
                     aMaxValue == 2147484418u || aMaxValue == 2147484265u ||
                     aMaxValue == 2147484452u || aMaxValue == 2147484546u ||
                     aMaxValue == 2147484673u;
        if (isSRAW)
        {
            aData.GetExifData().GetHeader().SetColorIndex(4);
            aData.GetExifData().GetHeader().SetLineWeight(3);
        }
        else if (isMRAW)
        {
            aData.GetExifData().GetHeader().SetColorIndex(2);
            aData.GetExifData().GetHeader().SetLineWeight(3);
        }
        else if (aMaxValue == 2147484465u || aMaxValue == 2147484501u || aMaxValue == 2147484532u)
        {
            aData.GetExifData().GetHeader().SetColorIndex(1);
            aData.GetExifData().GetHeader().SetLineWeight(5);
        }
        else if (aMaxValue == 18087936u || aMaxValue == 23494656u || aMaxValue > 2147483648u)
        {
            // Reached by the two listed ids and by any larger id not matched earlier; 2147483648
            // itself falls to the last branch.
            aData.GetExifData().GetHeader().SetColorIndex(1);
            aData.GetExifData().GetHeader().SetLineWeight(3);
            aData.GetExifData().GetHeader().SetVersionMinor(0);
        }
        else
        {
            // Unmatched ids get 99 for LineWeight and VersionMinor, and ColorIndex is left
            // unchanged.
            aData.GetExifData().GetHeader().SetLineWeight(99);
            aData.GetExifData().GetHeader().SetVersionMinor(99);
        }
    }

    /// <summary>
    /// Decodes an 8 x 8 table of 10- or 12-bit values into the colour curve. Nothing is written
    /// unless the stream holds 0x80008 followed by a non-zero 32-bit word, and other bit depths are
    /// ignored.
    /// </summary>
    internal static void UnpackCompressedRows(ref LoaderContext aIn, ref RawData aData, ref DngDecoderOptions aContainer)
    {
        ushort[] pow = { 0x410, 0x45f3 };
        int bitTarget = 0;
        ulong bitData = 0;
        ReaderHelper.ReadUInt16(ref aIn);
        if (ReaderHelper.ReadUInt32(ref aIn) != 0x80008 || ReaderHelper.ReadUInt32(ref aIn) == 0)
        {
            return;
        }
        int bit = (int)ReaderHelper.ReadUInt16(ref aIn);
        switch (bit)
        {
            case 10:
            case 12:
                {
                    int increment = 0;
                    for (int row = 0; row < 8; row++)
                    {
                        for (int col = 0; col < 8; col++)
                        {
                            if (bitTarget < bit)
                            {
                                // Refills 16 bits at a time, XORing the words alternately with
                                // pow[0] and pow[1]; at most 27 bits are ever pending.
                                bitData = (ulong)(long)((int)bitData << 16) | ((ulong)ReaderHelper.ReadUInt16(ref aIn) ^ pow[increment++ & 1]);
                                bitTarget += 16;
                            }

                            // Takes the next field from the top of the pending bits. At 12 bits
                            // the first cell loads a word (16 pending), leaves 4 and takes the
                            // word's top 12; the second cell loads another word (20 pending),
                            // leaves 8 and takes the low 4 bits of word one with the high 8 of
                            // word two.
                            bitTarget -= bit;
                            aData.GetColorData().GetCurve()[row, col] = (ushort)((bitData >> bitTarget) & (ulong)~(-1 << bit));
                        }
                    }

                    break;
                }
        }
    }

    /// <summary>
    /// Returns the character code minus 48, which is the digit's value for '0' to '9', or -1 for a
    /// null table or a position outside it, e.g. ("142727", 2) gives 2 and position 6 gives -1.
    /// </summary>
    private static int DigitAt(string table, int position)
    {
        if (table == null || position < 0 || position >= table.Length)
        {
            return -1;
        }

        return table[position] - 48;
    }

    /// <summary>
    /// Treats the value as 2^(val / 64), so 128 gives 4, while 0xffe0 and 0x7fff both give 0.
    /// </summary>
    internal static float ApexToFloat(ushort val)
    {
        if (val == 0xffe0 || val == 0x7fff)
        {
            return 0;
        }

        return ReaderHelper.Power(2f, val / 64.0f);
    }
}
