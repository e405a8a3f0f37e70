/*
 * Builds a type-58 record of five bytes: the item's position in four bytes, then a byte that is 1
 * when the item is valid and 0 otherwise.
 */
using System;

internal sealed class HeaderRecord4 : RecordBase3
{

	public HeaderRecord4(Item item)
	{
		RecordType = 58;
		Data = new byte[5];
		Array.Copy(BitConverter.GetBytes(item.Position), Data, 4);
		if (item.IsValid)
		{
			Data[4] = 1;
		}
	}
}
