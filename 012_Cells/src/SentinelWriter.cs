internal sealed partial class SentinelWriter : Defaults {
    public static readonly SentinelWriter Instance = new SentinelWriter(0);

    internal override void WriteValue(TaggedWriter writer)
    {
        // For an Asn1ObjectWriter or UndefinedMarker, only the single byte 5 is written and the
        // base writer is skipped.
        if ((object)writer is Asn1ObjectWriter || (object)writer is UndefinedMarker)
        {
            writer.WriteByte(5);
            return;
        }

        base.WriteValue(writer);
    }
}
