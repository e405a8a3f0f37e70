/// <summary>
/// Reads and writes a TargetHolder3 whose only payload is one 32-bit integer, cast to and from
/// CancellationToken2. Read wraps and replaces the incoming value and always reports success. Write
/// expects a TargetHolder3.
/// </summary>
internal sealed class KindRecordHandler : RecordSerializer4 {
    public override bool Read(ref ImageWrapper2 value, System.IO.BinaryReader reader, DecoderTables3 tables) {
        TargetHolder3 holder = new TargetHolder3(value);
        holder.SetTarget((CancellationToken2)reader.ReadInt32());
        value = holder;
        return true;
    }
    public override void Write(ImageWrapper2 value, System.IO.BinaryWriter writer, ResourceHolder7 resources) {
        TargetHolder3 holder = value as TargetHolder3;
        writer.Write((int)holder.GetTarget());
    }
}
