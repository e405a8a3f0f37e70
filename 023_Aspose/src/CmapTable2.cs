/*
 * Parses a cmap-style character map directory from a DataReader and keeps each recognised subtable
 * grouped under a key built from its platform and encoding ids. GetPreferred ranks the stored
 * subtables and is shared by Lookup, AddEntry and WriteTo, so changing its ranking changes what
 * gets looked up, extended and written. WriteTo emits a directory holding only the preferred
 * subtable, serialised through SubtableRecord.
 */
using System;
using System.Collections.Generic;

internal sealed class CmapTable2 : global::CellContext
{
	private string keyFormat = global::ResourceStrings.GetString(-1405742857);
	
	private global::System.Collections.Generic.Dictionary<string, global::System.Collections.Generic.List<global::CmapTable2.SubtableRecord>> subtables = new global::System.Collections.Generic.Dictionary<string, global::System.Collections.Generic.List<global::CmapTable2.SubtableRecord>>();
	
	public CmapTable2(global::DataReader reader) 
	{
		// Subtable offsets are relative to the table start, so the stream position is captured
		// before the version field.
		int tableStart = (int)reader.d().Position;
		if (reader.iac() != 0) 
		{
			throw new global::System.InvalidOperationException(global::ResourceStrings.GetString(-1405742855));
		}
		
		int count = reader.iac();
		int index;
		for (index = 0; index < count; ++index) 
		{
			ushort platformId = reader.iac();
			ushort encodingId = reader.iac();
			int offset = reader.hzz();
			int returnPosition = (int)reader.d().Position;
			reader.d().Position = tableStart + offset;
			ushort format = reader.iac();
			// For formats above 6, a further 16-bit field follows the format number and is
			// consumed here, as in the cmap layouts for formats 10 and 12.
			if (format > 6) 
			{
				reader.iac();
			}
			
			global::CellValue subtable = null;
			switch (format) 
			{
			case 2:
				subtable = new global::dg(platformId, encodingId, this);
				break;
			
			case 4:
				// Format 4 is kept only for platform 0, or for platform 3 with encoding 0 or 1;
				// other format-4 subtables, and formats 3, 5 and unlisted ones, are skipped.
				if ((platformId == 0) || ((platformId == 3) && ((encodingId == 1) || (encodingId == 0)))) 
				{
					subtable = new global::vg(platformId, encodingId, this);
				}
				
				break;
			
			case 6:
				subtable = new global::cg(platformId, encodingId, this);
				break;
			
			case 10:
				subtable = new global::ShortRangeTable(platformId, encodingId, this);
				break;
			
			case 12:
				subtable = new global::RangeMap2(platformId, encodingId, this);
				break;
			
			case 3:
			case 5:
				break;
			}
			
			if (subtable != null) 
			{
				subtable.VisitSheetRecord(reader);
				global::CmapTable2.SubtableRecord record = new global::CmapTable2.SubtableRecord(platformId, encodingId, format, this);
				record.Subtable = subtable;
				string key = this.MakeKey(platformId, encodingId);
				// Several subtables may share one platform and encoding pair; they are appended to
				// the same list in directory order.
				if (!this.subtables.ContainsKey(key)) 
				{
					this.subtables[key] = new global::System.Collections.Generic.List<global::CmapTable2.SubtableRecord>();
				}
				
				this.subtables[key].Add(record);
			}
			
			// Returning to the saved position lets the next pass read the following directory
			// entry after the subtable was parsed elsewhere in the stream.
			reader.d().Position = returnPosition;
		}
		
		if (this.subtables.Count == 0) 
		{
			throw new global::System.InvalidOperationException(global::ResourceStrings.GetString(-1405743070));
		}
	}
	
	public global::CellValue[] GetSubtables(ushort platformId, ushort encodingId) 
	{
		string key = this.MakeKey(platformId, encodingId);
		if (!this.subtables.ContainsKey(key)) 
		{
			return new global::CellValue[0];
		}
		
		global::CmapTable2.SubtableRecord[] records = this.subtables[key].ToArray();
		global::System.Collections.Generic.List<global::CellValue> result = new global::System.Collections.Generic.List<global::CellValue>();
		foreach (global::CmapTable2.SubtableRecord record in records) 
		{
			result.Add(record.Subtable);
		}
		
		return result.ToArray();
	}
	
	internal global::FormulaResult Lookup(global::FormulaRecord formula) 
	{
		global::CellValue subtable = this.GetPreferred();
		if (subtable != null) 
		{
			return subtable.VisitFormula(formula);
		}
		
		subtable = this.GetAny();
		if (subtable != null) 
		{
			return subtable.VisitFormula(formula);
		}
		
		// With no subtable to use, the result is built only from HasSubtables, which checks for a
		// (3, 0) subtable.
		return new global::FormulaResult(this.HasSubtables());
	}
	
	internal void AddEntry(global::SortedObjectList entries) 
	{
		global::CellValue existing = this.GetPreferred();
		if (existing != null) 
		{
			((global::vg)existing).d(entries);
			return;
		}
		
		global::vg subtable = new global::vg(3, 1, this);
		subtable.d(entries);
		global::CmapTable2.SubtableRecord record = new global::CmapTable2.SubtableRecord(3, 1, 4, this);
		record.Subtable = subtable;
		string key = this.MakeKey(3, 1);
		if (!this.subtables.ContainsKey(key)) 
		{
			this.subtables[key] = new global::System.Collections.Generic.List<global::CmapTable2.SubtableRecord>();
		}
		
		this.subtables[key].Add(record);
	}
	
