/*
 * Parses one entity record from a binary header reader into a ParameterBlock and attaches the
 * parsed block to the element on top of a stack. ReadEntity and ProcessEntity both accept only the
 * ParameterBlock kind that CreateElement creates. ReadEntity first reads two pairs of 32-bit flag
 * words. Most later fields are present only when their bit is set in both words of a pair, and
 * nested flag values read along the way gate further fields. The value from GetIndex picks between
 * layouts: some fields are read only at or above given indexes, and below others a fixed value is
 * stored without reading. The count methods at the top give the lengths of the arrays ReadEntity
 * allocates.
 */
using System;
internal sealed class EntityStateDeserializer : CodecBase4
{
    /// <summary>
    /// PrimaryFlagWords through PayloadBytesB return fixed lengths for the arrays ReadEntity
    /// allocates. ReadEntity writes slots 0 and 1 of the two flag arrays directly, so those two
    /// need at least 2. Where a loop runs to the same method, the array is filled completely. Where
    /// the loop count comes from a byte in the stream (RotationValues, ScaleValues, AngularValues,
    /// PayloadBytesA, PayloadBytesB), the method only sets the capacity. A stream count above it
    /// throws inside ReadEntity's try block, so ReadEntity returns false.
    /// </summary>
    internal int PrimaryFlagWords()
    {
        return 2;
    }
    internal int SecondaryFlagWords()
    {
        return 2;
    }
    internal int ExtendedFlagWords()
    {
        return 2;
    }
    internal int PositionComponents()
    {
        return 3;
    }
    internal int RotationValues()
    {
        return 8;
    }
    internal int ScaleValues()
    {
        return 8;
    }
    internal int VelocityValues()
    {
        return 6;
    }
    internal int AngularValues()
    {
        return 8;
    }
    /// <summary>
    /// Caps how many bytes can land in ByteArray01; the number actually copied is ByteValue17 from
    /// the stream.
    /// </summary>
    internal int PayloadBytesA()
    {
        return 8;
    }
    internal int AnimationParams()
    {
        return 4;
    }
    internal int TargetValues()
    {
        return 3;
    }
    internal int OffsetValues()
    {
        return 3;
    }
    internal int ColorValues()
    {
        return 4;
    }
    internal int ParameterValues()
    {
        return 2;
    }
    internal int HandleCount()
    {
        return 4;
    }
    internal int ExtraParamValues()
    {
        return 2;
    }
    internal int LevelValues()
    {
        return 3;
    }
    internal int PayloadBytesB()
    {
        return 8;
    }
    /// <summary>
    /// Returns a fresh ParameterBlock; ReadEntity and ProcessEntity cast their element argument to
    /// this type and return false for anything else.
    /// </summary>
    internal override StyledElement CreateElement()
    {
        return new ParameterBlock();
    }
    /// <summary>
    /// Fills c from a.GetHeader() in strict stream order and returns true when every read succeeds.
    /// Each if-block consumes bytes only when its condition holds, so each condition decides the
    /// offset of everything after it; moving, adding or dropping a block shifts all later fields.
    /// Fields whose condition is false are left at whatever value the block already had.
    /// </summary>
    internal override bool ReadEntity(IRenderState2 a, StyledElement b)
    {
        // A null state throws instead of returning false, and because this check sits outside the
        // try block the exception reaches the caller.
        if (a == null)
            throw new Exception(ResourceStrings2.GetString(-923393497));
        // An element of another type is rejected before anything is read from the header.
        ParameterBlock c = b as ParameterBlock;
        if (c == null)
            return false;
        if (a.GetHeader() == null)
            return false;
        // Everything below runs inside one try. Any exception makes the method return false,
        // including one thrown by a header read or by an index past a fixed array's end, and
        // fields already set on c stay set.
        try
        {
            // Two primary flag words. The second is read only when the first has bit 31 set;
            // otherwise it is stored as 0, so later tests on word [1] see no bits.
            c.SetIntArray01(new int[PrimaryFlagWords()]);
            c.GetIntArray01()[0] = a.GetHeader().ReadInt32();
            // The int is widened to long with sign extension before the mask, so bit 31 of the int
            // is still bit 31 of the long. A first word of 0x80000001 (-2147483647) passes, and a
            // first word of 1 does not.
            if ((c.GetIntArray01()[0] & 2147483648L) != 0L)
            {
                c.GetIntArray01()[1] = a.GetHeader().ReadInt32();
            }
            else
            {
                c.GetIntArray01()[1] = 0;
            }
            // The secondary words follow the primary ones. The second secondary word also depends
            // on bit 31 of the primary first word, not of the secondary one, so both pairs take
            // the same length in the stream.
            c.SetIntArray02(new int[SecondaryFlagWords()]);
            c.GetIntArray02()[0] = a.GetHeader().ReadInt32();
            if ((c.GetIntArray01()[0] & 2147483648L) != 0L)
            {
                c.GetIntArray02()[1] = a.GetHeader().ReadInt32();
            }
            else
            {
                c.GetIntArray02()[1] = 0;
            }
            // Mask 12288 covers bits 12 and 13, and 786432 covers bits 18 and 19. These two tests
            // look only at the primary first word, and each reads one byte when either bit of its
            // pair is set there.
            if ((c.GetIntArray01()[0] & 12288L) != 0L)
            {
                c.SetByteValue01(a.GetHeader().ReadBytes(1)[0]);
            }
            if ((c.GetIntArray01()[0] & 786432L) != 0L)
            {
                c.SetByteValue02(a.GetHeader().ReadBytes(1)[0]);
            }
            // From here most tests AND the primary and secondary words together, so a field is
            // present only when its bit is set in both. For bit 21 with a primary word of
            // 0x00200000 and a secondary word of 0, nothing is read.
            if ((c.GetIntArray01()[0] & c.GetIntArray02()[0] & 2097152L) != 0L)
            {
                c.SetIntValue02(a.GetHeader().ReadInt32());
            }
            // Bit 20 in both first words gates IntValue03 and IntValue04 and the nested values
            // read from them.
            if ((c.GetIntArray01()[0] & c.GetIntArray02()[0] & 1048576L) != 0L)
            {
                c.SetIntValue03(a.GetHeader().ReadInt32());
            }
            // IntValue04 is read right after IntValue03 under the same test, so the pair is
            // consumed together.
            if ((c.GetIntArray01()[0] & c.GetIntArray02()[0] & 1048576L) != 0L)
            {
                c.SetIntValue04(a.GetHeader().ReadInt32());
            }
            // IntValue05 and the whole short-value section need bit 2 set in both IntValue03 and
            // IntValue04, as well as bit 20 in both first words.
            if ((c.GetIntArray01()[0] & c.GetIntArray02()[0] & 1048576L) != 0L && (c.GetIntValue03() & c.GetIntValue04() & 4) != 0)
            {
                c.SetIntValue05(a.GetHeader().ReadInt32());
            }
            if ((c.GetIntArray01()[0] & c.GetIntArray02()[0] & 1048576L) != 0L && (c.GetIntValue03() & c.GetIntValue04() & 4) != 0)
            {
                // Index 1105 or lower takes a layout that reads only IntValue06 and derives the
                // thirty-six short fields from bits. Higher indexes read the shorts from the
                // stream.
                if (a.GetIndex() <= 1105)
                {
                    c.SetIntValue06(a.GetHeader().ReadInt32());
                    // Each short pair is set from one mask. The first short becomes -1 when
                    // IntValue05 has the bit, and the second becomes -1 only when IntValue06 has
                    // it too; otherwise 0. Mask 4097 is bits 0 and 12, so with IntValue05 = 4097
                    // and IntValue06 = 1, ShortValue01 and ShortValue02 are both -1.
                    if ((c.GetIntValue05() & 4097L) != 0L)
                    {
                        c.SetShortValue01(-1);
                        if ((c.GetIntValue06() & 4097L) != 0L)
                        {
                            c.SetShortValue02(-1);
                        }
                        else
                        {
                            c.SetShortValue02(0);
                        }
                    }
                    else
                    {
                        // When IntValue05 lacks the bit, both shorts are cleared whatever
                        // IntValue06 holds.
                        c.SetShortValue02(0);
                        c.SetShortValue01(0);
                    }
                    // The remaining pairs follow the same rule with their own masks. Nothing is
                    // read inside these blocks, so their order does not affect the stream.
                    if ((c.GetIntValue05() & 8192L) != 0L)
                    {
                        c.SetShortValue17(-1);
                        if ((c.GetIntValue06() & 8192L) != 0L)
                        {
                            c.SetShortValue18(-1);
                        }
                        else
                        {
                            c.SetShortValue18(0);
                        }
                    }
                    else
                    {
                        c.SetShortValue18(0);
                        c.SetShortValue17(0);
                    }
                    if ((c.GetIntValue05() & 2L) != 0L)
                    {
                        c.SetShortValue03(-1);
                        if ((c.GetIntValue06() & 2L) != 0L)
                        {
                            c.SetShortValue04(-1);
                        }
                        else
                        {
                            c.SetShortValue04(0);
                        }
                    }
                    else
                    {
                        c.SetShortValue04(0);
                        c.SetShortValue03(0);
                    }
                    if ((c.GetIntValue05() & 4L) != 0L)
                    {
                        c.SetShortValue05(-1);
                        if ((c.GetIntValue06() & 4L) != 0L)
                        {
                            c.SetShortValue06(-1);
                        }
                        else
                        {
                            c.SetShortValue06(0);
                        }
                    }
                    else
                    {
                        c.SetShortValue06(0);
                        c.SetShortValue05(0);
                    }
                    if ((c.GetIntValue05() & 16L) != 0L)
                    {
                        c.SetShortValue09(-1);
                        if ((c.GetIntValue06() & 16L) != 0L)
                        {
                            c.SetShortValue10(-1);
                        }
                        else
                        {
                            c.SetShortValue10(0);
                        }
                    }
                    else
                    {
                        c.SetShortValue10(0);
                        c.SetShortValue09(0);
                    }
                    if ((c.GetIntValue05() & 8L) != 0L)
                    {
                        c.SetShortValue07(-1);
                        if ((c.GetIntValue06() & 8L) != 0L)
                        {
                            c.SetShortValue08(-1);
                        }
                        else
                        {
                            c.SetShortValue08(0);
                        }
                    }
                    else
                    {
                        c.SetShortValue08(0);
                        c.SetShortValue07(0);
                    }
                    if ((c.GetIntValue05() & 16384L) != 0L)
                    {
                        c.SetShortValue19(-1);
                        if ((c.GetIntValue06() & 16384L) != 0L)
                        {
                            c.SetShortValue20(-1);
                        }
                        else
                        {
                            c.SetShortValue20(0);
                        }
                    }
                    else
                    {
                        c.SetShortValue20(0);
                        c.SetShortValue19(0);
                    }
                    if ((c.GetIntValue05() & 32L) != 0L)
                    {
                        c.SetShortValue11(-1);
                        if ((c.GetIntValue06() & 32L) != 0L)
                        {
                            c.SetShortValue12(-1);
                        }
                        else
                        {
                            c.SetShortValue12(0);
                        }
                    }
                    else
                    {
                        c.SetShortValue12(0);
                        c.SetShortValue11(0);
                    }
                    if ((c.GetIntValue05() & 1024L) != 0L)
                    {
                        c.SetShortValue13(-1);
                        if ((c.GetIntValue06() & 1024L) != 0L)
                        {
                            c.SetShortValue14(-1);
                        }
                        else
                        {
                            c.SetShortValue14(0);
                        }
                    }
                    else
                    {
                        c.SetShortValue14(0);
                        c.SetShortValue13(0);
                    }
                    if ((c.GetIntValue05() & 65536L) != 0L)
                    {
                        c.SetShortValue21(-1);
                        if ((c.GetIntValue06() & 65536L) != 0L)
                        {
                            c.SetShortValue22(-1);
                        }
                        else
                        {
                            c.SetShortValue22(0);
                        }
                    }
                    else
                    {
                        c.SetShortValue22(0);
                        c.SetShortValue21(0);
                    }
                    if ((c.GetIntValue05() & 131072L) != 0L)
                    {
                        c.SetShortValue23(-1);
                        if ((c.GetIntValue06() & 131072L) != 0L)
                        {
                            c.SetShortValue24(-1);
                        }
                        else
                        {
                            c.SetShortValue24(0);
                        }
                    }
                    else
                    {
                        c.SetShortValue24(0);
                        c.SetShortValue23(0);
                    }
                    if ((c.GetIntValue05() & 16777216L) != 0L)
                    {
                        c.SetShortValue27(-1);
                        if ((c.GetIntValue06() & 16777216L) != 0L)
                        {
                            c.SetShortValue28(-1);
                        }
                        else
                        {
                            c.SetShortValue28(0);
                        }
                    }
                    else
                    {
                        c.SetShortValue28(0);
                        c.SetShortValue27(0);
                    }
                    if ((c.GetIntValue05() & 262144L) != 0L)
                    {
                        c.SetShortValue25(-1);
                        if ((c.GetIntValue06() & 262144L) != 0L)
                        {
                            c.SetShortValue26(-1);
                        }
                        else
                        {
                            c.SetShortValue26(0);
                        }
                    }
                    else
                    {
                        c.SetShortValue26(0);
                        c.SetShortValue25(0);
                    }
                    if ((c.GetIntValue05() & 524288L) != 0L)
                    {
                        c.SetShortValue29(-1);
                        if ((c.GetIntValue06() & 524288L) != 0L)
                        {
                            c.SetShortValue30(-1);
                        }
                        else
                        {
                            c.SetShortValue30(0);
                        }
                    }
                    else
                    {
                        c.SetShortValue30(0);
                        c.SetShortValue29(0);
                    }
                    if ((c.GetIntValue05() & 2048L) != 0L)
                    {
                        c.SetShortValue15(-1);
                        if ((c.GetIntValue06() & 2048L) != 0L)
                        {
                            c.SetShortValue16(-1);
                        }
                        else
                        {
                            c.SetShortValue16(0);
                        }
                    }
                    else
                    {
                        c.SetShortValue16(0);
                        c.SetShortValue15(0);
                    }
                    if ((c.GetIntValue05() & 2097152L) != 0L)
                    {
                        c.SetShortValue31(-1);
                        if ((c.GetIntValue06() & 2097152L) != 0L)
                        {
                            c.SetShortValue32(-1);
                        }
                        else
                        {
                            c.SetShortValue32(0);
                        }
                    }
                    else
                    {
                        c.SetShortValue32(0);
                        c.SetShortValue31(0);
                    }
                    if ((c.GetIntValue05() & 4194304L) != 0L)
                    {
                        c.SetShortValue33(-1);
                        if ((c.GetIntValue06() & 4194304L) != 0L)
                        {
                            c.SetShortValue34(-1);
                        }
                        else
                        {
                            c.SetShortValue34(0);
                        }
                    }
                    else
                    {
                        c.SetShortValue34(0);
                        c.SetShortValue33(0);
                    }
                    if ((c.GetIntValue05() & 1048576L) != 0L)
                    {
                        c.SetShortValue35(-1);
                        if ((c.GetIntValue06() & 1048576L) != 0L)
                        {
                            c.SetShortValue36(-1);
                        }
                        else
                        {
                            c.SetShortValue36(0);
                        }
                    }
                    else
                    {
                        c.SetShortValue36(0);
                        c.SetShortValue35(0);
                    }
                }
                else
                {
                    // Higher indexes read IntValue06 and then, for each set bit, two Int16 values
                    // in the order of the blocks below. In this layout the shorts depend only on
                    // IntValue06.
                    c.SetIntValue06(a.GetHeader().ReadInt32());
                    if ((c.GetIntValue06() & 4097L) != 0L)
                    {
                        // Each mask gates a pair of shorts tested twice with the same condition.
                        // With IntValue06 = 4097, ShortValue01 and ShortValue02 are both read,
                        // four bytes in all.
                        c.SetShortValue01(a.GetHeader().ReadInt16());
                    }
                    if ((c.GetIntValue06() & 4097L) != 0L)
                    {
                        c.SetShortValue02(a.GetHeader().ReadInt16());
                    }
                    if ((c.GetIntValue06() & 8192L) != 0L)
                    {
                        c.SetShortValue17(a.GetHeader().ReadInt16());
                    }
                    if ((c.GetIntValue06() & 8192L) != 0L)
                    {
                        c.SetShortValue18(a.GetHeader().ReadInt16());
                    }
                    if ((c.GetIntValue06() & 2L) != 0L)
                    {
                        c.SetShortValue03(a.GetHeader().ReadInt16());
                    }
                    if ((c.GetIntValue06() & 2L) != 0L)
                    {
                        c.SetShortValue04(a.GetHeader().ReadInt16());
                    }
                    if ((c.GetIntValue06() & 4L) != 0L)
                    {
                        c.SetShortValue05(a.GetHeader().ReadInt16());
                    }
                    if ((c.GetIntValue06() & 4L) != 0L)
                    {
                        c.SetShortValue06(a.GetHeader().ReadInt16());
                    }
                    if ((c.GetIntValue06() & 16L) != 0L)
                    {
                        c.SetShortValue09(a.GetHeader().ReadInt16());
                    }
                    if ((c.GetIntValue06() & 16L) != 0L)
                    {
                        c.SetShortValue10(a.GetHeader().ReadInt16());
                    }
                    if ((c.GetIntValue06() & 8L) != 0L)
                    {
                        c.SetShortValue07(a.GetHeader().ReadInt16());
                    }
                    if ((c.GetIntValue06() & 8L) != 0L)
                    {
                        c.SetShortValue08(a.GetHeader().ReadInt16());
                    }
                    if ((c.GetIntValue06() & 16384L) != 0L)
                    {
                        c.SetShortValue19(a.GetHeader().ReadInt16());
                    }
                    if ((c.GetIntValue06() & 16384L) != 0L)
                    {
                        c.SetShortValue20(a.GetHeader().ReadInt16());
                    }
                    if ((c.GetIntValue06() & 32L) != 0L)
                    {
                        c.SetShortValue11(a.GetHeader().ReadInt16());
                    }
                    if ((c.GetIntValue06() & 32L) != 0L)
                    {
                        c.SetShortValue12(a.GetHeader().ReadInt16());
                    }
                    if ((c.GetIntValue06() & 1024L) != 0L)
                    {
                        c.SetShortValue13(a.GetHeader().ReadInt16());
                    }
                    if ((c.GetIntValue06() & 1024L) != 0L)
                    {
                        c.SetShortValue14(a.GetHeader().ReadInt16());
                    }
                    if ((c.GetIntValue06() & 65536L) != 0L)
                    {
                        c.SetShortValue21(a.GetHeader().ReadInt16());
                    }
                    if ((c.GetIntValue06() & 65536L) != 0L)
                    {
                        c.SetShortValue22(a.GetHeader().ReadInt16());
                    }
                    if ((c.GetIntValue06() & 131072L) != 0L)
                    {
                        c.SetShortValue23(a.GetHeader().ReadInt16());
                    }
                    if ((c.GetIntValue06() & 131072L) != 0L)
                    {
                        c.SetShortValue24(a.GetHeader().ReadInt16());
                    }
                    // Pair 27/28 is read for bit 24, and below index 1555 also for bit 20. Bit 20
                    // also gates pair 35/36 further down. At index 1300 with IntValue06 = 1048576,
                    // the stream therefore holds four shorts: ShortValue27, ShortValue28,
                    // ShortValue35 and ShortValue36.
                    if ((c.GetIntValue06() & 16777216L) != 0L || a.GetIndex() < 1555 && (c.GetIntValue06() & 1048576L) != 0L)
                    {
                        c.SetShortValue27(a.GetHeader().ReadInt16());
                    }
                    if ((c.GetIntValue06() & 16777216L) != 0L || a.GetIndex() < 1555 && (c.GetIntValue06() & 1048576L) != 0L)
                    {
                        c.SetShortValue28(a.GetHeader().ReadInt16());
                    }
                    if ((c.GetIntValue06() & 262144L) != 0L)
                    {
                        c.SetShortValue25(a.GetHeader().ReadInt16());
                    }
                    if ((c.GetIntValue06() & 262144L) != 0L)
                    {
                        c.SetShortValue26(a.GetHeader().ReadInt16());
                    }
                    if ((c.GetIntValue06() & 524288L) != 0L)
                    {
                        c.SetShortValue29(a.GetHeader().ReadInt16());
                    }
                    if ((c.GetIntValue06() & 524288L) != 0L)
                    {
                        c.SetShortValue30(a.GetHeader().ReadInt16());
                    }
                    if ((c.GetIntValue06() & 2048L) != 0L)
                    {
                        c.SetShortValue15(a.GetHeader().ReadInt16());
                    }
                    if ((c.GetIntValue06() & 2048L) != 0L)
                    {
                        c.SetShortValue16(a.GetHeader().ReadInt16());
                    }
                    // Pair 31/32 is in the stream only from index 1550. Below that, bit 21 sets
                    // both to 511 without consuming bytes, and with the bit clear they keep their
                    // earlier values.
                    if ((c.GetIntValue06() & 2097152L) != 0L)
                    {
                        if (a.GetIndex() >= 1550)
                        {
                            c.SetShortValue31(a.GetHeader().ReadInt16());
                        }
                        else
                        {
                            c.SetShortValue31(511);
                        }
                    }
                    if ((c.GetIntValue06() & 2097152L) != 0L)
                    {
                        if (a.GetIndex() >= 1550)
                        {
                            c.SetShortValue32(a.GetHeader().ReadInt16());
                        }
                        else
                        {
                            c.SetShortValue32(511);
                        }
                    }
                    // Pairs 33/34 (bit 22) and 35/36 (bit 20) use the same scheme with threshold
                    // 1220.
                    if ((c.GetIntValue06() & 4194304L) != 0L)
                    {
                        if (a.GetIndex() >= 1220)
                        {
                            c.SetShortValue33(a.GetHeader().ReadInt16());
                        }
                        else
                        {
                            c.SetShortValue33(511);
                        }
                    }
                    if ((c.GetIntValue06() & 4194304L) != 0L)
                    {
                        if (a.GetIndex() >= 1220)
                        {
                            c.SetShortValue34(a.GetHeader().ReadInt16());
                        }
                        else
                        {
                            c.SetShortValue34(511);
                        }
                    }
                    if ((c.GetIntValue06() & 1048576L) != 0L)
                    {
                        if (a.GetIndex() >= 1220)
                        {
                            c.SetShortValue35(a.GetHeader().ReadInt16());
                        }
                        else
                        {
                            c.SetShortValue35(511);
                        }
                    }
                    if ((c.GetIntValue06() & 1048576L) != 0L)
                    {
                        if (a.GetIndex() >= 1220)
                        {
                            c.SetShortValue36(a.GetHeader().ReadInt16());
                        }
                        else
                        {
                            c.SetShortValue36(511);
                        }
                    }
                }
            }
            // Bit 20 in both first words plus bit 27 in both IntValue03 and IntValue04 brings two
            // more ints. IntValue03 and IntValue04 are only read under bit 20; without it they
            // hold whatever the block already had.
            if ((c.GetIntArray01()[0] & c.GetIntArray02()[0] & 1048576L) != 0L && (c.GetIntValue03() & c.GetIntValue04() & 134217728) != 0)
            {
                c.SetIntValue07(a.GetHeader().ReadInt32());
                c.SetIntValue08(a.GetHeader().ReadInt32());
            }
            int i, j, k;
            // Bit 22 in both first words brings ExtendedFlagWords() (2) ints into a new
            // IntArray03; otherwise IntArray03 is not reassigned.
            if ((c.GetIntArray01()[0] & c.GetIntArray02()[0] & 4194304L) != 0L)
            {
                c.SetIntArray03(new int[ExtendedFlagWords()]);
                for (k = 0; k < ExtendedFlagWords(); k++)
                {
                    c.GetIntArray03()[k] = a.GetHeader().ReadInt32();
                }
            }
            // The stream order here does not follow the field numbering: IntValue01 comes after
            // IntArray03. Match offsets by the code order, not the names.
            if ((c.GetIntArray01()[0] & c.GetIntArray02()[0] & 131072L) != 0L)
            {
                c.SetIntValue01(a.GetHeader().ReadInt32());
            }
            // Bit 30 of the first words and bit 17 of the second words each bring one single.
            if ((c.GetIntArray01()[0] & c.GetIntArray02()[0] & 1073741824L) != 0L)
            {
                c.SetFloatValue12(a.GetHeader().ReadSingle());
            }
            if ((c.GetIntArray01()[1] & c.GetIntArray02()[1] & 131072L) != 0L)
            {
                c.SetFloatValue13(a.GetHeader().ReadSingle());
            }
            // Bit 23 brings two bytes, and a further int follows only when both bytes have bit 0
            // set.
            if ((c.GetIntArray01()[0] & c.GetIntArray02()[0] & 8388608L) != 0L)
            {
                c.SetByteValue03(a.GetHeader().ReadBytes(1)[0]);
                c.SetByteValue04(a.GetHeader().ReadBytes(1)[0]);
                if ((c.GetByteValue03() & c.GetByteValue04() & 1L) != 0L)
                {
                    c.SetIntValue09(a.GetHeader().ReadInt32());
                }
            }
            int m;
            // Bit 24 starts a variable-width flag value: one byte, a second byte when bit 7 is
            // set, and a further 16 bits when bit 15 is then set. A first byte of 0x85 and a
            // second of 0x80 give 0x8085, which has bit 15 set, so a UInt16 is read and shifted
            // into bits 16 to 31.
            if ((c.GetIntArray01()[0] & c.GetIntArray02()[0] & 16777216L) != 0L)
            {
                c.SetIntValue10(a.GetHeader().ReadBytes(1)[0]);
                if ((c.GetIntValue10() & 128L) != 0L)
                {
                    c.SetIntValue10(c.GetIntValue10() | a.GetHeader().ReadBytes(1)[0] << 8);
                }
                if ((c.GetIntValue10() & 32768L) != 0L)
                {
                    // A UInt16 with its top bit set, shifted left 16, makes IntValue10 negative.
                    // The tests that follow check only bits 2 to 20, which the sign does not
                    // change.
                    c.SetIntValue10(c.GetIntValue10() | a.GetHeader().ReadUInt16() << 16);
                }
                if ((c.GetIntValue10() & 4L) != 0L)
                {
                    c.SetIntValue11(a.GetHeader().ReadInt32());
                }
                if ((c.GetIntValue10() & 16L) != 0L)
                {
                    c.SetFloatValue01(a.GetHeader().ReadSingle());
                }
                if ((c.GetIntValue10() & 8L) != 0L)
                {
                    c.SetFloatValue02(a.GetHeader().ReadSingle());
                }
                // Bit 16 of IntValue10 brings PositionComponents() (3) singles.
                if ((c.GetIntValue10() & 65536L) != 0L)
                {
                    c.SetFloatArray01(new float[PositionComponents()]);
                    for (m = 0; m < PositionComponents(); m++)
                    {
                        c.GetFloatArray01()[m] = a.GetHeader().ReadSingle();
                    }
                }
                if ((c.GetIntValue10() & 131072L) != 0L)
                {
                    c.SetFloatValue03(a.GetHeader().ReadSingle());
                }
                // The byte after FloatValue03 is present only when that float is not -1. The
                // comparison against float.Epsilon treats values within that distance of -1 as -1.
                if ((c.GetIntValue10() & 131072L) != 0L && Math.Abs(c.GetFloatValue03() - (-1f)) > float.Epsilon)
                {
                    c.SetByteValue05(a.GetHeader().ReadBytes(1)[0]);
                }
                // Bit 20 of IntValue10 closes this section with one byte.
                if ((c.GetIntValue10() & 1048576L) != 0L)
                {
                    c.SetByteValue06(a.GetHeader().ReadBytes(1)[0]);
                }
            }
            // Mask 402653184 is bits 27 and 28, tested on the primary first word alone. Either bit
            // starts this section, while each field inside also needs its bit in both first words.
            if ((c.GetIntArray01()[0] & 402653184L) != 0L)
            {
                // IntValue16 uses the same one-or-two byte scheme as IntValue10.
                c.SetIntValue16(a.GetHeader().ReadBytes(1)[0]);
                if ((c.GetIntValue16() & 128L) != 0L)
                {
                    c.SetIntValue16(c.GetIntValue16() | a.GetHeader().ReadBytes(1)[0] << 8);
                }
                // IntValue17 gets its second byte when IntValue16, not IntValue17, has bit 7 set,
                // so both values take the same number of bytes. With first bytes of 0x81 and 0x01,
                // each gains a second byte.
                c.SetIntValue17(a.GetHeader().ReadBytes(1)[0]);
                if ((c.GetIntValue16() & 128L) != 0L)
                {
                    c.SetIntValue17(c.GetIntValue17() | a.GetHeader().ReadBytes(1)[0] << 8);
                }
                // Each field below needs its bit set in both IntValue16 and IntValue17, plus bit
                // 27 or 28 in both first words depending on the field. For example, IntValue20
                // needs bit 28 and mask 16 (bit 4).
                if ((c.GetIntArray01()[0] & c.GetIntArray02()[0] & 134217728L) != 0L && (c.GetIntValue16() & c.GetIntValue17() & 1L) != 0L)
                {
                    c.SetIntValue18(a.GetHeader().ReadInt32());
                }
                if ((c.GetIntArray01()[0] & c.GetIntArray02()[0] & 134217728L) != 0L && (c.GetIntValue16() & c.GetIntValue17() & 2L) != 0L)
                {
                    c.SetIntValue19(a.GetHeader().ReadInt32());
                }
                if ((c.GetIntArray01()[0] & c.GetIntArray02()[0] & 268435456L) != 0L && (c.GetIntValue16() & c.GetIntValue17() & 16L) != 0L)
                {
                    c.SetIntValue20(a.GetHeader().ReadInt32());
                }
                if ((c.GetIntArray01()[0] & c.GetIntArray02()[0] & 268435456L) != 0L && (c.GetIntValue16() & c.GetIntValue17() & 32L) != 0L)
                {
                    c.SetIntValue21(a.GetHeader().ReadInt32());
                }
                if ((c.GetIntArray01()[0] & c.GetIntArray02()[0] & 268435456L) != 0L && (c.GetIntValue16() & c.GetIntValue17() & 1024L) != 0L)
                {
                    c.SetFloatValue05(a.GetHeader().ReadSingle());
                }
                if ((c.GetIntArray01()[0] & c.GetIntArray02()[0] & 268435456L) != 0L && (c.GetIntValue16() & c.GetIntValue17() & 256L) != 0L)
                {
                    c.SetFloatValue06(a.GetHeader().ReadSingle());
                }
                if ((c.GetIntArray01()[0] & c.GetIntArray02()[0] & 268435456L) != 0L && (c.GetIntValue16() & c.GetIntValue17() & 512L) != 0L)
                {
                    c.SetFloatValue07(a.GetHeader().ReadSingle());
                }
                if ((c.GetIntArray01()[0] & c.GetIntArray02()[0] & 268435456L) != 0L && (c.GetIntValue16() & c.GetIntValue17() & 64L) != 0L)
                {
                    c.SetFloatValue08(a.GetHeader().ReadSingle());
                }
                if ((c.GetIntArray01()[0] & c.GetIntArray02()[0] & 134217728L) != 0L && (c.GetIntValue16() & c.GetIntValue17() & 4096L) != 0L)
                {
                    c.SetFloatValue09(a.GetHeader().ReadSingle());
                }
                if ((c.GetIntArray01()[0] & c.GetIntArray02()[0] & 134217728L) != 0L && (c.GetIntValue16() & c.GetIntValue17() & 8L) != 0L)
                {
                    c.SetFloatValue10(a.GetHeader().ReadSingle());
                }
                if ((c.GetIntArray01()[0] & c.GetIntArray02()[0] & 134217728L) != 0L && (c.GetIntValue16() & c.GetIntValue17() & 8192L) != 0L)
                {
                    c.SetFloatValue11(a.GetHeader().ReadSingle());
                }
            }
            int n, p, q, r;
            // Bit 26 in both first words brings IntValue12 and IntValue13. Some fields below test
            // IntValue12 alone and others need the bit in both, so keep each mask with its own
            // test.
            if ((c.GetIntArray01()[0] & c.GetIntArray02()[0] & 67108864L) != 0L)
            {
                c.SetIntValue12(a.GetHeader().ReadInt32());
                c.SetIntValue13(a.GetHeader().ReadInt32());
                // Bit 19 of IntValue12 alone brings ByteValue07.
                if ((c.GetIntValue12() & 524288L) != 0L)
                {
                    c.SetByteValue07(a.GetHeader().ReadBytes(1)[0]);
                }
                if ((c.GetIntValue12() & c.GetIntValue13() & 128L) != 0L)
                {
                    c.SetFloatArray04(new float[VelocityValues()]);
                    for (n = 0; n < VelocityValues(); n++)
                    {
                        c.GetFloatArray04()[n] = a.GetHeader().ReadSingle();
                    }
                }
                if ((c.GetIntValue12() & c.GetIntValue13() & 65536L) != 0L)
                {
                    c.SetByteValue13(a.GetHeader().ReadBytes(1)[0]);
                }
                if ((c.GetIntValue12() & c.GetIntValue13() & 65536L) != 0L)
                {
                    c.SetFloatArray05(new float[AngularValues()]);
                    // The loop count is ByteValue13, read just above under the same condition. The
                    // array has AngularValues() (8) slots, so a count of 9 or more throws and
                    // ReadEntity returns false; a count below 8 leaves the trailing slots at 0.
                    for (p = 0; p < c.GetByteValue13(); p++)
                    {
                        c.GetFloatArray05()[p] = a.GetHeader().ReadSingle();
                    }
                }
                if ((c.GetIntValue12() & c.GetIntValue13() & 2048L) != 0L)
                {
                    c.SetByteValue11(a.GetHeader().ReadBytes(1)[0]);
                }
                if ((c.GetIntValue12() & c.GetIntValue13() & 131072L) != 0L)
                {
                    c.SetByteValue15(a.GetHeader().ReadBytes(1)[0]);
                }
                if ((c.GetIntValue12() & c.GetIntValue13() & 8192L) != 0L)
                {
                    c.SetIntValue15(a.GetHeader().ReadInt32());
                }
                if ((c.GetIntValue12() & 1024L) != 0L)
                {
                    c.SetIntValue14(a.GetHeader().ReadInt32());
                }
                if ((c.GetIntValue12() & 4096L) != 0L)
                {
                    c.SetByteValue12(a.GetHeader().ReadBytes(1)[0]);
                }
                if ((c.GetIntValue12() & 256L) != 0L)
                {
                    c.SetByteValue08(a.GetHeader().ReadBytes(1)[0]);
                }
                // Bits 8 and 9 of IntValue12 alone each bring a count byte, followed by that many
                // singles. The singles go into the RotationValues() and ScaleValues() arrays
                // respectively, under the same bound as above.
                if ((c.GetIntValue12() & 256L) != 0L)
                {
                    c.SetFloatArray02(new float[RotationValues()]);
                    for (q = 0; q < c.GetByteValue08(); q++)
                    {
                        c.GetFloatArray02()[q] = a.GetHeader().ReadSingle();
                    }
                }
                if ((c.GetIntValue12() & 512L) != 0L)
                {
                    c.SetByteValue09(a.GetHeader().ReadBytes(1)[0]);
                }
                if ((c.GetIntValue12() & 512L) != 0L)
                {
                    c.SetFloatArray03(new float[ScaleValues()]);
                    for (r = 0; r < c.GetByteValue09(); r++)
                    {
                        c.GetFloatArray03()[r] = a.GetHeader().ReadSingle();
                    }
                }
                // From index 908, bit 9 of IntValue12 also brings ByteValue10 after the scale
                // values.
                if ((c.GetIntValue12() & 512L) != 0L && a.GetIndex() >= 908)
                {
                    c.SetByteValue10(a.GetHeader().ReadBytes(1)[0]);
                }
                // This section ends with bit 15, which must be set in both IntValue12 and
                // IntValue13.
                if ((c.GetIntValue12() & c.GetIntValue13() & 32768L) != 0L)
                {
                    c.SetByteValue14(a.GetHeader().ReadBytes(1)[0]);
                }
            }
            int s, u, v, w, x, y, z;
            // From here the sections test the second words of both pairs.
            if ((c.GetIntArray01()[1] & c.GetIntArray02()[1] & 1L) != 0L)
            {
                // Bit 0 in both second words brings a flag byte. Its bits 0 and 1 each bring a
                // length byte, followed by that many payload bytes.
                c.SetByteValue16(a.GetHeader().ReadBytes(1)[0]);
                if ((c.GetByteValue16() & 1) != 0)
                {
                    c.SetByteValue17(a.GetHeader().ReadBytes(1)[0]);
                }
                if ((c.GetByteValue16() & 1) != 0)
                {
                    c.SetByteArray01(new byte[PayloadBytesA()]);
                    // ByteValue17 bytes are requested in one call and copied into a
                    // PayloadBytesA() (8) array; a length above 8 throws on the copy.
                    byte[] array = a.GetHeader().ReadBytes(c.GetByteValue17());
                    for (i = 0; i < c.GetByteValue17(); i++)
                    {
                        c.GetByteArray01()[i] = array[i];
                    }
                }
                if ((c.GetByteValue16() & 2) != 0)
                {
                    c.SetByteValue18(a.GetHeader().ReadBytes(1)[0]);
                }
                // ByteValue18 works the same way for ByteArray02 and PayloadBytesB().
                if ((c.GetByteValue16() & 2) != 0)
                {
                    c.SetByteArray02(new byte[PayloadBytesB()]);
                    byte[] array = a.GetHeader().ReadBytes(c.GetByteValue18());
                    for (j = 0; j < c.GetByteValue18(); j++)
                    {
                        c.GetByteArray02()[j] = array[j];
                    }
                }
            }
            // Mask 8194 is bits 1 and 13, so the section is present when either bit is set in both
            // second words.
            if ((c.GetIntArray01()[1] & c.GetIntArray02()[1] & 8194L) != 0L)
            {
                c.SetByteValue19(a.GetHeader().ReadBytes(1)[0]);
                if ((c.GetByteValue19() & 16) != 0)
                {
                    c.SetByteValue28(a.GetHeader().ReadBytes(1)[0]);
                }
                if ((c.GetByteValue19() & 32) != 0)
                {
                    c.SetFloatValue19(a.GetHeader().ReadSingle());
                }
            }
            // Bit 3 brings a flag byte, then up to three optional fields chosen by its bits 0, 1
            // and 2, in that order.
            if ((c.GetIntArray01()[1] & c.GetIntArray02()[1] & 8L) != 0L)
            {
                c.SetByteValue20(a.GetHeader().ReadBytes(1)[0]);
                if ((c.GetByteValue20() & 1) != 0)
                {
                    c.SetByteValue21(a.GetHeader().ReadBytes(1)[0]);
                }
                if ((c.GetByteValue20() & 2) != 0)
                {
                    c.SetFloatValue04(a.GetHeader().ReadSingle());
                }
                if ((c.GetByteValue20() & 4) != 0)
                {
                    c.SetByteValue22(a.GetHeader().ReadBytes(1)[0]);
                }
            }
            // Bits 4, 5 and 6 bring fixed-length data: ParameterValues() (2) singles, one byte,
            // and ExtraParamValues() (2) singles.
            if ((c.GetIntArray01()[1] & c.GetIntArray02()[1] & 16L) != 0L)
            {
                c.SetFloatArray10(new float[ParameterValues()]);
                for (s = 0; s < ParameterValues(); s++)
                {
                    c.GetFloatArray10()[s] = a.GetHeader().ReadSingle();
                }
            }
            if ((c.GetIntArray01()[1] & c.GetIntArray02()[1] & 32L) != 0L)
            {
                c.SetByteValue26(a.GetHeader().ReadBytes(1)[0]);
            }
            if ((c.GetIntArray01()[1] & c.GetIntArray02()[1] & 64L) != 0L)
            {
                c.SetFloatArray12(new float[ExtraParamValues()]);
                for (u = 0; u < ExtraParamValues(); u++)
                {
                    c.GetFloatArray12()[u] = a.GetHeader().ReadSingle();
                }
            }
            // Bit 8 brings ShortValue37, a flag value of one byte widened to two when bit 7 is
            // set.
            if ((c.GetIntArray01()[1] & c.GetIntArray02()[1] & 256L) != 0L)
            {
                c.SetShortValue37(a.GetHeader().ReadBytes(1)[0]);
                if ((c.GetShortValue37() & 128L) != 0L)
                {
                    // The second byte is shifted into bits 8 to 15 and cast to short, so a second
                    // byte of 0x80 or more gives a negative value. The masks below test bits 2 to
                    // 9, which the sign does not touch.
                    c.SetShortValue37((short)(c.GetShortValue37() | (short)(a.GetHeader().ReadBytes(1)[0] << 8)));
                }
                if ((c.GetShortValue37() & 4L) != 0L)
                {
                    c.SetFloatArray06(new float[AnimationParams()]);
                    for (v = 0; v < AnimationParams(); v++)
                    {
                        c.GetFloatArray06()[v] = a.GetHeader().ReadSingle();
                    }
                }
                if ((c.GetShortValue37() & 8L) != 0L)
                {
                    c.SetFloatArray07(new float[TargetValues()]);
                    for (w = 0; w < TargetValues(); w++)
                    {
                        c.GetFloatArray07()[w] = a.GetHeader().ReadSingle();
                    }
                }
                if ((c.GetShortValue37() & 16L) != 0L)
                {
                    c.SetFloatArray08(new float[OffsetValues()]);
                    for (x = 0; x < OffsetValues(); x++)
                    {
                        c.GetFloatArray08()[x] = a.GetHeader().ReadSingle();
                    }
                }
                // Fields are read in the order the code tests them, not in bit order: bit 6 (64)
                // comes before bit 5 (32).
                if ((c.GetShortValue37() & 64L) != 0L)
                {
                    c.SetByteValue23(a.GetHeader().ReadBytes(1)[0]);
                }
                if ((c.GetShortValue37() & 32L) != 0L)
                {
                    c.SetShortValue38(a.GetHeader().ReadInt16());
                }
                if ((c.GetShortValue37() & 512L) != 0L)
                {
                    c.SetFloatValue14(a.GetHeader().ReadSingle());
                }
            }
            // Bit 18 brings a flag byte, then an Int16 for its bit 2 and a byte for its bit 3.
            if ((c.GetIntArray01()[1] & c.GetIntArray02()[1] & 262144L) != 0L)
            {
                c.SetByteValue24(a.GetHeader().ReadBytes(1)[0]);
                if ((c.GetByteValue24() & 4) != 0)
                {
                    c.SetShortValue39(a.GetHeader().ReadInt16());
                }
                if ((c.GetByteValue24() & 8) != 0)
                {
                    c.SetByteValue25(a.GetHeader().ReadBytes(1)[0]);
                }
            }
            // Bit 19 brings ShortValue40 with the same one-or-two byte scheme. Its bit 8 lies in
            // the second byte, so the two singles under mask 256 can appear only when that byte
            // was read.
            if ((c.GetIntArray01()[1] & c.GetIntArray02()[1] & 524288L) != 0L)
            {
                c.SetShortValue40(a.GetHeader().ReadBytes(1)[0]);
                if ((c.GetShortValue40() & 128L) != 0L)
                {
                    c.SetShortValue40((short)(c.GetShortValue40() | (short)(a.GetHeader().ReadBytes(1)[0] << 8)));
                }
                if ((c.GetShortValue40() & 4L) != 0L)
                {
                    c.SetFloatArray09(new float[ColorValues()]);
                    for (y = 0; y < ColorValues(); y++)
                    {
                        c.GetFloatArray09()[y] = a.GetHeader().ReadSingle();
                    }
                }
                if ((c.GetShortValue40() & 8L) != 0L)
                {
                    c.SetFloatValue15(a.GetHeader().ReadSingle());
                }
                if ((c.GetShortValue40() & 64L) != 0L)
                {
                    c.SetIntValue22(a.GetHeader().ReadInt32());
                }
                if ((c.GetShortValue40() & 256L) != 0L)
                {
                    c.SetFloatValue16(a.GetHeader().ReadSingle());
                }
                if ((c.GetShortValue40() & 256L) != 0L)
                {
                    c.SetFloatValue17(a.GetHeader().ReadSingle());
                }
            }
            // Bit 9 brings a flag byte and one single for its bit 0. Bit 10 then brings
            // LevelValues() (3) singles.
            if ((c.GetIntArray01()[1] & c.GetIntArray02()[1] & 512L) != 0L)
            {
                c.SetByteValue27(a.GetHeader().ReadBytes(1)[0]);
                if ((c.GetByteValue27() & 1) != 0)
                {
                    c.SetFloatValue18(a.GetHeader().ReadSingle());
                }
            }
            if ((c.GetIntArray01()[1] & c.GetIntArray02()[1] & 1024L) != 0L)
            {
                c.SetFloatArray13(new float[LevelValues()]);
                for (z = 0; z < LevelValues(); z++)
                {
                    c.GetFloatArray13()[z] = a.GetHeader().ReadSingle();
                }
            }
            // IntValue23 needs bit 14 in both second words and an index of 1335 or higher.
            if ((c.GetIntArray01()[1] & c.GetIntArray02()[1] & 16384L) != 0L && a.GetIndex() >= 1335)
            {
                c.SetIntValue23(a.GetHeader().ReadInt32());
            }
            else
            {
                // When IntValue23 is not read, bit 14 is cleared in the primary second word
                // (-16385 is ~0x4000), so later tests of that word see the field as absent; the
                // secondary word keeps its bit.
                c.GetIntArray01()[1] &= -16385;
            }
            if ((c.GetIntArray01()[1] & c.GetIntArray02()[1] & 32768L) != 0L && a.GetIndex() >= 1405)
            {
                c.SetIntValue24(a.GetHeader().ReadInt32());
            }
            else
            {
                // Bit 15 and IntValue24 are handled the same way, with threshold 1405.
                c.GetIntArray01()[1] &= -32769;
            }
            if ((c.GetIntArray01()[1] & c.GetIntArray02()[1] & 65536L) != 0L)
            {
                // Bit 16 passes HandleCount() (4) to ReadSingles and stores the returned array as
                // FloatArray11.
                c.SetFloatArray11(a.GetHeader().ReadSingles(HandleCount()));
            }
            // ByteValue29 is cleared first, so it is 0 whenever the field is absent, unlike the
            // other optional fields, which keep earlier values.
            c.SetByteValue29(0);
            // Bit 16 in both first words, together with an index of 1515 or higher, brings this
            // last byte.
            if ((c.GetIntArray01()[0] & c.GetIntArray02()[0] & 65536L) != 0L && a.GetIndex() >= 1515)
            {
                c.SetByteValue29(a.GetHeader().ReadBytes(1)[0]);
            }
        }
        catch (Exception)
        {
            // Any exception in the reads gives false, and c keeps the fields set before the
            // failure.
            return false;
        }
        return true;
    }
    /// <summary>
    /// Attaches c to the element list of the top entry of a.GetStack(). It returns false only for a
    /// null state or a block of another type.
    /// </summary>
    internal override bool ProcessEntity(IRenderState2 a, StyledElement b)
    {
        if (a == null)
        {
            return false;
        }
        ParameterBlock c = b as ParameterBlock;
        if (c == null)
        {
            return false;
        }
        // With an empty stack nothing is attached, but true is still returned; the Count check
        // keeps Peek from running on an empty stack.
        if (a.GetStack().Count > 0)
        {
            a.GetStack().Peek().GetElements().Add(c);
        }
        return true;
    }
}
