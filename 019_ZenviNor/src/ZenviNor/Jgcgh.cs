/*
 * Two payload writers that both emit the shared header for a key. One of them then serializes a
 * point holder's owner with a pair serializer. Both return true.
 */
using System.IO;

namespace ZenviNor
{
	internal sealed class ContentWriter5 : BinaryPayloadWriter
	{
		internal override bool WriteBody(FileCacheKey key, BinaryWriter writer)
		{
			BinaryPayloadWriter.WriteHeader(key, writer);
			// A key that is not a PointHolder throws InvalidCastException here, after the header
			// is already written.
			PointHolder holder = (PointHolder)key;
			new PairSerializer4().WriteTo(writer, holder.GetOwner());
			return true;
		}
	}
	internal sealed class HeaderWriter16 : BinaryPayloadWriter
	{
		internal override bool WriteBody(FileCacheKey key, BinaryWriter writer)
		{
			BinaryPayloadWriter.WriteHeader(key, writer);
			return true;
		}
	}
}
