/*
 * Reads, at a fixed offset, a channel count followed by one table of lutSize 16-bit values per
 * channel, and wraps each table in an ItemCollection2. Read must run before GetRow can return
 * anything. GetRowCount reports the constructor's count regardless.
 */
using System.Collections.Generic;

internal sealed class IndexedRecordReader : RecordBase
{
	int channelCount, lutSize;
	List<ItemCollection2> lutList = new List<ItemCollection2>();
	internal IndexedRecordReader(long offset, int channelCount, int lutSize)
		: base(offset)
	{
		this.channelCount = channelCount; this.lutSize = lutSize;
	}
	public int GetRowCount() { return channelCount; }
	public ItemCollection2 GetRow(int index)
	{
		return lutList[index];
	}
	internal override void Read(BigEndianReader2 reader)
	{
		reader.SetPosition((long)Offset);

		int channelCountCheck = reader.ReadUInt16Raw();
		// A count that differs from the constructor's value aborts the read.
		if (channelCountCheck != channelCount)
		{
			throw new DecodeException(string.Format("Incorrect channel count format in CyanLut tag. Expected {0}, received {1}", channelCountCheck, channelCount));
		}

		List<List<ushort>> luts = new List<List<ushort>>();
		for (int i = 0; i < channelCountCheck; i++)
		{
			List<ushort> lut = new List<ushort>();
			for (int j = 0; j < lutSize; j++)
			{
				ushort value = reader.ReadUInt16Raw();
				lut.Add(value);
				// Any zero entry throws before any table is wrapped. With 3 channels and lutSize
				// 256, 768 values follow the count.
				if (value == 0)
				{
					throw new ChannelDataException(string.Format("Incorrect tag data format in CyanLut tag information.", Offset));
				}
			}
			luts.Add(lut);
		}
		for (int i = 0; i < channelCountCheck; i++)
		{
			lutList.Add(new ItemCollection2(Offset, lutSize, luts[i], reader));
		}
	}
}
