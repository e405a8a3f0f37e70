/*
 * Builds a record of type 550 holding one string.
 */
using System;

internal sealed class StringPacket3 : RecordBase3 {
    internal StringPacket3(String str) {
        base.recordType = 550;
        // Two bytes per character plus four, so "abc" gives a 10-byte buffer.
        base.data = new byte[(2 * str.Length) + 4];
        int cnt = 0;
        cnt = BinaryCodec.WriteNullableString(base.data, cnt, str);
    }
}
