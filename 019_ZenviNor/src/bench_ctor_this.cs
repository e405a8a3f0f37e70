/// <summary>
/// Record readers that each wrap the incoming record in a specific record type and replace the
/// caller's reference with it. One skips the number of bytes given by the wrapped record's flags;
/// the other reads an int32 status and rejects undefined values.
/// </summary>
internal sealed class SkippingEntityReader : RecordReader11 {
    protected override bool ReadBody(ref RecordBase3 record, System.IO.BinaryReader reader) {
        SkippedRecord skipped = new SkippedRecord(record);
        if (skipped.GetFlags5() != 0) {
            // Seeks forward from the current position; a zero count skips the seek.
            reader.BaseStream.Seek((long)skipped.GetFlags5(), System.IO.SeekOrigin.Current);
        }
        record = skipped;
        return true;
    }
}
internal sealed class EnumEntityReader : RecordReader11 {
    protected override bool ReadBody(ref RecordBase3 record, System.IO.BinaryReader reader) {
        StateHolder6 holder = new StateHolder6(record);
        holder.GetFlags5();
        int value = reader.ReadInt32();
        if (System.Enum.IsDefined(typeof(Status), value)) {
            holder.SetState((Status)value);
        } else {
            return false;
        }
        record = holder;
        return true;
    }
}
