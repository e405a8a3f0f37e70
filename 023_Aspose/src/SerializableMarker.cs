/*
 * Serializable subclass of qd with no members beyond its constructor.
 */
using System;

[Serializable]
internal sealed class SerializableMarker : qd
{
	public SerializableMarker()
	{
	}
}
