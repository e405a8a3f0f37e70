/*
 * Builds and writes a fixed-size bounds record, and keeps two lists: column references and drawing
 * items. Column references are looked up and removed by matching a sheet's oqg() value and a name.
 * Drawing items are found by index, server name or equivalence, and can be reused or created by
 * mode and string payload. Copying from another collection can renumber each item past the current
 * highest Index and lengthen its server name until no other item has it.
 */
using System;
using System.Collections;
using System.Diagnostics;

internal sealed class DimensionsRecord : PayloadRecord
{
	private int firstRow;

	private int lastRowExclusive;

	private ushort firstColumn;

	private ushort lastRensaVioclusive;

	internal DimensionsRecord()
	{
		SetKind(512) ; SetSize(14) ; 
	}

	internal void SetBounds(int firstRowIndex, int lastRowIndex, ushort firstColumnIndex, ushort lastColumnIndex)
	{
		firstRow = firstRowIndex;
		// Ends are stored one past the last index, so rows 0 to 9 give lastRowExclusive 10.
		lastRowExclusive = lastRowIndex + 1;
		firstColumn = firstColumnIndex;
		lastRensaVioclusive = (ushort)(lastColumnIndex + 1);
	}

	internal override void Write(ByteSink2 sink)
	{
		sink.bucc(GetKind()) ;
		sink.bucc(GetSize()) ;
		sink.bucc(firstRow) ;
		sink.bucc(lastRowExclusive) ;
		sink.bucc(firstColumn) ;
		sink.bucc(lastRensaVioclusive) ;
		// A zero ushort is written after the four bounds.
		sink.bucc((ushort)0) ;
	}
}

internal sealed class DefinitionList : CollectionBase
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[TrackedAttribute]
	internal ReportModel Definitions;

	internal DefinitionList(ReportModel model)
	{
		Definitions = model;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public ColumnRef this[int index] => (ColumnRef)InnerList[index];

	internal ColumnRef FindItem(string name, int sheetIndex)
	{
		// The sheet index is turned into the value oqg() returns, which is compared with each
		// item's Index(). Items with a null name never match.
		int num = Definitions.GetContextHost()[sheetIndex].oqg();
		for (int i = 0; i < Count; i++)
		{
			ColumnRef item = this[i];
			if (num == item.Index() && item.Name() != null && item.Name().Equals(name))
			{
				return item;
			}
		}
		return null;
	}

	internal int Add(ColumnRef item)
	{
		InnerList.Add(item);
		return InnerList.Count - 1;
	}

	internal int Add(SheetGraphic graphic)
	{
		InnerList.Add(new ColumnRef(this, graphic));
		return InnerList.Count - 1;
	}

	internal void RemoveDefinition(SheetGraphic graphic)
	{
		int num = graphic.GetSheet().oqg();
		for (int i = 0; i < Count; i++)
		{
			if (this[i].Index() == num && this[i].Name().Equals(graphic.GetCellName()))
			{
				RemoveAt(i);
				// Stepping back after RemoveAt makes the item that moved into slot i get checked,
				// so every match is removed, not just the first.
				i--;
			}
		}
	}
}

