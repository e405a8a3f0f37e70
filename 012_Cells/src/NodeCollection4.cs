/*
 * Holds ReportModel items for one Workbook3 and finds or copies models that come from other
 * workbooks. FindOrAdd returns a model unchanged when its host already uses this workbook.
 * Otherwise it reuses an item matched by IndexOfItem, or copies the model into a new item appended
 * at the end.
 */
using System;
using System.Collections;
using System.Diagnostics;

internal sealed class NodeCollection4 : CollectionBase
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
	internal Workbook3 backing;

	internal NodeCollection4(Workbook3 workbook)
	{
		backing = workbook;
	}

	internal Workbook3 GetBacking()
	{
		return backing;
	}

	internal ReportModel FindOrAdd(ReportModel model, Worksheet3 sheet, CopyContext context)
	{
		if (model.Host.backing == backing)
		{
			return model;
		}
		int num = IndexOfItem(model);
		if (num != -1)
		{
			return this[num];
		}
		ReportModel copy = new ReportModel(this);
		copy.CopyFrom(model, context);
		AddItem(copy);
		return copy;
	}

	public int IndexOfItem(ReportModel model)
	{
		// Matching starts from the entry that the model's bfqm selects in its own host; a missing
		// entry, or any exception during the lookup, means no match.
		EntryBase entry = model.GetContextHost().bcyj().apze(model.Properties.bfqm);
		if (entry == null)
		{
			return -1;
		}
		int num;
		try
		{
			FormatOptions2 options = new FormatOptions2(backing.bcwg(), default(ParseMode2));
			options.aitg();
			num = GetBacking().bcyj().apze(entry.CreateNode(), entry.GetNamesFor(options));
		}
		catch (Exception)
		{
			return -1;
		}
		// A matching entry in this workbook is mapped back to the item whose bfqm equals that
		// entry's afco.
		if (num != -1)
		{
			EntryBase found = GetBacking().bcyj()[num];
			NodeCollection4 items = GetBacking().bcxn();
			int count = items.Count;
			for (int i = 0; i < count; i++)
			{
				if (items[i].Properties.bfqm == found.afco)
				{
					return i;
				}
			}
		}
		return -1;
	}

	internal int AddItem(ReportModel model)
	{
		InnerList.Add(model);
		return InnerList.Count - 1;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public ReportModel this[int index] => (ReportModel)InnerList[index];

	/// <summary>
	/// Compares by reference, unlike IndexOfItem, and returns -1 when the model is absent.
	/// </summary>
	internal int LocateItem(ReportModel model)
	{
		int num = 0;
		while (true)
		{
			if (num < Count)
			{
				if (this[num] == model)
				{
					break;
				}
				num++;
				continue;
			}
			return -1;
		}
		return num;
	}
}
