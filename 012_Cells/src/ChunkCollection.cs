/*
 * Reads a tagged, varint-encoded message into two parallel groups. Fields 1 and 4 parse ChunkItem
 * entries into FirstItems and SecondItems. Fields 2 and 5 store 32-bit varints into the
 * preallocated FirstValues and SecondValues arrays. FirstItem, FirstCount, SecondItem and
 * SecondCount keep the last entry read for their field.
 */
using System.Collections.Generic;

internal sealed class ChunkCollection
{
	internal ChunkItem FirstItem = null;
	
	internal uint FirstCount = 0;
	
	internal ChunkItem SecondItem = null;
	
	internal uint SecondCount = 0;
	
	internal List<ChunkItem> FirstItems;
	
	internal List<ChunkItem> SecondItems;
	
	internal uint[] FirstValues;
	
	internal uint[] SecondValues;
	
	internal ChunkCollection(int HighLevelCount, int LowLevelCount)
	{
		FirstValues = new uint[HighLevelCount];
		SecondValues = new uint[LowLevelCount];
		
		FirstItems = new List<ChunkItem>();
		SecondItems = new List<ChunkItem>();
	}
	
	/// <summary>
	/// Loops until a tag with field number 0 is read, then returns this instance so the call can
	/// follow construction directly.
	/// </summary>
	internal ChunkCollection ReadFrom(ByteReader2 bitStream)
	{
		int inherithgighLevelCount = 0;
		int inherithgLowLevelCount = 0;
		
		while (true)
		{
			ReadToken token = bitStream.ReadTagWire();
			switch (token.FieldNumber)
			{
				case 0:
					return	this;
					
				case 1:
					{
						FirstItem = ChunkItem.Parse(bitStream);
						FirstItems.Add(FirstItem);
						continue;
					}
					
				case 2:
					{
						FirstCount = bitStream.ReadVarUInt32();
						// Each field-2 value takes the next slot. More field-2 entries than the
						// HighLevelCount given to the constructor throw IndexOutOfRangeException.
						// Field 5 is bounded the same way by LowLevelCount.
						FirstValues[inherithgighLevelCount] = FirstCount;
						inherithgighLevelCount ++;
						continue;
					}
					
				case 4:
					{
						SecondItem = ChunkItem.Parse(bitStream);
						SecondItems.Add(SecondItem);
						continue;
					}

				case 5:
					{
						SecondCount = bitStream.ReadVarUInt32();
						SecondValues[inherithgLowLevelCount] = SecondCount;
						inherithgLowLevelCount ++;
						continue;
					}
					
				case 3:
					{
						break;
					}
					
				default:
					{
						break;
					}
			}
			// Field 3 and unknown fields break out of the switch and are skipped here by tag.
			// Handled fields use continue, so they never reach this line.
			bitStream.SkipField(token.Tag);
		}
	}
}
