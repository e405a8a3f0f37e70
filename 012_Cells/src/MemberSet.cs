/*
 * Collects records built from a format table into lists and index maps. Build seeds two default
 * hint entries and one default string entry. It then registers table entry 0, then entry 15, then
 * every other entry in order, each through AddGlyph. AddGlyph reuses matching hint and string
 * entries and files each record as simple or composite by bmkd(). Table positions map to list
 * indices in SimpleIndexMap and CompositeIndexMap, which GetGlyph reads.
 */
using System;
using System.Collections;
internal sealed class MemberSet
{
	[TrackedAttribute]
	private BuildContext context;

	internal ArrayList HintEntries = new ArrayList();

	internal ArrayList StringEntries = new ArrayList();

	internal ArrayList SimpleRecords = new ArrayList();

	internal ArrayList CompositeRecords = new ArrayList();

	internal ArrayList NameEntries = new ArrayList();

	internal Hashtable CompositeIndexMap = new Hashtable();

	internal Hashtable SimpleIndexMap = new Hashtable();

	internal static MemberSet Build(BuildContext a)
	{
		MemberSet set = new MemberSet();
		set.context = a;
		set.AddDefaultStems();
		set.AddDefaultContours();
		CellFormatTable2 table = a.bbar.apnn().bcxe();
		CellFormat7 format = table.afmd(0);
		format.bmjm(false);
		set.AddGlyph(format, 0);
		format = table.afmd(15);
		format.bmjm(true);
		set.AddGlyph(format, 15);
		int num = table.afme();
		for (int i = 1; i < num; i++)
		{
			if (i != 15)
			{
				format = table.afmd(i);
				set.AddGlyph(format, i);
			}
		}
		return set;
	}

	internal void AddDefaultStems()
	{
		RefEntry first = new RefEntry();
		first.arnv = new MarkerSeries();
		first.arnv.Label = StringPool.Lookup(-187703450);
		first.arnu = this.HintEntries.Add(first);
		RefEntry second = new RefEntry();
		second.arnv = new MarkerSeries();
		second.arnv.Label = StringPool.Lookup(-187919295);
		second.arnu = this.HintEntries.Add(second);
	}

	internal void AddDefaultContours()
	{
		StringEntry entry = new StringEntry();
		entry.bxsn = new KeyIdentity();
		entry.bxsp = new KeyIdentity();
		entry.bxsm = new KeyIdentity();
		entry.bxso = new KeyIdentity();
		entry.bxsq = new KeyIdentity();
		entry.bxsl = this.StringEntries.Add(entry);
	}

	/// <summary>
	/// A composite record gets its Layer only if the simple record for bmix was registered earlier,
	/// so Build's order matters. Simple records get a name entry only for entry 0 or when bmjq() is
	/// non-null.
	/// </summary>
	internal void AddGlyph(CellFormat7 a, int b)
	{
		CellKey2 key = new CellKey2();
		key.Target = a;
		key.IsEnabled = a.bmkd();
		if (a.bmkw() != -1 && a.bmkw() != 0)
		{
			key.IsHidden = true;
		}
		key.Group = (short)a.bmkw();
		if (a.bmko() != null)
		{
			key.Slot = (short)a.bmkp().tjo();
			key.IsSelected = true;
		}
		if (a.bmjs() != 0 || a.bmln())
		{
			key.Row = this.FindRefEntryIndex(a);
			key.IsDirty = true;
		}
		if (a.bmjt() != null)
		{
			key.Column = this.FindStringEntryIndex(a);
			key.IsVisible = true;
		}
		key.Filter = CharacterFormat.ReadFrom(a);
		if (key.Filter != null)
		{
			key.IsReadOnly = true;
		}
		key.Order = FlagPair3.ReadFromHot(a);
		if (key.Order != null)
		{
			key.IsPinned = true;
		}
		key.Depth = (short)b;
		key.IsLocked = a.bmlk();
		if (!a.bmkd())
		{
			int num = this.SimpleRecords.Add(key);
			key.Index = num;
			this.SimpleIndexMap.Add(b, num);
			if (b == 0)
			{
				this.AddGlyphName(a, StringPool.Lookup(-187826173), key.Index);
				return;
			}
			if (a.bmjq() != null)
			{
				this.AddGlyphName(a, a.bmjq(), key.Index);
				return;
			}
		}
		else
		{
			if (a.bmix != 0 && this.SimpleIndexMap.ContainsKey(a.bmix))
			{
				key.Layer = ValueConverter.Int32ToInt16((int)this.SimpleIndexMap[a.bmix]);
			}
			int num2 = this.CompositeRecords.Add(key);
			key.Index = num2;
			if (this.context.bbbl)
			{
				// Here the stored value is converted by ColorCodec.agrl, and the return skips the
				// extra key-0 mapping.
				this.CompositeIndexMap.Add(b, ColorCodec.agrl(num2));
				return;
			}
			this.CompositeIndexMap.Add(b, num2);
			if (b == 15)
			{
				// Key 0 also points at entry 15's record; Hashtable.Add throws if key 0 is already
				// present.
				this.CompositeIndexMap.Add(0, num2);
			}
		}
	}

	internal void AddGlyphName(CellFormat7 a, string b, int e)
	{
		AttributeEntry entry = new AttributeEntry();
		entry.aftg = b;
		entry.afth = e;
		entry.aftk = a.bmlg();
		entry.afti = a.bmir;
		this.NameEntries.Add(entry);
	}

	/// <summary>
	/// Negative or unmapped positions fall back to entry 15's record; values may be raw indices or
	/// agrl results, hence object.
	/// </summary>
	internal object GetGlyph(int a)
	{
		if (a > -1)
		{
			object obj = this.CompositeIndexMap[a];
			if (obj != null)
			{
				return obj;
			}
		}
		return this.CompositeIndexMap[15];
	}

	/// <summary>
	/// Returns 0, the first default entry, when there is nothing to record. Otherwise it reuses an
	/// equal entry's index by linear search or appends the new one, so duplicates share one index.
	/// </summary>
	private short FindRefEntryIndex(CellFormat7 a)
	{
		if (a.bmjs() == 0 && !a.bmln())
		{
			return 0;
		}
		RefEntry entry = RefEntry.arnx(a);
		for (int i = 0; i < this.HintEntries.Count; i++)
		{
			RefEntry existing = (RefEntry)this.HintEntries[i];
			if (RefEntry.arnx(entry, existing))
			{
				return (short)existing.arnu;
			}
		}
		int num = this.HintEntries.Add(entry);
		entry.arnu = num;
		return (short)num;
	}

	private short FindStringEntryIndex(CellFormat7 a)
	{
		if (!a.bmkc())
		{
			return 0;
		}
		StringEntry entry = StringEntry.bxsw(a);
		for (int i = 0; i < this.StringEntries.Count; i++)
		{
			StringEntry existing = (StringEntry)this.StringEntries[i];
			if (StringEntry.bxsv(entry, existing))
			{
				return (short)existing.bxsl;
			}
		}
		int num = this.StringEntries.Add(entry);
		entry.bxsl = num;
		return (short)num;
	}
}
