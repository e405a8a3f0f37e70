/*
 * Keyed node that reads its source's data and copies a leading header, whose length comes from a
 * source property. It parses that header into an int-to-int map and keeps the map's keys before
 * initializing.
 */
using System;
using System.Collections.Generic;
internal sealed class PaletteIndexTable : KeyedNodeBase
{
	private Dictionary<int, int> indexMap;

	private List<int> keys;

	private Dictionary<int, KeyedNodeBase> children = new Dictionary<int, KeyedNodeBase>();

	private int headerLength;

	private byte[] data;

	public PaletteIndexTable(int index, DataSource container) : base(index)
	{
		this.SetSource((ImageOperationBase)container);
		headerLength = ((DataReaderInfo)((DataSource)this.GetSource()).GetProperties().GetItem(StringTable.GetString(1625569673))).ToInt32();
		data = ((DataSource)this.GetSource()).GetData();
		byte[] header = new byte[headerLength];
		// Array.Copy throws if data is shorter than headerLength. A length of zero gives an empty
		// header.
		Array.Copy(data, header, headerLength);
		indexMap = IndexMapParser.Parse(header);
		// Copies the keys at this moment, so later changes to indexMap do not update this list.
		keys = new List<int>(indexMap.Keys);
		this.Initialize();
	}
}
