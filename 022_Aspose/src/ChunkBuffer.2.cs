/*
 * Holds a chunk type and a private copy of its payload for BlockWriter. The type-only constructor
 * leaves the data null, and GetPayload replaces the stored type.
 */
using System;

internal class ChunkBuffer : BlockWriter 
{
	
	private int chunkType;
	
	protected byte[] data;
	
	public ChunkBuffer(int type, byte[] payload)
	{
		if (payload == null)
		{
			throw new ArgumentNullException(StringTable.DecodeString(2109612393));
		}
		chunkType = type;
		data = new byte[payload.Length];
		Array.Copy(payload, data, payload.Length);
	}
	
	public ChunkBuffer(int type)
	{
		chunkType = type;
	}
	
	protected override int GetChunkType()
	{
		return chunkType;
	}
	
	protected override void GetPayload(int value)
	{
		chunkType = value;
	}
	
	protected override byte[] GetData()
	{
		return data;
	}
}
