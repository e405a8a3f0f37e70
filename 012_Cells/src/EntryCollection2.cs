/*
 * Keeps an ordered list of eao entries tied to a HeaderSource2, and finds or removes them by two
 * keys: a sheet's oqg number and a name. Find takes that number from the source's bxyh list at the
 * given index, and the removal methods take it from the graphic's sheet and match on its cell
 * name. Add appends a given entry, while AddNew and AppendNew each build a new eao from this
 * collection and the graphic; all three return the new zero-based position.
 */
using System;
using System.Collections;

using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed class EntryCollection2 : CollectionBase
{
	[Tracked]
	[DebuggerBrowsable (DebuggerBrowsableState.Never)]
	internal
		HeaderSource2
		source
	;

	[IndexerName ("Item")]
	[DebuggerBrowsable (DebuggerBrowsableState.Never)]
	public
		eao
		this
	[
			int
			index
	]
	{
		get
		{
			return (eao)this.InnerList[index];
		}
	}

	internal
		EntryCollection2(HeaderSource2
			source)
	{
		this.source = source;
	}

	internal
		eao
		Find(string
			name,
			int
			index)
	{
		int oqg = this.source.bxyh()[index].oqg();
		for (int i = 0; i < this.Count; i++)
		{
			eao eao = this[i];
			// Entries with a null aqov are skipped, and the first entry that matches is returned.
			if (oqg == eao.aqou() && eao.aqov() != null && eao.aqov().Equals(name))
			{
				return eao;
			}
		}

		return null;
	}

	internal
		int
		Add(eao
			entry)
	{
		this.InnerList.Add(entry);
		return this.InnerList.Count - 1;
	}

	internal
		int
		AddNew(SheetGraphic
			graphic)
	{
		this.InnerList.Add(new eao(this, graphic));
		return this.InnerList.Count - 1;
	}

	internal
		void
		RemoveItem(SheetGraphic
			graphic)
	{
		int oqg = graphic.GetSheet().oqg();
		for (int i = 0; i < this.Count; i++)
		{
			if (this[i].aqou() == oqg && this[i].aqov() != null && this[i].aqov().Equals(graphic.GetCellName()))
			{
				this.RemoveAt(i);
				// Stepping i back after RemoveAt means the element that moved into slot i is still
				// checked, so every match is removed.
				i--;
			}
		}
	}

	internal
		int
		AppendNew(SheetGraphic
			graphic)
	{
		this.InnerList.Add(new eao(this, graphic));
		return this.InnerList.Count - 1;
	}

	internal
		void
		RemoveEntry(SheetGraphic
			graphic)
	{
		int oqg = graphic.GetSheet().oqg();
		for (int i = 0; i < this.Count; i++)
		{
			if (this[i].aqou() == oqg && this[i].aqov() != null && this[i].aqov().Equals(graphic.GetCellName()))
			{
				this.RemoveAt(i);
				i--;
			}
		}
	}
}
