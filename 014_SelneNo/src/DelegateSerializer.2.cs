/*
 * Adapts two delegates to ISerializer, forwarding Serialize to the writer and Deserialize to the
 * reader; a null delegate throws when called.
 */
using System.Drawing.Drawing2D;
using System.IO;

internal sealed class DelegateSerializer : ISerializer
{
	private readonly SerializerRegistry2.ValueWriter writer;

	private readonly SerializerRegistry2.ValueReader reader;

	public DelegateSerializer(SerializerRegistry2.ValueWriter a, SerializerRegistry2.ValueReader b)
	{
		writer = a;
		reader = b;
	}

	public void Serialize(object a, BinaryWriter b)
	{
		writer(a, b);
	}

	public object Deserialize(BinaryReader a)
	{
		return reader(a);
	}
}
