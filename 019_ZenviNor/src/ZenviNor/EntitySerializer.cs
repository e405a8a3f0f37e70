/*
 * Reads an entity as one transform by wrapping it in a TargetHolder2 and replacing the caller's
 * reference, and Write expects that same holder type back.
 */
using System.IO;

namespace ZenviNor;

internal sealed class EntitySerializer : HeaderCodec
{
	public override bool Read(ref CadEntityFlags entity, BinaryReader reader, DecoderTables3 tables)
	{
		TargetHolder2 holder = new TargetHolder2(entity);
		holder.SetTarget(TransformSerializer2.ReadTransform(reader));
		entity = holder;
		return true;
	}

	public override void Write(CadEntityFlags entity, BinaryWriter writer, ResourceHolder7 resources)
	{
		TransformSerializer2.WriteTransform((entity as TargetHolder2).GetTarget(), writer);
	}
}
