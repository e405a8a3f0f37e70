/*
 * Holds an ordered list of SizedPayload records and serialises it as one length-prefixed block.
 * Write buffers every record in memory, checks the total length, then writes the length followed
 * by the bytes. Read loads one block and parses records until the block ends. Both directions
 * reject a record whose code has already appeared, each raising CodecException2 with its own code.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class RecordSequence
{
	private readonly IList<SizedPayload> items;

	public RecordSequence(IList<SizedPayload> items)
	{
		if (items == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2077844976));
		}
		this.items = items;
	}

	public IList<SizedPayload> GetItems()
	{
		return items;
	}

	public void Write(Stream stream)
	{
		MemoryStream memoryStream = new MemoryStream();
		short[] codes = ArrayHelper.EmptyCodes;
		foreach (SizedPayload item in GetItems())
		{
			codes = AddCode(codes, item.GetCode());
			if (codes == null)
			{
				throw new CodecException2((short)80);
			}
			item.WriteTo(memoryStream);
		}
		int length = Convert.ToInt32(memoryStream.Length);
		ArrayHelper.CheckLength(length);
		ArrayHelper.WriteLength(length, stream);
		memoryStream.WriteTo(stream);
	}

	public static RecordSequence Read(Stream stream)
	{
		// The block is wrapped in a read-only MemoryStream, so parsing stops exactly at the end of
		// the block's bytes.
		MemoryStream memoryStream = new MemoryStream(ArrayHelper.ReadBlock(stream, 1), false);
		short[] codes = ArrayHelper.EmptyCodes;
		List<SizedPayload> list = new List<SizedPayload>();
		while (memoryStream.Position < memoryStream.Length)
		{
			SizedPayload payload = SizedPayload.ReadFrom(memoryStream);
			codes = AddCode(codes, payload.GetCode());
			if (codes == null)
			{
				throw new CodecException2((short)47);
			}
			list.Add(payload);
		}
		return new RecordSequence(list);
	}

	/// <summary>
	/// Returns null when the code is already in the array, and a new array with the code appended
	/// otherwise. Both callers treat null as a duplicate-code error.
	/// </summary>
	private static short[] AddCode(short[] codes, short code)
	{
		if (ByteArrayHelper.Contains(codes, code))
		{
			return null;
		}
		return ByteArrayHelper.Append(codes, code);
	}
}
