/// <summary>
/// Caches Row objects in a singly linked list kept in most-recently-used order, with head as the
/// latest. Lookups walk from head and move a hit to the front; on a miss they build a row and put
/// it at the front. When the walk reaches the node at position capacity, that node and everything
/// after it are dropped, and the node is reused for the new row.
/// </summary>
internal sealed class RecencyCache : CellStore2
{
	private readonly int capacity;

	private int currentIndex;

	private CacheNode head;

	internal RecencyCache(int capacity, Worksheet2 sheet, RowCollection2 rows)
		: base(sheet, rows)
	{
		this.capacity = capacity;
		// Stays -1 until the first GetOrAdd records an index; lyz reads it and overwrites it.
		currentIndex = -1;
	}

	internal override void Dispatch(IItemStore store)
	{
		if (head == null)
		{
			return;
		}
		CacheNode node = head;
		// Entries are visited from most to least recently used.
		do
		{
			node.entry.Data.mwt(store);
			node = node.next;
		}
		while (node != null);
	}

	public override int lyz()
	{
		return currentIndex;
	}

	public override void lyz(int value)
	{
		currentIndex = value;
	}

	public override void CloseAll()
	{
		// Closes each cached row's cells while advancing head, so the list is empty afterwards.
		for (; head != null; head = head.next)
		{
			head.entry.Cells.zeb();
		}
	}

	public override Row MoveToFront(int index)
	{
		if (head == null)
		{
			return null;
		}
		// Matching uses GetCount, and a miss returns null without creating anything.
		if (head.entry.GetCount() == index)
		{
			return head.entry;
		}
		CacheNode previous = head;
		for (CacheNode node = head.next; node != null; node = node.next)
		{
			if (node.entry.GetCount() == index)
			{
				previous.next = node.next;
				node.next = head;
				head = node;
				return head.entry;
			}
			previous = node;
		}
		return null;
	}

	public override Row GetOrAdd(int index, bool create)
	{
		currentIndex = index;
		if (head == null)
		{
			head = new CacheNode();
			head.entry = new Row(pgd, pge, pge.bige.mwp(index), create);
			return head.entry;
		}
		// Hits match on the value that mwt maps index to, and rxk then gives the hit row the
		// requested index.
		int num = pge.bige.mwt(index);
		if (head.entry.GetCount() == num)
		{
			head.entry.Data.rxk(index);
			return head.entry;
		}
		CacheNode previous = head;
		CacheNode node = head.next;
		// num2 is node's position, counting head as 1. With capacity 3 and a list A, B, C,
		// reaching C evicts it, leaving new, A, B.
		int num2 = 2;
		while (true)
		{
			if (node == null)
			{
				node = new CacheNode();
				// Only a row built for an empty cache uses the create argument; rows added later
				// are always built with true.
				node.entry = new Row(pgd, pge, pge.bige.mwp(index), true);
				node.next = head;
				head = node;
				return head.entry;
			}
			if (node.entry.GetCount() == num)
			{
				node.entry.Data.rxk(index);
				previous.next = node.next;
				node.next = head;
				head = node;
				return head.entry;
			}
			if (num2 >= capacity)
			{
				previous.next = null;
				node.entry = new Row(pgd, pge, pge.bige.mwp(index), true);
				node.next = head;
				head = node;
				return head.entry;
			}
			previous = node;
			node = node.next;
			num2++;
		}
	}

	public override Row GetOrAddChecked(int index, bool first, bool second, bool third)
	{
		if (head == null)
		{
			Row row = pgi(index, first, second, third);
			if (row == null)
			{
				return null;
			}
			head = new CacheNode();
			head.entry = row;
			return row;
		}
		// A row matching rxt is returned only if pgh accepts it; otherwise it is unlinked and null
		// is returned.
		if (head.entry.Data.rxt() == index)
		{
			if (pgh(head.entry, first, second))
			{
				return head.entry;
			}
			head = head.next;
			return null;
		}
		CacheNode previous = head;
		CacheNode node = head.next;
		int num = 2;
		while (true)
		{
			if (node == null)
			{
				// If pgi builds nothing, the list is left as it was.
				Row row2 = pgi(index, first, second, third);
				if (row2 == null)
				{
					return null;
				}
				node = new CacheNode();
				node.next = head;
				node.entry = row2;
				head = node;
				return row2;
			}
			if (node.entry.Data.rxt() == index)
			{
				if (pgh(node.entry, first, second))
				{
					previous.next = node.next;
					node.next = head;
					head = node;
					return head.entry;
				}
				previous.next = node.next;
				return null;
			}
			if (num >= capacity)
			{
				Row row3;
				if ((row3 = pgi(index, first, second, third)) == null)
				{
					return null;
				}
				previous.next = null;
				node.entry = row3;
				node.next = head;
				head = node;
				return row3;
			}
			previous = node;
			node = node.next;
			num++;
		}
	}

	private sealed class CacheNode
	{
		internal CacheNode next;

		internal Row entry;
	}
}
