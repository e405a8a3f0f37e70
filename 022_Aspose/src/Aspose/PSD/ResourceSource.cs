/*
 * Wraps a parsed table whose data bytes begin with a header of key/offset pairs, and loads the
 * layer blocks those offsets point to. The constructor reads the header length from the table and
 * parses that many leading bytes into a key-to-offset map and a key list. It then checks that
 * three required entries are present. GetBlock maps an index to a key through that list and loads
 * each block only once, caching it by key.
 */
using System;

namespace Aspose.PSD
{
	internal sealed class ResourceSource : PendingEntry
	{
		private byte[] data;
		private System.Collections.Generic.Dictionary<int, int> blockOffsets;
		private readonly System.Collections.Generic.Dictionary<int, PendingEntry> blockCache = new System.Collections.Generic.Dictionary<int, PendingEntry>();
		private System.Collections.Generic.List<int> blockKeys;
		private int headerLength;
		public ResourceSource(int sequence, GlyphTable table) : base(sequence)
		{
			this.SetParsedObject(table);
			this.headerLength = ((ColorSpaceType2)((GlyphTable)this.GetParsedObject()).wur().arip(StringTable.DecodeString(2109502595))).oog();
			this.data = ((GlyphTable)this.GetParsedObject()).ascq();
			byte[] array = new byte[this.headerLength];
			Array.Copy(this.data, array, this.headerLength);
			this.blockOffsets = PairListParser2.ParsePairs(array);
			// The index order used by GetBlock and GetBlockKey is the map's key enumeration order
			// at this point.
			this.blockKeys = new System.Collections.Generic.List<int>(this.blockOffsets.Keys);
			this.Validate();
		}
		public int GetBlockCount()
		{
			return this.blockOffsets.Count;
		}
		public PendingEntry GetBlock(int index)
		{
			int key = this.GetBlockKey(index);
			if (!this.blockCache.ContainsKey(key))
			{
				System.IO.MemoryStream baseStream = new System.IO.MemoryStream(this.data);
				using (Aspose.PSD.StreamContainer streamContainer = new Aspose.PSD.StreamContainer(baseStream, true))
				{
					TokenCharTables tables = new TokenCharTables();
					// Offsets are relative to the end of the header, so offset 40 with a 16-byte
					// header reads at 56. The stream container is disposed once the block is
					// loaded.
					this.blockCache[key] = LayerLoader.LoadLayerAt(key, (long)(this.blockOffsets[key] + this.headerLength), streamContainer, tables);
				}
			}
			return this.blockCache[key];
		}
		private void Validate()
		{
			if (!((GlyphTable)this.GetParsedObject()).wur().tft(StringTable.DecodeString(2109501882)))
			{
				throw new AiParseException(StringTable.DecodeString(2109502607));
			}
			if (!((GlyphTable)this.GetParsedObject()).wur().tft(StringTable.DecodeString(2109504217)))
			{
				throw new AiParseException(StringTable.DecodeString(2109502661));
			}
			if (!((GlyphTable)this.GetParsedObject()).wur().tft(StringTable.DecodeString(2109502595)))
			{
				throw new AiParseException(StringTable.DecodeString(2109502492));
			}
		}
		public int GetBlockKey(int index)
		{
			// An index outside 0 to GetBlockCount() - 1 throws ArgumentOutOfRangeException.
			return this.blockKeys[index];
		}
	}
}
