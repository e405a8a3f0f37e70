/*
 * Keeps a list of named entries, most of them sections of records, and two group tables that are
 * created on first use and map group numbers to pairs of a 1-based entry position and a 0-based
 * record position. AddBytes and AddReference register a value with the workbook and put a
 * reference record in a named section, which is created on demand. They return a 1-based group
 * number in the secondary table, and ReadBytes and ResolveItem follow a group back to the stored
 * value. GetCount counts color-rule records in shared sections once and caches the result, and it
 * can add a default section when none exist.
 */
using System;
using System.Collections.Generic;

internal sealed class MetadataBuilder
{
	internal List<Node3> Entries;

	internal List<string> Names;

	internal GroupIndex PrimaryTable;

	internal GroupIndex SecondaryTable;

	internal string Label;

	private int ruleCount;

	private int[] ruleIndexes;

	internal MetadataBuilder()
	{
		Entries = new List<Node3>();
		// A value of -1 marks the color-rule count as not yet computed, and the first GetCount
		// call replaces it with 0 or more.
		ruleCount = -1;
	}

	internal bool HasEntries()
	{
		return Entries.Count > 0;
	}

	internal Node3 FindEntry(string str)
	{
		Node3 result = null;
		foreach (Node3 i in Entries)
		{
			if (i.Header.GetName() == str)
			{
				return result = i;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the 1-based position of the first entry with this name, or 0 when there is none.
	/// Only when flag is set and the name equals the pooled section name does it append a new named
	/// section and return its position, which is the new Count.
	/// </summary>
	internal int AddOrFindEntry(string str, bool flag)
	{
		int num = 0;
		foreach (Node3 i in Entries)
		{
			int num2 = num + 1;
			num = num2;
			if (i.Header.GetName() == str)
			{
				return num;
			}
		}
		if (flag && str == StringPool.Lookup(-187942314))
		{
			Section section = new Section();
			section.Header.InitializeNamed();
			Entries.Add(section);
			return Entries.Count;
		}
		return 0;
	}

	internal int InvalidIndex()
	{
		return -1;
	}

	internal void Apply(IItemStore para)
	{
	}

	/// <summary>
	/// Counting runs only while the cache is -1, so a cached 0 skips the loop. Every rule after the
	/// first adds its 1-based count minus one, so the array comes out ascending: three rules give a
	/// count of 3 and ruleIndexes of [1, 2].
	/// </summary>
	internal int GetCount(bool flag)
	{
		if (ruleCount > 0)
		{
			return ruleCount;
		}
		if (ruleCount == -1)
		{
			ruleCount = 0;
			IntList list = new IntList();
			foreach (Node3 entry in Entries)
			{
				if (entry.GetAccess() != AccessLevel2.Shared)
				{
					continue;
				}
				foreach (ContextBase2 record in ((Section)entry).Records)
				{
					if (record.GetContext() == RecordKind.ColorRule)
					{
						ruleCount++;
						if (ruleCount > 1)
						{
							list.Add(ruleCount - 1);
						}
					}
				}
			}
			if (list.GetCount() > 0)
			{
				ruleIndexes = list.ToArray(false);
			}
		}
		if (ruleCount > 0)
		{
			return ruleCount;
		}
		// When no rules were found and flag is set, a default section holding one rule is added
		// and the count is fixed at 1.
		if (flag)
		{
			AddDefaultSection();
			ruleCount = 1;
		}
		return ruleCount;
	}

	/// <summary>
	/// Returns true when index equals the total count or appears in ruleIndexes. The ascending
	/// order from GetCount is what makes BinarySearch valid here.
	/// </summary>
	internal bool ContainsIndex(int index)
	{
		if (GetCount(false) == index)
		{
			return true;
		}
		if (ruleCount >= 1)
		{
			if (ruleIndexes == null)
			{
				return false;
			}
			if (ruleIndexes.Length == 1)
			{
				return ruleIndexes[0] == index;
			}
			return Array.BinarySearch(ruleIndexes, index) > -1;
		}
		return false;
	}

	private void AddDefaultSection()
	{
		Section section = new Section();
		section.Header.Initialize();
		ColorRuleBase rule = new ColorRuleBase();
		rule.isStrSource = true;
		rule.isCellSource = false;
		section.AddRecord(rule);
		Entries.Add(section);
		// Groups store 1-based entry positions, so the new section's position is the new Count,
		// paired with record 0.
		IndexPair pair = new IndexPair(Entries.Count, 0);
		List<IndexPair> list = new List<IndexPair>();
		list.Add(pair);
		GetPrimaryTable().Groups.Add(list);
	}

	internal GroupIndex GetPrimaryTable()
	{
		if (PrimaryTable == null)
		{
			PrimaryTable = new GroupIndex();
		}
		return PrimaryTable;
	}

	internal GroupIndex GetSecondaryTable()
	{
		if (SecondaryTable == null)
		{
			SecondaryTable = new GroupIndex();
		}
		return SecondaryTable;
	}

	internal int AddBytes(byte[] rec, Workbook3 xfs)
	{
		IndexedItem item = new IndexedItem(xfs.GetBlobs().Add(rec, null));
		return AddReference(item, xfs);
	}

	private int FindReference(int rowIndex, Section section)
	{
		ContextBase2 record = null;
		int num = -1;
		foreach (ContextBase2 item in section.Records)
		{
			record = item;
			num++;
			if (record.GetContext() == RecordKind.Reference && ((ReferenceRecord)record).ValueIndex == rowIndex)
			{
				return num;
			}
		}
		return -1;
	}

	/// <summary>
	/// An existing group is reused only when the section already holds a reference to the same
	/// value index and the secondary table already lists that pair. Otherwise a new reference
	/// record and a one-pair group are appended, and the new group count is returned.
	/// </summary>
	internal int AddReference(TypedValueBase value, Workbook3 xfs)
	{
		int num = xfs.GetValues().Register(value);
		int num2 = AddOrFindEntry(StringPool.Lookup(-187942314), true);
		Section section = Entries[num2 - 1] as Section;
		int num3 = FindReference(num, section);
		if (SecondaryTable != null && num3 != -1)
		{
			int num4 = GetSecondaryTable().FindGroup(num2, num3);
			if (num4 != -1)
			{
				// The position from FindGroup is shifted by one so that callers always receive
				// 1-based group numbers.
				return num4 + 1;
			}
		}
		ContextBase2 item = new ReferenceRecord(num);
		section.Records.Add(item);
		num3 = section.Records.Count - 1;
		IndexPair item2 = new IndexPair(num2, num3);
		List<IndexPair> list = new List<IndexPair>();
		list.Add(item2);
		GetSecondaryTable().Groups.Add(list);
		return GetSecondaryTable().Groups.Count;
	}

	internal byte[] ReadBytes(int index, Workbook3 xfs)
	{
		TypedValueBase value = ResolveItem(index, xfs);
		if (value != null)
		{
			TokenKind2 kind = value.GetKind();
			if (kind == TokenKind2.Indexed)
			{
				IndexedItem item = value as IndexedItem;
				// Only a non-negative index is looked up in the workbook's blob list, and any
				// other case ends in null.
				if (item != null && item.Index > -1)
				{
					return xfs.GetBlobs().GetItems()[item.Index].GetBytes();
				}
			}
		}
		return null;
	}

	internal TypedValueBase ResolveItem(int index, Workbook3 xfs)
	{
		// Only the first pair of the group at this index is read. Its First value is a 1-based
		// entry position and its Second value is a 0-based record position.
		IndexPair pair = SecondaryTable.Groups[index][0];
		Node3 entry = Entries[pair.First - 1];
		if (entry.GetNodeKind() == NodeKind.Section)
		{
			ContextBase2 record = ((Section)entry).Records[pair.Second];
			if (record.GetContext() == RecordKind.Reference)
			{
				ReferenceRecord reference = record as ReferenceRecord;
				return xfs.GetValues().Get(reference.ValueIndex);
			}
		}
		return null;
	}
}
