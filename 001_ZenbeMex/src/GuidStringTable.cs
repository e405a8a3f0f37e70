/*
 * Builds a lookup from Guid to string out of texts taken from StringTable2. The first 32
 * characters of each text are read as its Guid key, and the whole text is the stored value. The
 * constructor fills the table once in a fixed order, with its first entry chosen by
 * RenderSettings2.dnoq(). AddEntry can add more entries later, and a text whose key is already
 * present replaces the earlier one. Reads go through the indexer, which falls back to the entry
 * under default(Guid) when a key is missing.
 */
using System;
using System.Collections.Generic;

internal sealed class GuidStringTable
{
	internal GuidStringTable()
	{
		// Only the first entry depends on RenderSettings2.dnoq(), which picks one of two lookup
		// texts; every later AddEntry call runs unconditionally.
		if (RenderSettings2.dnoq())
		{
			this.AddEntry(StringTable2.Lookup(-2076555207));
		}
		else
		{
			this.AddEntry(StringTable2.Lookup(-2076554963));
		}
		// Entries are added in this fixed order. Because AddEntry replaces on a repeated key, a
		// later text whose first 32 characters parse to the same Guid as an earlier one wins.
		this.AddEntry(StringTable2.Lookup(-2076554473));
		this.AddEntry(StringTable2.Lookup(-2076554690));
		this.AddEntry(StringTable2.Lookup(-2076553947));
		this.AddEntry(StringTable2.Lookup(-2076554151));
		this.AddEntry(StringTable2.Lookup(-2076553345));
		this.AddEntry(StringTable2.Lookup(-2076553652));
		this.AddEntry(StringTable2.Lookup(-2076556946));
		this.AddEntry(StringTable2.Lookup(-2076557167));
		this.AddEntry(StringTable2.Lookup(-2076556359));
		this.AddEntry(StringTable2.Lookup(-2076556627));
		this.AddEntry(StringTable2.Lookup(-2076555823));
		this.AddEntry(StringTable2.Lookup(-2076556039));
		this.AddEntry(StringTable2.Lookup(-2076555295));
		this.AddEntry(StringTable2.Lookup(-2076542691));
		this.AddEntry(StringTable2.Lookup(-2076542934));
		this.AddEntry(StringTable2.Lookup(-2076542756));
		this.AddEntry(StringTable2.Lookup(-2076542081));
		this.AddEntry(StringTable2.Lookup(-2076542456));
		this.AddEntry(StringTable2.Lookup(-2076541669));
		this.AddEntry(StringTable2.Lookup(-2076541931));
		this.AddEntry(StringTable2.Lookup(-2076541127));
		this.AddEntry(StringTable2.Lookup(-2076541390));
		this.AddEntry(StringTable2.Lookup(-2076544734));
		this.AddEntry(StringTable2.Lookup(-2076544946));
		this.AddEntry(StringTable2.Lookup(-2076544137));
		this.AddEntry(StringTable2.Lookup(-2076544390));
		this.AddEntry(StringTable2.Lookup(-2076543642));
		this.AddEntry(StringTable2.Lookup(-2076543814));
		this.AddEntry(StringTable2.Lookup(-2076543139));
		this.AddEntry(StringTable2.Lookup(-2076543402));
		this.AddEntry(StringTable2.Lookup(-2076546689));
		this.AddEntry(StringTable2.Lookup(-2076546919));
		this.AddEntry(StringTable2.Lookup(-2076546117));
		this.AddEntry(StringTable2.Lookup(-2076546343));
		this.AddEntry(StringTable2.Lookup(-2076545537));
		this.AddEntry(StringTable2.Lookup(-2076545821));
		this.AddEntry(StringTable2.Lookup(-2076545038));
		this.AddEntry(StringTable2.Lookup(-2076545305));
		this.AddEntry(StringTable2.Lookup(-2076549106));
		this.AddEntry(StringTable2.Lookup(-2076548314));
		this.AddEntry(StringTable2.Lookup(-2076548528));
		this.AddEntry(StringTable2.Lookup(-2076547720));
		this.AddEntry(StringTable2.Lookup(-2076548015));
		this.AddEntry(StringTable2.Lookup(-2076547203));
		this.AddEntry(StringTable2.Lookup(-2076547438));
		this.AddEntry(StringTable2.Lookup(-2076567224));
		// This lookup id was already added above, so this call stores the same text again under
		// the same key and leaves the entry count unchanged.
		this.AddEntry(StringTable2.Lookup(-2076543402));
		this.AddEntry(StringTable2.Lookup(-2076567069));
		this.AddEntry(StringTable2.Lookup(-2076566754));
		this.AddEntry(StringTable2.Lookup(-2076566990));
		this.AddEntry(StringTable2.Lookup(-2076566188));
		this.AddEntry(StringTable2.Lookup(-2076566418));
		this.AddEntry(StringTable2.Lookup(-2076565624));
		this.AddEntry(StringTable2.Lookup(-2076565854));
		this.AddEntry(StringTable2.Lookup(-2076569130));
		this.AddEntry(StringTable2.Lookup(-2076569348));
		this.AddEntry(StringTable2.Lookup(-2076569070));
		this.AddEntry(StringTable2.Lookup(-2076568269));
		this.AddEntry(StringTable2.Lookup(-2076568540));
		this.AddEntry(StringTable2.Lookup(-2076567731));
		this.AddEntry(StringTable2.Lookup(-2076567959));
		this.AddEntry(StringTable2.Lookup(-2076571242));
		this.AddEntry(StringTable2.Lookup(-2076571478));
		this.AddEntry(StringTable2.Lookup(-2076570667));
		this.AddEntry(StringTable2.Lookup(-2076570881));
		this.AddEntry(StringTable2.Lookup(-2076570138));
		this.AddEntry(StringTable2.Lookup(-2076569797));
		this.AddEntry(StringTable2.Lookup(-2076570073));
		this.AddEntry(StringTable2.Lookup(-2076573360));
		this.AddEntry(StringTable2.Lookup(-2076573609));
		this.AddEntry(StringTable2.Lookup(-2076572857));
		this.AddEntry(StringTable2.Lookup(-2076573082));
		this.AddEntry(StringTable2.Lookup(-2076572320));
		this.AddEntry(StringTable2.Lookup(-2076572495));
		this.AddEntry(StringTable2.Lookup(-2076571689));
		this.AddEntry(StringTable2.Lookup(-2076572039));
		this.AddEntry(StringTable2.Lookup(-2076571932));
		this.AddEntry(StringTable2.Lookup(-2076559357));
		this.AddEntry(StringTable2.Lookup(-2076559148));
		this.AddEntry(StringTable2.Lookup(-2076558349));
		this.AddEntry(StringTable2.Lookup(-2076558057));
		this.AddEntry(StringTable2.Lookup(-2076558283));
		this.AddEntry(StringTable2.Lookup(-2076557476));
		this.AddEntry(StringTable2.Lookup(-2076557719));
		this.AddEntry(StringTable2.Lookup(-2076561002));
		this.AddEntry(StringTable2.Lookup(-2076561238));
		this.AddEntry(StringTable2.Lookup(-2076560438));
		this.AddEntry(StringTable2.Lookup(-2076560665));
		this.AddEntry(StringTable2.Lookup(-2076560368));
		this.AddEntry(StringTable2.Lookup(-2076559605));
		this.AddEntry(StringTable2.Lookup(-2076559858));
		this.AddEntry(StringTable2.Lookup(-2076563160));
		this.AddEntry(StringTable2.Lookup(-2076563371));
		this.AddEntry(StringTable2.Lookup(-2076563232));
		this.AddEntry(StringTable2.Lookup(-2076562939));
		this.AddEntry(StringTable2.Lookup(-2076562138));
		this.AddEntry(StringTable2.Lookup(-2076562369));
		this.AddEntry(StringTable2.Lookup(-2076561646));
		this.AddEntry(StringTable2.Lookup(-2076561877));
		this.AddEntry(StringTable2.Lookup(-2076565172));
		this.AddEntry(StringTable2.Lookup(-2076565390));
		this.AddEntry(StringTable2.Lookup(-2076564595));
		this.AddEntry(StringTable2.Lookup(-2076564823));
		this.AddEntry(StringTable2.Lookup(-2076564010));
		this.AddEntry(StringTable2.Lookup(-2076564375));
		this.AddEntry(StringTable2.Lookup(-2076563559));
	}

	internal void AddEntry(string d)
	{
		// The first 32 characters must be 32 hex digits that Guid(string) accepts. A shorter text
		// makes Substring throw ArgumentOutOfRangeException, and non-hex characters make the Guid
		// constructor throw FormatException. The rest of the text is not parsed but is kept,
		// because the whole string d is stored.
		Guid key = new Guid(d.Substring(0, 32));
		// A new key is added, and an existing key has its text overwritten, so duplicates never
		// throw here.
		if (!this.entries.ContainsKey(key))
		{
			this.entries.Add(key, d);
			return;
		}
		this.entries[key] = d;
	}

	internal string this[Guid d]
	{
		get
		{
			// A missing key falls back to the entry stored under default(Guid); if no added text
			// parsed to that key, the fallback lookup itself throws KeyNotFoundException.
			if (this.entries.ContainsKey(d))
			{
				return this.entries[d];
			}
			return this.entries[default(Guid)];
		}
	}

	/// <summary>
	/// Filled by the constructor and by AddEntry, and read only through the indexer.
	/// </summary>
	private readonly Dictionary<Guid, string> entries = new Dictionary<Guid, string>();
}
