/*
 * A Hashtable with int keys that holds ByteSegment values; Add throws on a duplicate key.
 */
using System.Collections;

internal sealed class HandlerTable : Hashtable
{
	public void AddHandler(int key, ByteSegment segment)
	{
		Add(key, segment);
	}

	public ByteSegment this[int key]
	{
		get
		{
			return (ByteSegment)base[key];
		}
	}
}
