/*
 * Reads and writes one 32-bit count: Read wraps the stored count in a CounterHolder built around
 * the incoming wrapper, and Write emits that holder's count.
 */
using System.IO;

internal sealed class Int32ValueSerializer : RecordSerializer4 {

	public override bool Read(ref ImageWrapper2 intermediate0, BinaryReader stream, DecoderTables3 provider)
	{
		CounterHolder value = new CounterHolder(intermediate0);
		value.SetCount(stream.ReadInt32());
		// Reassigning the ref parameter hands the caller the new holder in place of the wrapper it
		// passed in.
		intermediate0 = value;
		return true;
	}

	public override void Write(ImageWrapper2 value, BinaryWriter stream, ResourceHolder7 provider)
	{
		CounterHolder val = value as CounterHolder;
		stream.Write(val.GetCount());
	}
}
