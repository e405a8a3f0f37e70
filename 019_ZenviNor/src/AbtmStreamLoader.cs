/// <summary>
/// Replaces the incoming packet with a CompositingQualityRecord built from it, reads nothing from
/// the stream and always reports success.
/// </summary>
internal sealed class AbtmStreamLoader : StreamHeaderCodec
{
	internal override bool ReadInto(ref PacketHeader3 packet, global::System.IO.Stream stream)
	{
		CompositingQualityRecord record = new CompositingQualityRecord(packet);
		packet = record;
		return true;
	}
}
