/// <summary>
/// Fills two tables in a ChannelBuffers. The primary table maps each position to a ushort value,
/// read from a format-tagged table in the stream or taken from one of three built-in stores. The
/// secondary table is its inverse, mapping each value back to a position. Decode moves the reader
/// when it reads from the stream.
/// </summary>
internal sealed class IndexTableDecoder {
    private EntryStreamReader reader;

    private TextFont3 font;

    public IndexTableDecoder(TextFont3 font, EntryStreamReader reader) {
        this.reader = reader;
        this.font = font;
    }

    public void Decode(ChannelBuffers buffers) {
        int count = font.ajpz().fjbo().dxfs();
        buffers.SetPrimaryValues(new ushort[count]);
        // Offsets 0, 1 and 2 choose a built-in store; larger values are the stream position of the
        // table.
        if (font.ajqc().arvc().cbdf > 2L) {
            reader.SeekTo(font.ajqc().arvc().cbdf);
            byte format = reader.ReadByteOrThrow();
            if (format == 0) {
                // Entry 0 is never read here and stays 0.
                for (int i = 1; i < count; i++) {
                    buffers.GetPrimaryValues()[i] = reader.ReadUInt16BigEndian();
                }
            } else if (format == 1 || format == 2) {
                int index = 1;
                while (index < count) {
                    ushort first = reader.ReadUInt16BigEndianCopy();
                    int left;
                    if (format == 1) {
                        left = reader.ReadByteOrThrow();
                    } else {
                        left = reader.ReadUInt16BigEndianCopy();
                    }
                    int step = 0;
                    // Stops at count even in the middle of a range.
                    while (index < count && step <= left) {
                        buffers.GetPrimaryValues()[index] = first;
                        step++;
                        index++;
                        first++;
                    }
                }
            }
        } else {
            switch ((int)font.ajqc().arvc().cbdf) {
            case 0:
                for (int i = 0; i < count; i++) {
                    // The position is cast to byte, so above 256 it wraps; e.g. position 256 looks
                    // up entry 0.
                    buffers.GetPrimaryValues()[i] = ServiceRegistry.GetInstance().GetTertiaryStore().bvvx((byte)i);
                }
                break;
            case 1:
                for (int i = 0; i < count; i++) {
                    buffers.GetPrimaryValues()[i] = ServiceRegistry.GetInstance().GetPrimaryStore().bvvx((byte)i);
                }
                break;
            case 2:
                for (int i = 0; i < count; i++) {
                    buffers.GetPrimaryValues()[i] = ServiceRegistry.GetInstance().GetSecondaryStore().bvvx((byte)i);
                }
                break;
            }
        }
        int max = 0;
        for (int i = 0; i < count; i++) {
            if (buffers.GetPrimaryValues()[i] > max) {
                max = buffers.GetPrimaryValues()[i];
            }
        }
        // Sized max+1 so every value is a valid index, e.g. max 5 gives six slots.
        max++;
        buffers.SetSecondaryValues(new ushort[max]);
        for (int i = 0; i < max; i++) {
            buffers.GetSecondaryValues()[i] = 0;
        }
        // A repeated value keeps its last position, and values that never occur map to 0.
        for (int i = 0; i < count; i++) {
            buffers.GetSecondaryValues()[buffers.GetPrimaryValues()[i]] = (ushort)i;
        }
    }
}