	public global::CellValue GetPreferred() 
	{
		global::CellValue candidate;
		global::System.Collections.Generic.List<global::CellValue> candidates = new global::System.Collections.Generic.List<global::CellValue>();
		bool found = false;
		// Keys are walked in dictionary order. Major types 0, 2 and (3, 4) are appended, and (3,
		// 1) goes to the front while the search continues. (3, 0) or (3, 10) goes to the front and
		// ends the search. Example: (0, 3), (3, 1), (3, 10) met in that order give [(3, 10), (3,
		// 1), (0, 3)], so (3, 10) is returned.
		foreach (string key in this.subtables.Keys) 
		{
			foreach (global::CmapTable2.SubtableRecord record in this.subtables[key]) 
			{
				candidate = record.Subtable;
				switch (candidate.GetMajorType()) 
				{
				case 0:
					candidates.Add(candidate);
					break;
				
				case 2:
					candidates.Add(candidate);
					break;
				
				case 3:
					if (candidate.GetMinorType() == 0) 
					{
						candidates.Insert(0, candidate);
						found = true;
					}
					else if (candidate.GetMinorType() == 1) 
					{
						candidates.Insert(0, candidate);
					}
					else if (candidate.GetMinorType() == 10) 
					{
						candidates.Insert(0, candidate);
						found = true;
					}
					else if (candidate.GetMinorType() == 4) 
					{
						candidates.Add(candidate);
					}
					
					break;
				}
				
				if (found) 
				{
					break;
				}
			}
			
			if (found) 
			{
				break;
			}
		}
		
		if (candidates.Count > 0) 
		{
			return candidates[0];
		}
		
		return null;
	}
	
	public global::CellValue GetAny() 
	{
		foreach (global::System.Collections.Generic.KeyValuePair<string, global::System.Collections.Generic.List<global::CmapTable2.SubtableRecord>> pair in this.subtables) 
		{
			global::System.Collections.Generic.List<global::CmapTable2.SubtableRecord> records = pair.Value;
			if (records.Count != 0) 
			{
				return records[0].Subtable;
			}
		}
		
		return null;
	}
	
	internal override void WriteTo(global::StringRecord writer) 
	{
		global::CellValue preferred = this.GetPreferred();
		if (preferred == null) 
		{
			return;
		}
		
		// Only the preferred subtable is written, so the directory written here has exactly one
		// entry.
		global::CmapTable2.SubtableRecord[] records = new global::CmapTable2.SubtableRecord[]{this.FindRecord(preferred)};
		writer.v(0);
		writer.v((ushort)(records.Length));
		int dataOffset = 0;
		for (int i = 0; i < records.Length; ++i) 
		{
			// Serialize fills Data and Length before the offset is computed, because the running
			// data offset depends on them.
			records[i].Serialize();
			writer.v(records[i].PlatformId);
			writer.v(records[i].EncodingId);
			// Offsets count from the table start: 4 header bytes, plus 8 per directory entry, plus
			// the data before this one, so the single entry gets 12.
			int offset = 4 + (records.Length * 8) + dataOffset;
			writer.d(offset);
			dataOffset += (int)(records[i].Length);
		}
		
		for (int i = 0; i < records.Length; ++i) 
		{
			writer.d(records[i].Data, 0, records[i].Data.Length);
		}
	}
	
	private global::CmapTable2.SubtableRecord FindRecord(global::CellValue subtable) 
	{
		foreach (string key in this.subtables.Keys) 
		{
			foreach (global::CmapTable2.SubtableRecord record in this.subtables[key]) 
			{
				if ((object)(record.Subtable) == (object)(subtable)) 
				{
					return record;
				}
			}
		}
		
		return null;
	}
	
	internal bool HasSubtables() 
	{
		return this.GetSubtables(3 , 0).Length != 0;
	}
	
	/// <summary>
	/// The key text comes from a ResourceStrings format applied to both ids, so equal id pairs
	/// share one list.
	/// </summary>
	private string MakeKey(ushort platformId, ushort encodingId) 
	{
		return global::System.String.Format(this.keyFormat, platformId, encodingId);
	}
	
	private sealed class SubtableRecord
	{
		public ushort PlatformId;
		
		public ushort EncodingId;
		
		public int Format;
		
		public byte[] Data;
		
		public uint Length;
		
		public global::CellValue Subtable;
		
		public SubtableRecord(ushort platformId, ushort encodingId, int format, global::CellContext context)
		{
			this.PlatformId = platformId;
			this.EncodingId = encodingId;
			this.Format = format;
			this.Subtable = new global::vg(platformId, encodingId, context);
		}
		
		public void Serialize() 
		{
			global::System.IO.MemoryStream stream = new global::System.IO.MemoryStream();
			try 
			{
				global::StringRecord writer = new global::StringRecord(stream);
				// The subtable writes itself through a StringRecord over the memory stream, and
				// those bytes become Data and Length.
				this.Subtable.VisitStringRecord(writer);
				stream.Flush();
				stream.Position = 0;
				this.Data = stream.ToArray();
				this.Length = (uint)this.Data.Length;
			}
			finally 
			{
				((global::System.IDisposable)(stream)).Dispose();
			}
		}
	}
}
