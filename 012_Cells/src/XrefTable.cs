/*
 * Tracks a list of GridPosition entries whose row is an id and whose column is a counter that
 * rolls into a new entry at 1024. Entry i maps to offset (i + 1) * 1024. The trailer holds a next
 * position in bvsw and a running total in bvsx. Methods that add entries recompute bvsw, and
 * AddEntry hands out ids by incrementing nextId.
 */
using System;
using System.Linq;
using System.Collections;
using System.Web;

internal sealed class XrefTable
{
	private IDocumentOwner trailer;
	[Tracked]
	private DocumentState state;
	private System.Collections.ArrayList entries;
	private ushort nextId = 0; // Last id

	internal XrefTable(DocumentState a)
	{
		state = a;
		entries = new System.Collections.ArrayList();
		trailer = new IDocumentOwner();
	}

	internal void CopyFrom(XrefTable a)
	{
		// Entries are copied one by one into new objects, so the two tables never share
		// GridPosition instances.
		trailer.bvsz(a.trailer);
		nextId = a.nextId;
		entries.Clear();
		for (int i = 0; i <= a.entries.Count - 1; i++)
		{
			GridPosition item = (GridPosition)a.entries[i];
			GridPosition new_item = new GridPosition();
			new_item.CopyFrom(item);
			entries.Add(new_item);
		}
	}

	internal int GetSize()
	{
		// For example, 3 entries give 16 + 24 = 40.
		return 16 + entries.Count * 8;
	}

	internal IDocumentOwner GetTrailer()
	{
		return trailer;
	}

	internal void SetTrailer(IDocumentOwner a)
	{
		this.trailer = a;
	}

	internal System.Collections.ArrayList GetEntries()
	{
		return this.entries;
	}

	internal UInt16 GetNextId() //Last id
	{
		return this.nextId;
	}

	internal void SetNextId(UInt16 a)
	{
		nextId = a;
	}

	internal void RemoveEntries(int a)
	{
		// The scan runs backwards so RemoveAt does not shift entries not yet visited. It also
		// tracks the highest remaining row, which replaces nextId if the removed id was the last
		// one.
		int ls = -1;

		for (int j = (entries.Count - 1); j >= 0; j--)
		{
			GridPosition item = (GridPosition)entries[j];
			if (a == item.row)
			{
				entries.RemoveAt(j);
			}
			else if (item.row > ls)
			{
				ls = (int)item.row;
			}
		}

		if (nextId == a)
		{
			nextId = (UInt16)ls;
		}
	}

	internal int FindEntryOffset(int a)
	{
		for (int i = 0; i < entries.Count; i++)
		{
			GridPosition item = (GridPosition)entries[i];
			if (a == item.row)
			{
				// The first entry with a matching row maps to (i + 1) * 1024, so index 2 gives
				// 3072. A missing row gives -1.
				return i * 1024 + 1024;
			}
		}
		return -1;
	}

	internal void AddEntries(int a, int b)
	{
		// A negative count is ignored. A count of zero adds nothing but still recomputes bvsw.
		if (b < 0)
		{
			return;
		}

		int i = 0;
		while (i < b)
		{
			GridPosition cc = new GridPosition();
			cc.row = a;
			cc.column = 0;
			GetEntries().Add(cc);
			i += 1;
		}

		GetTrailer().bvsw = ComputeNextPosition();
	}

	// get last position
	private int ComputeNextPosition()
	{
		// The default is count * 1024 + 1. If bvsw is already further on and spans more blocks
		// than there are entries, the result jumps past it: with 2 entries and bvsw = 5000,
		// ceil(4999 / 1024) = 5 > 2, giving (4 + 1) * 1024 + 1 = 5121.
		int newpos = entries.Count * 1024 + 1;
		if (newpos < GetTrailer().bvsw)
		{
			if (((int)Math.Ceiling((GetTrailer().bvsw - 1) / 1024d)) > entries.Count)
			{
				newpos = (int)((GetTrailer().bvsw / 1024 + 1) * 1024 + 1);
			}
		}
		return newpos;
	}

