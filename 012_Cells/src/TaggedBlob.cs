/*
 * Key bytes paired with an integer tag; the constructor throws ArgumentException when data is
 * longer than 255 bytes.
 */
using System;

internal sealed class TaggedBlob : KeyBytes
{
	public TaggedBlob(byte[] data, int tag) : base (data) 
	{
		if (data.Length > 255)
		{
			throw new ArgumentException(StringPool.Lookup(-188367669));
		}
		this.tag = tag;
	}
	
	public int GetTag()
	{
		return this.tag;
	}
	
	
	private readonly int tag;
}