internal sealed class DrawingCollection : CollectionBase
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[TrackedAttribute]
	internal Workbook Owner;

	internal DrawingCollection(Workbook workbook)
	{
		Owner = workbook;
	}

	internal Workbook3 GetSchema()
	{
		return Owner.GetWorksheets();
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public BaseItem this[int index]
	{
		get
		{
			return (BaseItem)InnerList[index];
		}
		set
		{
			InnerList[index] = value;
		}
	}

	internal int Add(BaseItem item)
	{
		InnerList.Add(item);
		return Count - 1;
	}

	/// <summary>
	/// Only the first count items are searched, not the whole list. A match needs the same Mode and
	/// an equal string Payload. Otherwise a new item is appended and given Index equal to the new
	/// Count, so with two items it gets 3.
	/// </summary>
	internal BaseItem GetOrAdd(int count, int mode, Workbook workbook, string payload, out bool created)
	{
		created = true;
		for (int i = 0; i < count; i++)
		{
			BaseItem item = this[i];
			if (item.Mode == mode && item.Payload != null && item.Payload is string && (string)item.Payload == (string)payload)
			{
				created = false;
				return item;
			}
		}
		BaseItem newItem = CreateElement(mode, workbook);
		InnerList.Add(newItem);
		newItem.Index = Count;
		return newItem;
	}

	internal static BaseItem CreateElement(int mode, Workbook workbook)
	{
		BaseItem item = null;
		// Mode 4 creates a NodeState, mode 6 a ClassDefinition, and any other mode a
		// PropertyRecord.
		item = ((mode != 4) ? ((mode != 6) ? ((BaseItem)new PropertyRecord(workbook.GetDrawings())) : ((BaseItem)new ClassDefinition(workbook.GetDrawings()))) : ((BaseItem)new NodeState(workbook.GetDrawings())));
		item.Mode = mode;
		// The server name ends with one more than the workbook's drawing count.
		item.Server = StringPool.Lookup(-187813221) + (workbook.GetDrawings().Count + 1);
		return item;
	}

	internal bool SetText(int id, string text)
	{
		BaseItem item = FindById(id);
		// False is returned when no item has this id, when the item is not a node, or when the
		// node is disabled.
		if (item != null && item.GetMode() == TokenKind3.Node)
		{
			NodeState node = (NodeState)item;
			if (node.IsEnabled())
			{
				node.SetNotes(text);
				return true;
			}
		}
		return false;
	}

	internal int IndexOfName(string name)
	{
		// Passes true, so an existing enabled node with this name is reused before appending.
		return IndexOfOrCreate(name, true);
	}

	internal int IndexOfOrCreate(string name, bool searchExisting)
	{
		if (searchExisting)
		{
			int i = 0;

			for (; i < Count; i++)
			{
				BaseItem item = this[i];
				if (item is NodeState)
				{
					NodeState node = (NodeState)item;
					if (node.IsEnabled() && node.Notes() == name)
					{
						return i;
					}
				}
			}
		}
		NodeState newNode = new NodeState(this);
		newNode.SetMode(TokenKind3.Node);
		// Index is 1-based (Count + 1 before the add), while the returned value is the 0-based
		// list position. With three items, Index is 4 and 3 is returned.
		newNode.Index = Count + 1;
		newNode.SetNotes(name);
		newNode.SetEnabled(true);
		newNode.Server = StringPool.Lookup(-187813221) + newNode.Index;
		InnerList.Add(newNode);
		return Count - 1;
	}

	public BaseItem FindByName(string name)
	{
		int i = 0;

		while (i < Count)
		{
			BaseItem item = (BaseItem)InnerList[i];
			if (item.GetServer() == name)
			{
				return item;
			}
			i++;
		}
		return null;
	}

	public BaseItem FindById(int id)
	{
		int i = 0;
		BaseItem item = null;

		while (i < Count)
		{
			item = (BaseItem)InnerList[i];
			if (item.GetCurrentIndex() == id)
			{
				return item;
			}
			i++;
		}
		return null;
	}

	internal int IndexOfElement(BaseItem element)
	{
		int i = 0;
		BaseItem item = null;

		while (i < Count)
		{
			item = (BaseItem)InnerList[i];
			// An item matches if it is the same object or if IsEquivalentTo reports a match.
			if (item == element || item.IsEquivalentTo(element))
			{
				return i;
			}
			i++;
		}
		return -1;
	}

	private int GetMaxIndex()
	{
		BaseItem item = null;
		int num = 0;
		int i = 0;

		while (i < Count)
		{
			item = (BaseItem)InnerList[i];
			if (item.Index > num)
			{
				num = item.Index;
			}
			i++;
		}
		return num;
	}

	internal void AddAll(DrawingCollection source, CopyContext context)
	{
		int i = 0;

		while (i < source.Count)
		{
			AddCopy(source[i], context);
			i++;
		}
	}

	internal int AddCopy(BaseItem source, CopyContext context)
	{
		BaseItem item = null;
		if (source is PropertyRecord)
		{
			item = new PropertyRecord(this);
			item.CopyFrom(source, context);
		}
		else if (source is ClassDefinition)
		{
			item = new ClassDefinition(this);
			item.CopyFrom(source, context);
		}
		else if (source is NodeState)
		{
			item = new NodeState(this);
			item.CopyFrom(source, context);
		}
		// The copy gets an Index one above the current highest. Its digits are then appended until
		// the server name is unused, so "X" with Index 5 tries "X5", then "X55".
		if (context != null && !context.beul())
		{
			int num = GetMaxIndex();
			item.Index = num + 1;
			if (!string.IsNullOrEmpty(item.Server))
			{
				while (FindByName(item.Server) != null)
				{
					item.Server = item.Server + item.Index.ToString();
				}
			}
		}
		// When context is null or beul() is true, a source of another type leaves item null and -1
		// is returned.
		if (item != null)
		{
			Add(item);
			// This returns the item's Index, not its list position, unlike IndexOfOrCreate.
			return item.Index;
		}
		return -1;
	}
}
