/*
 * Keeps case-insensitive named counters for a drawing document, seeded from the nearest table
 * found among the document's footer nodes or enclosing drawings. Each inherited entry links to its
 * parent entry, so additions flow into the parent's total and reads of the total come from the top
 * of that chain until the entry is redefined. Counts are split into a total, a total count and a
 * peak count, which the kind string selects. All sums saturate at the int range instead of
 * wrapping.
 */
using System.Collections.Generic;

/// <summary>
/// Keeps named counters for a document scope, inherited from the nearest parent table.
/// </summary>
internal sealed class ScopeNameTable : IValueSink, IScope
{
	private Dictionary<string, ScopeNameTable.ScopeEntry> entries;
	private IDrawingDocument source;
	private ScopeNameTable parent;

	public ScopeNameTable(IDrawingDocument document)
	{
		source = document;
		parent = FindParentTable(document);
		InitializeEntries();
	}

	public static readonly string PrimaryKind = ResourceStrings2.GetString(-923520673);
	public static readonly string SecondaryKind = ResourceStrings2.GetString(-923520693);

	private static ScopeNameTable FindParentTable(IDrawingDocument document)
	{
		// Footer siblings are checked first; the first one that is a resource store supplies the
		// table.
		for (IDocumentNode2 node = document.GetFooter(); node != null; node = node.NextSibling())
		{
			IResourceStore store = node as IResourceStore;
			if (store != null)
			{
				return (ScopeNameTable)store.GetCatalog();
			}
		}

		// Climbing stops at a parent that is missing or not a drawing node, leaving the table
		// without a parent.
		if (document.GetParent() == null || document.GetParent().GetStyle() != NodeKind.Drawing)
		{
			return null;
		}

		document = document.GetParent() as IDrawingDocument;
		IResourceStore documentStore = document as IResourceStore;
		if (documentStore != null)
		{
			return (ScopeNameTable)documentStore.GetCatalog();
		}

		return FindParentTable(document);
	}

	private void InitializeEntries()
	{
		entries = new Dictionary<string, ScopeNameTable.ScopeEntry>();
		if (parent == null)
		{
			return;
		}

		// Each parent entry is cloned with a back link, so the child starts with the parent's
		// values.
		foreach (ScopeNameTable.ScopeEntry entry in parent.entries.Values)
		{
			entries.Add(entry.GetName(), entry.CloneFor(this));
		}
	}

	public IDrawingDocument GetSource()
	{
		return source;
	}

	public bool TryGetCount(string name, out int count)
	{
		// Names are lowercased in every lookup, so names differing only in case share one entry; a
		// null name throws.
		name = name.ToLowerInvariant();
		if (entries.ContainsKey(name))
		{
			// Reports the total of the topmost linked entry, not this table's own copy.
			count = entries[name].GetTotal();
			return true;
		}

		count = 0;
		return false;
	}

	public int GetCount(string name, string kind)
	{
		name = name.ToLowerInvariant();
		if (PrimaryKind == kind)
		{
			if (entries.ContainsKey(name))
			{
				return entries[name].GetTotalCount();
			}
		}
		else if (SecondaryKind == kind && entries.ContainsKey(name))
		{
			return entries[name].GetPeakCount();
		}

		return 0;
	}

	public void AddValue(string name)
	{
		AddValue(name, 1, null);
	}

	public void AddValue(string name, string kind)
	{
		AddValue(name, 1, kind);
	}

	public void AddValue(string name, int amount)
	{
		AddValue(name, amount, null);
	}

	public void AddValue(string name, int amount, string kind)
	{
		name = name.ToLowerInvariant();
		if (entries.ContainsKey(name))
		{
			entries[name].Add(amount, kind);
			return;
		}

		// A new entry starts all three counts at the amount and ignores the kind.
		entries.Add(name, new ScopeNameTable.ScopeEntry(name, amount, this));
	}

	public void SetValue(string name)
	{
		SetValue(name, 0, null);
	}

	public void SetValue(string name, string kind)
	{
		SetValue(name, 0, kind);
	}

	public void SetValue(string name, int value)
	{
		SetValue(name, value, null);
	}

	public void SetValue(string name, int value, string kind)
	{
		name = name.ToLowerInvariant();
		if (entries.ContainsKey(name))
		{
			entries[name].Redefine(value, kind);
			return;
		}

		entries.Add(name, new ScopeNameTable.ScopeEntry(name, value, this));
	}

	public ScopeNameTable GetChildScope(string name)
	{
		name = name.ToLowerInvariant();
		if (entries.ContainsKey(name))
		{
			return entries[name].GetScope();
		}

		// Unknown names fall back to this table.
		return this;
	}

	internal sealed class ScopeEntry
	{
		private string name;
		private int total;
		private ScopeNameTable.ScopeEntry parentEntry;
		private int totalCount;
		private int peakCount;
		private ScopeNameTable owner;
		private ScopeNameTable scope;

		public ScopeEntry(string name, int value, ScopeNameTable table)
		{
			this.name = name;
			peakCount = value;
			total = totalCount = value;
			owner = table;
			scope = table;
		}

		public ScopeNameTable GetScope()
		{
			return scope;
		}

		public string GetName()
		{
			return name;
		}

		public int GetTotal()
		{
			if (parentEntry != null)
			{
				return parentEntry.GetTotal();
			}

			return total;
		}

		public int GetTotalCount()
		{
			return totalCount;
		}

		public int GetPeakCount()
		{
			return peakCount;
		}

		private int SaturatingAdd(int first, int second)
		{
			// Adds in long before clamping; for example int.MaxValue plus 1 gives int.MaxValue
			// rather than wrapping to int.MinValue.
			long sum = (long)first + (long)second;
			if (sum < int.MinValue)
			{
				return int.MinValue;
			}

			if (sum > int.MaxValue)
			{
				return int.MaxValue;
			}

			return (int)sum;
		}

		public void Add(int amount, string kind)
		{
			if (parentEntry != null)
			{
				// With a parent link the parent's total grows too; for example parent total 3,
				// child adds 2: both totals become 5 while the parent's other counts stay.
				parentEntry.total = SaturatingAdd(amount, parentEntry.total);
			}

			total = SaturatingAdd(amount, total);
			// A null or primary kind updates both counts, the secondary kind only the peak, and
			// any other kind only the total.
			if (kind == null || kind == ScopeNameTable.PrimaryKind)
			{
				totalCount = SaturatingAdd(amount, totalCount);
				peakCount = SaturatingAdd(amount, peakCount);
				return;
			}

			if (kind == ScopeNameTable.SecondaryKind)
			{
				peakCount = SaturatingAdd(amount, peakCount);
			}
		}

		public void Redefine(int value, string kind)
		{
			// Redefining cuts the parent link and returns the scope to the owning table, so later
			// totals are local.
			parentEntry = null;
			scope = owner;
			if (kind == null || kind == ScopeNameTable.PrimaryKind)
			{
				total = value;
				totalCount = value;
				peakCount = value;
				return;
			}

			if (kind == ScopeNameTable.SecondaryKind)
			{
				peakCount = value;
			}
		}

		public ScopeNameTable.ScopeEntry CloneFor(ScopeNameTable table)
		{
			ScopeNameTable.ScopeEntry clone = new ScopeNameTable.ScopeEntry(name, total, table);
			clone.parentEntry = this;
			clone.scope = scope;
			return clone;
		}
	}
}
