/*
 * Read builds a StateHolder4 around the incoming flags with a transform read from the stream, and
 * Write emits that holder's transform back.
 */
using System.IO;

internal sealed class ColorTableSerializer : HeaderCodec
{
	public override bool Read(ref CadEntityFlags value, BinaryReader reader, DecoderTables3 tables)
	{
		StateHolder4 stateHolder = new StateHolder4(value);
		stateHolder.SetState(TransformSerializer2.ReadTransform(reader));
		value = stateHolder;
		return true;
	}

	public override void Write(CadEntityFlags value, BinaryWriter writer, ResourceHolder7 resources)
	{
		// Write expects the StateHolder4 built by Read, since the as cast yields null for any
		// other type.
		TransformSerializer2.WriteTransform((value as StateHolder4).GetState(), writer);
	}
}
