/*
 * Fills one PixelDataInfo from a render state's header stream, one field at a time. Flag bits in
 * the first two values read, and the state's index, decide which fields are present. The read
 * order is fixed: each call consumes the next bytes, so reordering or dropping a condition shifts
 * every later field. A null state throws. A wrong element type or a missing header returns false.
 * Any exception during reading also returns false and leaves the record partly filled.
 */
using System;

internal sealed class EntryReader : CodecBase4 {
    internal int GetDataLength() {
        // The item count passed to the array read near the end.
        return 3;
    }

    internal override StyledElement __n9a9ccbee3cfe3e7b9e39a480() {
        // Creates the element type that ReadEntity expects to fill.
        return new PixelDataInfo();
    }

    internal override bool ReadEntity(IRenderState2 state, StyledElement element) {
        if (state == null) {
            throw new System.Exception(ResourceStrings2.GetString(-923393497));
        }

        PixelDataInfo info = element as PixelDataInfo;
        if (info == null) {
            return false;
        }

        if (state.GetHeader() == null) {
            return false;
        }
        try {
            info.SetVersion(state.GetHeader().__ne47e66a6f7150fdbfe6edd70());
            // Bit 15 (32768) marks a wide value: a second read goes into the upper 16 bits, e.g.
            // 0x8001 then 0x0002 give 0x00028001.
            if ((info.GetVersion() & 32768) != 0) {
                info.SetVersion(info.GetVersion() | state.GetHeader().__ne47e66a6f7150fdbfe6edd70() << 16);
            }

            info.SetColumns(state.GetHeader().__ne47e66a6f7150fdbfe6edd70());
            // Columns is widened by the same bit, but the bit is tested on the version, not on
            // columns.
            if ((info.GetVersion() & 32768) != 0) {
                info.SetColumns(info.GetColumns() | state.GetHeader().__ne47e66a6f7150fdbfe6edd70() << 16);
            }

            // The optional fields below need their bit set in both version and columns; e.g.
            // version 0x40 with columns 0 skips the size.
            if ((info.GetVersion() & info.GetColumns() & 64) != 0) {
                info.SetSize(state.GetHeader().__nb8657ea6b4170abd9ef9976c());
            }

            if ((info.GetVersion() & info.GetColumns() & 128) != 0) {
                info.SetStride(state.GetHeader().__nb8657ea6b4170abd9ef9976c());
            }

            // The mask 12 covers bits 2 and 3; if either bit is set in both values, one byte is
            // read as the flags.
            if ((info.GetVersion() & info.GetColumns() & 12) != 0) {
                info.SetFlags(state.GetHeader().__n58bdc1ade8140a15f907e032(1)[0]);
            }

            // Count is read only above index 705 with bit 16 set. Otherwise it is zeroed, which
            // turns off every count-gated field below.
            if (state.GetIndex() > 705 && (info.GetVersion() & 65536) != 0 && (info.GetVersion() & info.GetColumns() & 65536) != 0) {
                info.SetCount(state.GetHeader().__ne47e66a6f7150fdbfe6edd70());
            } else {
                info.SetCount(0);
            }

            // Bit 7 adds one more byte as the high byte, e.g. count 0x0081 and byte 0x02 give
            // 0x0281.
            if ((info.GetCount() & 128) != 0) {
                info.SetCount((ushort)(info.GetCount() | (ushort)(state.GetHeader().__n58bdc1ade8140a15f907e032(1)[0] << 8)));
            }

            // These three fields need index above 1200, version bit 16, and count bit 1, bit 2 or
            // bit 9 respectively (values 2, 4 and 512).
            if (state.GetIndex() > 1200 && (info.GetVersion() & 65536) != 0 && (info.GetCount() & 2) != 0) {
                info.SetOffset(state.GetHeader().__nb8657ea6b4170abd9ef9976c());
            }

            if (state.GetIndex() > 1200 && (info.GetVersion() & 65536) != 0 && (info.GetCount() & 4) != 0) {
                info.SetLength(state.GetHeader().__nb8657ea6b4170abd9ef9976c());
            }

            if (state.GetIndex() > 1200 && (info.GetVersion() & 65536) != 0 && (info.GetCount() & 512) != 0) {
                info.SetChecksum(state.GetHeader().__nb8657ea6b4170abd9ef9976c());
            }

            // Bit 21: a mask byte chooses which of six coefficients are read, and unset slots stay
            // 0; e.g. mask 5 reads slots 0 and 2.
            if ((info.GetVersion() & 2097152) != 0) {
                info.SetDepth(state.GetHeader().__n58bdc1ade8140a15f907e032(1)[0]);
                info.SetCoefficients(new float[6]);
                for (int index = 0; index < 6; index++) {
                    if ((info.GetDepth() & 1 << index) != 0) {
                        info.GetCoefficients()[index] = state.GetHeader().__n09e59ef141762d99c78817ac();
                    }
                }
            }

            // Bit 22 must be set in both version and columns.
            if ((info.GetVersion() & info.GetColumns() & 4194304) != 0) {
                info.SetRows(state.GetHeader().__nb8657ea6b4170abd9ef9976c());
            }

            if ((info.GetVersion() & 16777216) != 0) {
                info.SetMode(state.GetHeader().__n58bdc1ade8140a15f907e032(1)[0]);
            }

            // Reads GetDataLength() items, which is three, when count bit 10 is set.
            if ((info.GetVersion() & 65536) != 0 && (info.GetCount() & 1024) != 0) {
                info.SetOffsets(state.GetHeader().__ne72e56a37e6939219efab4b5(GetDataLength()));
            }

            if ((info.GetVersion() & 65536) != 0 && (info.GetCount() & 2048) != 0) {
                info.SetScale(state.GetHeader().__n09e59ef141762d99c78817ac());
            }
        } catch (System.Exception) {
            return false;
        }

        return true;
    }
}