	internal EntryRef AddEntry(ShapeCollection2 a, DocumentState b)
	{
		// The increment comes first, so the first id handed out is 1. Each new entry starts with
		// column 1.
		nextId += 1; // ID
		GridPosition cc = new GridPosition();
		cc.row = nextId;
		cc.column = 1;
		GetEntries().Add(cc);

		GetTrailer().bvsw = ComputeNextPosition();

		GetTrailer().bvsy = 1;
		GetTrailer().bvsx = 1;

		// The reference receives the position just before the recomputed bvsw.
		return new EntryRef(a, b, (int)nextId, GetTrailer().bvsw - 1);
	}

	// b - value, by which position will be reduced
	internal void ReleaseRef(int a, int b)
	{
		// Only the last entry with a matching row is reduced.
		GetTrailer().bvsx -= b;

		for (int j = (entries.Count - 1); j >= 0; j--)
		{
			GridPosition item = (GridPosition)entries[j];
			if (item.row == a)
			{
				item.column -= b;
				break;
			}
		}
	}

	internal void MarkUsed(int a, int b)
	{
		for (int j = (entries.Count - 1); j >= 0; j--)
		{
			GridPosition item = (GridPosition)entries[j];
			if (item.row == a)
			{
				item.column = 1;
				break;
			}
		}

		GetTrailer().bvsx -= b;
	}

	internal int IncrementEntry(int a, int b)
	{
		for (int j = (entries.Count - 1); j >= 0; j--)
		{
			GridPosition item = (GridPosition)entries[j];
			if (item.row == a)
			{
				// When column + b lands in 1024 to 2047, for example 1000 + 30 = 1030, a new entry
				// for the same row is appended. The recomputed position minus one is then stored
				// and returned. Otherwise the method returns -1.
				if (((item.column + b) / 1024) == 1)
				{
					item = new GridPosition();
					item.row = a;
					item.column = 1;
					entries.Add(item);

					int newpos = entries.Count * 1024 + 1;
					if (newpos < GetTrailer().bvsw)
					{
						if (((int)Math.Ceiling((GetTrailer().bvsw - 1) / 1024d)) > entries.Count)
						{
							newpos = (int)((GetTrailer().bvsw / 1024 + 1) * 1024 + 1);
						}
					}

					newpos -= 1;
					GetTrailer().bvsw = newpos;
					return GetTrailer().bvsw;
				}
				break;
			}
		}
		return -1;
	}

	// b - value to be added
	internal int RetainEntry(int a, int b)
	{
		GetTrailer().bvsx += b;

		for (int j = (entries.Count - 1); j >= 0; j--)
		{
			GridPosition item = (GridPosition)entries[j];
			// Only the last entry may push bvsw out to (count + 1) * 1024 + 1, and only when bvsw
			// does not already lie beyond the existing blocks.
			if (item.row == a)
			{
				// Only last index can be extended
				if (j == (entries.Count - 1) && (int)(GetTrailer().bvsw / 1024) <= entries.Count)
				{
					GetTrailer().bvsw = (int)((entries.Count + 1) * 1024 + 1);
				}

				item.column += b;
				// A single-step increment that lands on 1025, 2049 and so on is stepped back by
				// one, and a new entry with column 1 is started. The method returns the new bvsw
				// without the minus one that IncrementEntry applies.
				if (b == 1 && item.column != 1 && (item.column % 1024) == 1)
				{
					item.column -= 1;

					item = new GridPosition();
					item.row = a;
					item.column = 1;
					entries.Add(item);

					int newpos = entries.Count * 1024 + 1;
					if (newpos < GetTrailer().bvsw)
					{
						if (((int)Math.Ceiling((GetTrailer().bvsw - 1) / 1024d)) > entries.Count)
						{
							newpos = (int)((GetTrailer().bvsw / 1024 + 1) * 1024 + 1);
						}
					}
					GetTrailer().bvsw = newpos;
					return GetTrailer().bvsw;
				}
				break;
			}
		}
		return -1;
	}
}
