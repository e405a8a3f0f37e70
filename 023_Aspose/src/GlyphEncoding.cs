/*
 * Resolves glyph names, codes, positions and characters for font data reached through an
 * ArchiveIndex, and refuses edits: SetCharacter and SetGlyph throw NotSupportedException. Every
 * name comes from GetGlyphName, which takes ids 0 to 390 from a table loaded once from resource
 * strings and higher ids from ASCII bytes in the index's custom string data. Three name-keyed
 * tables are built on first use and cached: name to code, name to position in the id array, and
 * name to id. GetGlyph turns a character into candidate names through CharacterMap and returns the
 * first that the code table maps to a nonzero code.
 */
using System;
using System.Collections;
using System.Text;

/// <summary>
/// Holds no font data itself: lookups read the arrays through the index, and only the three name
/// tables and the standard name array are cached. Nothing here clears those caches, so a table
/// built once keeps reflecting the index as it was at build time.
/// </summary>
internal sealed class GlyphEncoding : EncodingBase, IGlyphEncoding
{
	/// <summary>
	/// The index is stored unchecked and no table is built yet; the methods that read font data
	/// dereference it, so it must not be null. The items list starts empty.
	/// </summary>
	internal GlyphEncoding(ArchiveIndex archiveIndex)
	{
		this.items = new ArrayList();
		this.index = archiveIndex;
	}

	/// <summary>
	/// Returns the list itself, not a copy, so changes a caller makes show up in this instance; no
	/// other member of this class reads or writes it.
	/// </summary>
	internal ArrayList GetItems()
	{
		return this.items;
	}

	/// <summary>
	/// Plain state: the flag starts false and only SetModified changes it; building tables does not
	/// touch it.
	/// </summary>
	internal bool IsModified()
	{
		return this.modified;
	}

	internal void SetModified(bool value)
	{
		this.modified = value;
	}

	/// <summary>
	/// Only an AccessKinds glyph yields a character, taken from the CharacterMap.d() lookup of its
	/// d() value. Any other AccessFlag type, or a null argument, makes the as cast give null and
	/// returns '\0'.
	/// </summary>
	public char GetCharacter(AccessFlag glyph)
	{
		AccessKinds kinds = glyph as AccessKinds;
		if (kinds != null)
		{
			return CharacterMap.d().DeiFd(kinds.d());
		}
		return '\0';
	}

	/// <summary>
	/// Always throws NotSupportedException, whatever the arguments; this encoding cannot be edited.
	/// </summary>
	public void SetCharacter(ushort code, char character)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Candidates are tried in the order the CharacterMap lookup numbers them, from 0 up to but not
	/// including the count the first lookup returns; the first that the code table holds with a
	/// nonzero code is returned as an AccessKinds over that name. Code 0 counts as not encoded.
	/// With no match, including a count of 0 or less, AccessKinds.v is returned.
	/// </summary>
	public AccessFlag GetGlyph(int character)
	{
		// The int is cast to char, which keeps only its low 16 bits in an unchecked context:
		// 0x1F600 is looked up as 0xF600.
		int num = CharacterMap.d().DeiFd((char)character);
		for (int i = 0; i < num; i++)
		{
			string text = CharacterMap.d().DeiFd((char)character, i);
			// The table is built on the first call only; the second call per candidate gets the
			// cached copy. Example: if the first candidate is missing from the table and the
			// second maps to code 65, the second name is returned; had it mapped to 0, the loop
			// would go on.
			if (this.BuildGlyphToCode().ContainsKey(text) && (this.BuildGlyphToCode()[text] != 0))
			{
				return new AccessKinds(text);
			}
		}
		return AccessKinds.v;
	}

	/// <summary>
	/// Wraps the entry at glyphIndex in the index's v() array. An index at or past the end gives a
	/// wrapper around 0 rather than an exception: with 100 entries, index 99 returns the last entry
	/// and index 100 returns 0. Only that upper bound is tested, so callers must pass a
	/// non-negative index.
	/// </summary>
	public AccessFlag GetGlyphByIndex(int glyphIndex)
	{
		if (glyphIndex < this.index.d().ndb().v().Length)
		{
			return new ValueWrapper(this.index.d().ndb().v()[glyphIndex]);
		}
		return new ValueWrapper(0);
	}

	/// <summary>
	/// Always throws NotSupportedException, as SetCharacter does.
	/// </summary>
	public AccessFlag SetGlyph(GlyphReference glyph, char character)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Builds the name-to-code table from the 256-entry code array. Entry i holds a string id, and
	/// that id's name is mapped to code i. The table is built lazily under double-checked locking,
	/// and the field is assigned only after the table is filled.
	/// </summary>
	public NamedIntTable BuildGlyphToCode()
	{
		// Once the table is set, this unlocked test lets each later call return it without taking
		// the lock.
		if (this.glyphToCode == null)
		{
			// This lock guards only this table, so its build does not wait on the other two.
			// GetGlyphName may take glyphNamesLock while it is held; in this class that name lock
			// never encloses a table lock, so the locks nest in one direction only.
			lock (this.glyphToCodeLock)
			{
				if (this.glyphToCode == null)
				{
					NamedIntTable table = new NamedIntTable();
					// Positions 0 to 255 are read with no length check, so the code array must
					// have at least 256 entries.
					for (int i = 0; i < 256; i++)
					{
						string text;
						// The entry is a string id; GetGlyphName treats ids up to 390 as standard
						// names and higher ones as custom strings.
						int num = (int)this.index.d().ndc().v[i];
						text = this.GetGlyphName(num);
						// The first, lowest code wins for a repeated name. Example: if codes 0, 32
						// and 200 all hold the same id, the name maps to 0 and GetGlyph treats it
						// as not encoded; if only 32 and 200 hold it, the name maps to 32.
						if (!table.ContainsKey(text))
						{
							table.Add(text, i);
						}
					}
					this.glyphToCode = table;
				}
			}
		}
		return this.glyphToCode;
	}

	/// <summary>
	/// Maps each glyph name to the position of its string id in the font's id array. The loop runs
	/// over every id from 0 to 390 plus the font's custom string count, so the upper bound is
	/// inclusive. For example, a count of 5 gives ids 0 to 395, that is 396 names. This table
	/// shares its lock with BuildNameToCode. As in BuildGlyphToCode, the field is published after
	/// it is filled.
	/// </summary>
	public NamedIntTable BuildCodeToGlyph()
	{
		if (this.codeToGlyph == null)
		{
			// This lock is shared with BuildNameToCode, so a first call to either waits while the
			// other table is being built.
			lock (this.codeTablesLock)
			{
				if (this.codeToGlyph == null)
				{
					NamedIntTable table = new NamedIntTable();
					// Each id is searched for through the whole id array, so the build costs the
					// id count times the array length in comparisons, once; the bound, including
					// the custom count, is read again on every pass.
					for (int i = 0; i <= 390 + this.index.d().c().mtq(); i++)
					{
						string text = this.GetGlyphName(i);
						ushort num;
						// The value stored for a name is the position where its id sits, not the
						// id. Example: with an id array of [0, 5, 391], the name of id 0 maps to
						// 0, that of id 5 to 1 and the first custom name to 2; ids found nowhere
						// in the array are left out, so lookups must allow for a missing name.
						for (num = 0; num < this.index.d().ndb().d().Length; num++)
						{
							if ((int)this.index.d().ndb().d()[(int)num] == i)
							{
								// Only the first position holding the id is recorded, because of
								// the break that follows. If two different ids resolve to the same
								// name, only the lower id is kept.
								if (!table.ContainsKey(text))
								{
									table.Add(text, num);
								}
								break;
							}
						}
					}
					this.codeToGlyph = table;
				}
			}
		}
		return this.codeToGlyph;
	}

	public NamedIntTable BuildNameToCode()
	{
		if (this.nameToCode == null)
		{
			// Same lock as BuildCodeToGlyph, so the two builds never run at the same time.
			lock (this.codeTablesLock)
			{
				if (this.nameToCode == null)
				{
					NamedIntTable table = new NamedIntTable();
					// Same inclusive bound as BuildCodeToGlyph: with a custom count of 0 the ids
					// run 0 to 390, which is 391 names.
					for (int i = 0; i <= 390 + this.index.d().c().mtq(); i++)
					{
						string text = this.GetGlyphName(i);
						// Values here are the ids themselves. Unlike the other two builders there
						// is no ContainsKey guard: every id writes through the indexer, so where
						// the indexer replaces an existing key, a later id with a repeated name
						// overrides the earlier one. For example, a custom id 391 named like
						// standard id 5 leaves that name mapped to 391.
						table[text] = i;
					}
					this.nameToCode = table;
				}
			}
		}
		return this.nameToCode;
	}

	/// <summary>
	/// Ids must be non-negative: a negative id takes the standard branch, and indexing the
	/// 391-entry array throws IndexOutOfRangeException.
	/// </summary>
	private string GetGlyphName(int stringId)
	{
		string result;
		// Ids above 390 are custom and are rebased to 0 by subtracting 391, so id 391 is custom
		// entry 0 and id 393 is entry 2.
		if (stringId > 390)
		{
			stringId -= 391;
			int num;
			int num2;
			// The two out values become the byte offset and count passed to GetString on the next
			// line, so they must lie within the array mtt() returns, or GetString throws.
			this.index.d().c().d(stringId, out num, out num2);
			// Encoding.ASCII decodes every byte above 0x7F as '?', so such bytes in a custom name
			// come out as question marks.
			result = Encoding.ASCII.GetString(this.index.d().c().mtt(), num, num2);
		}
		else
		{
			// The first standard lookup makes GlyphNames load all 391 names; later lookups index
			// the cached array.
			result = this.GlyphNames()[stringId];
		}
		return result;
	}

	/// <summary>
	/// The standard name table is filled lazily under double-checked locking. The check outside the
	/// lock reads a flag that is set only after InitializeStandardNames has filled the array.
	/// </summary>
	protected string[] GlyphNames()
	{
		if (!this.glyphNamesReady)
		{
			lock (this.glyphNamesLock)
			{
				// Inside the lock the array is tested rather than the flag: a thread that waited
				// here while another filled the table finds the array set and leaves without
				// filling it again.
				if (this.glyphNames == null)
				{
					// The size 391 must match the indices 0 to 390 that InitializeStandardNames
					// writes, the 390 threshold in GetGlyphName and the 390 in the two builders'
					// loop bounds; changing one means changing all of them.
					this.glyphNames = new string[391];
					this.InitializeStandardNames();
					this.glyphNamesReady = true;
				}
			}
		}
		return this.glyphNames;
	}

	/// <summary>
	/// Writes the 391 standard names, one resource lookup per index. Positions are fixed: the
	/// string stored at index n is what id n resolves to in GetGlyphName and in every table built
	/// from it, so moving or swapping lines changes those mappings. Called only from GlyphNames,
	/// inside its lock, once the array is allocated.
	/// </summary>
	private void InitializeStandardNames()
	{
		this.glyphNames[0] = ResourceStrings.GetString(-1405744654);
		this.glyphNames[1] = ResourceStrings.GetString(-1405731337);
		this.glyphNames[2] = ResourceStrings.GetString(-1405731333);
		this.glyphNames[3] = ResourceStrings.GetString(-1405731572);
		this.glyphNames[4] = ResourceStrings.GetString(-1405731553);
		this.glyphNames[5] = ResourceStrings.GetString(-1405731540);
		this.glyphNames[6] = ResourceStrings.GetString(-1405731535);
		this.glyphNames[7] = ResourceStrings.GetString(-1405731517);
		this.glyphNames[8] = ResourceStrings.GetString(-1405731501);
		this.glyphNames[9] = ResourceStrings.GetString(-1405731488);
		this.glyphNames[10] = ResourceStrings.GetString(-1405731472);
		this.glyphNames[11] = ResourceStrings.GetString(-1405731199);
		this.glyphNames[12] = ResourceStrings.GetString(-1405731184);
		this.glyphNames[13] = ResourceStrings.GetString(-1405731161);
		this.glyphNames[14] = ResourceStrings.GetString(-1405731157);
		this.glyphNames[15] = ResourceStrings.GetString(-1405731140);
		this.glyphNames[16] = ResourceStrings.GetString(-1405731135);
		this.glyphNames[17] = ResourceStrings.GetString(-1405731115);
		this.glyphNames[18] = ResourceStrings.GetString(-1405731112);
		this.glyphNames[19] = ResourceStrings.GetString(-1405731090);
		this.glyphNames[20] = ResourceStrings.GetString(-1405731084);
		this.glyphNames[21] = ResourceStrings.GetString(-1405731080);
		this.glyphNames[22] = ResourceStrings.GetString(-1405731313);
		this.glyphNames[23] = ResourceStrings.GetString(-1405731310);
		this.glyphNames[24] = ResourceStrings.GetString(-1405731304);
		this.glyphNames[25] = ResourceStrings.GetString(-1405731284);
		this.glyphNames[26] = ResourceStrings.GetString(-1405731280);
		this.glyphNames[27] = ResourceStrings.GetString(-1405731257);
		this.glyphNames[28] = ResourceStrings.GetString(-1405731253);
		this.glyphNames[29] = ResourceStrings.GetString(-1405731237);
		this.glyphNames[30] = ResourceStrings.GetString(-1405731218);
		this.glyphNames[31] = ResourceStrings.GetString(-1405731214);
		this.glyphNames[32] = ResourceStrings.GetString(-1405730940);
		this.glyphNames[33] = ResourceStrings.GetString(-1405730921);
		this.glyphNames[34] = ResourceStrings.GetString(-1405730916);
		this.glyphNames[35] = ResourceStrings.GetString(-1405730908);
		this.glyphNames[36] = ResourceStrings.GetString(-1405730900);
		this.glyphNames[37] = ResourceStrings.GetString(-1405730892);
		this.glyphNames[38] = ResourceStrings.GetString(-1405730884);
		this.glyphNames[39] = ResourceStrings.GetString(-1405730876);
		this.glyphNames[40] = ResourceStrings.GetString(-1405730868);
		this.glyphNames[41] = ResourceStrings.GetString(-1405730860);
		this.glyphNames[42] = ResourceStrings.GetString(-1405730852);
		this.glyphNames[43] = ResourceStrings.GetString(-1405730844);
		this.glyphNames[44] = ResourceStrings.GetString(-1405730836);
		this.glyphNames[45] = ResourceStrings.GetString(-1405730828);
		this.glyphNames[46] = ResourceStrings.GetString(-1405730820);
		this.glyphNames[47] = ResourceStrings.GetString(-1405731068);
		this.glyphNames[48] = ResourceStrings.GetString(-1405731060);
		this.glyphNames[49] = ResourceStrings.GetString(-1405731052);
		this.glyphNames[50] = ResourceStrings.GetString(-1405731044);
		this.glyphNames[51] = ResourceStrings.GetString(-1405731036);
		this.glyphNames[52] = ResourceStrings.GetString(-1405731028);
		this.glyphNames[53] = ResourceStrings.GetString(-1405731020);
		this.glyphNames[54] = ResourceStrings.GetString(-1405731012);
		this.glyphNames[55] = ResourceStrings.GetString(-1405731004);
		this.glyphNames[56] = ResourceStrings.GetString(-1405730996);
		this.glyphNames[57] = ResourceStrings.GetString(-1405730988);
		this.glyphNames[58] = ResourceStrings.GetString(-1405730980);
		this.glyphNames[59] = ResourceStrings.GetString(-1405730972);
		this.glyphNames[60] = ResourceStrings.GetString(-1405730964);
		this.glyphNames[61] = ResourceStrings.GetString(-1405730950);
		this.glyphNames[62] = ResourceStrings.GetString(-1405732726);
		this.glyphNames[63] = ResourceStrings.GetString(-1405732711);
		this.glyphNames[64] = ResourceStrings.GetString(-1405732681);
		this.glyphNames[65] = ResourceStrings.GetString(-1405732668);
		this.glyphNames[66] = ResourceStrings.GetString(-1405732652);
		this.glyphNames[67] = ResourceStrings.GetString(-1405732644);
		this.glyphNames[68] = ResourceStrings.GetString(-1405732636);
		this.glyphNames[69] = ResourceStrings.GetString(-1405732628);
		this.glyphNames[70] = ResourceStrings.GetString(-1405732620);
		this.glyphNames[71] = ResourceStrings.GetString(-1405732612);
		this.glyphNames[72] = ResourceStrings.GetString(-1405737288);
		this.glyphNames[73] = ResourceStrings.GetString(-1405732860);
		this.glyphNames[74] = ResourceStrings.GetString(-1405732852);
		this.glyphNames[75] = ResourceStrings.GetString(-1405732844);
		this.glyphNames[76] = ResourceStrings.GetString(-1405732836);
		this.glyphNames[77] = ResourceStrings.GetString(-1405732828);
		this.glyphNames[78] = ResourceStrings.GetString(-1405732820);
		this.glyphNames[79] = ResourceStrings.GetString(-1405732812);
		this.glyphNames[80] = ResourceStrings.GetString(-1405732804);
		this.glyphNames[81] = ResourceStrings.GetString(-1405732796);
		this.glyphNames[82] = ResourceStrings.GetString(-1405732788);
		this.glyphNames[83] = ResourceStrings.GetString(-1405732780);
		this.glyphNames[84] = ResourceStrings.GetString(-1405732772);
		this.glyphNames[85] = ResourceStrings.GetString(-1405732764);
		this.glyphNames[86] = ResourceStrings.GetString(-1405732756);
		this.glyphNames[87] = ResourceStrings.GetString(-1405732748);
		this.glyphNames[88] = ResourceStrings.GetString(-1405732740);
		this.glyphNames[89] = ResourceStrings.GetString(-1405732476);
		this.glyphNames[90] = ResourceStrings.GetString(-1405732468);
		this.glyphNames[91] = ResourceStrings.GetString(-1405732460);
		this.glyphNames[92] = ResourceStrings.GetString(-1405732452);
		this.glyphNames[93] = ResourceStrings.GetString(-1405732436);
		this.glyphNames[94] = ResourceStrings.GetString(-1405732430);
		this.glyphNames[95] = ResourceStrings.GetString(-1405732413);
		this.glyphNames[96] = ResourceStrings.GetString(-1405732400);
		this.glyphNames[97] = ResourceStrings.GetString(-1405732383);
		this.glyphNames[98] = ResourceStrings.GetString(-1405732364);
		this.glyphNames[99] = ResourceStrings.GetString(-1405732601);
		this.glyphNames[100] = ResourceStrings.GetString(-1405732586);
		this.glyphNames[101] = ResourceStrings.GetString(-1405732580);
		this.glyphNames[102] = ResourceStrings.GetString(-1405732575);
		this.glyphNames[103] = ResourceStrings.GetString(-1405732557);
		this.glyphNames[104] = ResourceStrings.GetString(-1405732542);
		this.glyphNames[105] = ResourceStrings.GetString(-1405732528);
		this.glyphNames[106] = ResourceStrings.GetString(-1405732497);
		this.glyphNames[107] = ResourceStrings.GetString(-1405732485);
		this.glyphNames[108] = ResourceStrings.GetString(-1405732201);
		this.glyphNames[109] = ResourceStrings.GetString(-1405732192);
		this.glyphNames[110] = ResourceStrings.GetString(-1405732183);
		this.glyphNames[111] = ResourceStrings.GetString(-1405732162);
		this.glyphNames[112] = ResourceStrings.GetString(-1405732157);
		this.glyphNames[113] = ResourceStrings.GetString(-1405732140);
		this.glyphNames[114] = ResourceStrings.GetString(-1405732124);
		this.glyphNames[115] = ResourceStrings.GetString(-1405732111);
		this.glyphNames[116] = ResourceStrings.GetString(-1405732351);
		this.glyphNames[117] = ResourceStrings.GetString(-1405732334);
		this.glyphNames[118] = ResourceStrings.GetString(-1405732305);
		this.glyphNames[119] = ResourceStrings.GetString(-1405732294);
		this.glyphNames[120] = ResourceStrings.GetString(-1405732266);
		this.glyphNames[121] = ResourceStrings.GetString(-1405732253);
		this.glyphNames[122] = ResourceStrings.GetString(-1405732238);
		this.glyphNames[123] = ResourceStrings.GetString(-1405731968);
		this.glyphNames[124] = ResourceStrings.GetString(-1405731937);
		this.glyphNames[125] = ResourceStrings.GetString(-1405731933);
		this.glyphNames[126] = ResourceStrings.GetString(-1405731913);
		this.glyphNames[127] = ResourceStrings.GetString(-1405731900);
		this.glyphNames[128] = ResourceStrings.GetString(-1405731896);
		this.glyphNames[129] = ResourceStrings.GetString(-1405731875);
		this.glyphNames[130] = ResourceStrings.GetString(-1405731871);
		this.glyphNames[131] = ResourceStrings.GetString(-1405731855);
		this.glyphNames[132] = ResourceStrings.GetString(-1405732096);
		this.glyphNames[133] = ResourceStrings.GetString(-1405732073);
		this.glyphNames[134] = ResourceStrings.GetString(-1405732071);
		this.glyphNames[135] = ResourceStrings.GetString(-1405732044);
		this.glyphNames[136] = ResourceStrings.GetString(-1405732039);
		this.glyphNames[137] = ResourceStrings.GetString(-1405732019);
		this.glyphNames[138] = ResourceStrings.GetString(-1405732002);
		this.glyphNames[139] = ResourceStrings.GetString(-1405731993);
		this.glyphNames[140] = ResourceStrings.GetString(-1405731979);
		this.glyphNames[141] = ResourceStrings.GetString(-1405733754);
		this.glyphNames[142] = ResourceStrings.GetString(-1405733749);
		this.glyphNames[143] = ResourceStrings.GetString(-1405733744);
		this.glyphNames[144] = ResourceStrings.GetString(-1405733713);
		this.glyphNames[145] = ResourceStrings.GetString(-1405733708);
		this.glyphNames[146] = ResourceStrings.GetString(-1405733689);
		this.glyphNames[147] = ResourceStrings.GetString(-1405733688);
		this.glyphNames[148] = ResourceStrings.GetString(-1405733667);
		this.glyphNames[149] = ResourceStrings.GetString(-1405733662);
		this.glyphNames[150] = ResourceStrings.GetString(-1405733974);
		this.glyphNames[151] = ResourceStrings.GetString(-1405744461);
		this.glyphNames[152] = ResourceStrings.GetString(-1405744448);
		this.glyphNames[153] = ResourceStrings.GetString(-1405744439);
		this.glyphNames[154] = ResourceStrings.GetString(-1405744423);
		this.glyphNames[155] = ResourceStrings.GetString(-1405734146);
		this.glyphNames[156] = ResourceStrings.GetString(-1405633281);
		this.glyphNames[157] = ResourceStrings.GetString(-1405744385);
		this.glyphNames[158] = ResourceStrings.GetString(-1405734175);
		this.glyphNames[159] = ResourceStrings.GetString(-1405744637);
		this.glyphNames[160] = ResourceStrings.GetString(-1405744620);
		this.glyphNames[161] = ResourceStrings.GetString(-1405744604);
		this.glyphNames[162] = ResourceStrings.GetString(-1405744599);
		this.glyphNames[163] = ResourceStrings.GetString(-1405734400);
		this.glyphNames[164] = ResourceStrings.GetString(-1405733960);
		this.glyphNames[165] = ResourceStrings.GetString(-1405744579);
		this.glyphNames[166] = ResourceStrings.GetString(-1405744566);
		this.glyphNames[167] = ResourceStrings.GetString(-1405744546);
		this.glyphNames[168] = ResourceStrings.GetString(-1405744540);
		this.glyphNames[169] = ResourceStrings.GetString(-1405733930);
		this.glyphNames[170] = ResourceStrings.GetString(-1405743270);
		this.glyphNames[171] = ResourceStrings.GetString(-1405744521);
		this.glyphNames[172] = ResourceStrings.GetString(-1405744520);
		this.glyphNames[173] = ResourceStrings.GetString(-1405744234);
		this.glyphNames[174] = ResourceStrings.GetString(-1405744218);
		this.glyphNames[175] = ResourceStrings.GetString(-1405744213);
		this.glyphNames[176] = ResourceStrings.GetString(-1405744193);
		this.glyphNames[177] = ResourceStrings.GetString(-1405744192);
		this.glyphNames[178] = ResourceStrings.GetString(-1405744173);
		this.glyphNames[179] = ResourceStrings.GetString(-1405744156);
		this.glyphNames[180] = ResourceStrings.GetString(-1405744142);
		this.glyphNames[181] = ResourceStrings.GetString(-1405744382);
		this.glyphNames[182] = ResourceStrings.GetString(-1405744361);
		this.glyphNames[183] = ResourceStrings.GetString(-1405744360);
		this.glyphNames[184] = ResourceStrings.GetString(-1405744330);
		this.glyphNames[185] = ResourceStrings.GetString(-1405744314);
		this.glyphNames[186] = ResourceStrings.GetString(-1405744309);
		this.glyphNames[187] = ResourceStrings.GetString(-1405744292);
		this.glyphNames[188] = ResourceStrings.GetString(-1405744287);
		this.glyphNames[189] = ResourceStrings.GetString(-1405744257);
		this.glyphNames[190] = ResourceStrings.GetString(-1405746033);
		this.glyphNames[191] = ResourceStrings.GetString(-1405746032);
		this.glyphNames[192] = ResourceStrings.GetString(-1405746011);
		this.glyphNames[193] = ResourceStrings.GetString(-1405745994);
		this.glyphNames[194] = ResourceStrings.GetString(-1405745989);
		this.glyphNames[195] = ResourceStrings.GetString(-1405745975);
		this.glyphNames[196] = ResourceStrings.GetString(-1405745959);
		this.glyphNames[197] = ResourceStrings.GetString(-1405745942);
		this.glyphNames[198] = ResourceStrings.GetString(-1405745921);
		this.glyphNames[199] = ResourceStrings.GetString(-1405746161);
		this.glyphNames[200] = ResourceStrings.GetString(-1405746160);
		this.glyphNames[201] = ResourceStrings.GetString(-1405746139);
		this.glyphNames[202] = ResourceStrings.GetString(-1405746125);
		this.glyphNames[203] = ResourceStrings.GetString(-1405746109);
		this.glyphNames[204] = ResourceStrings.GetString(-1405746092);
		this.glyphNames[205] = ResourceStrings.GetString(-1405746088);
		this.glyphNames[206] = ResourceStrings.GetString(-1405746067);
		this.glyphNames[207] = ResourceStrings.GetString(-1405746052);
		this.glyphNames[208] = ResourceStrings.GetString(-1405745791);
		this.glyphNames[209] = ResourceStrings.GetString(-1405745761);
		this.glyphNames[210] = ResourceStrings.GetString(-1405745745);
		this.glyphNames[211] = ResourceStrings.GetString(-1405745744);
		this.glyphNames[212] = ResourceStrings.GetString(-1405745723);
		this.glyphNames[213] = ResourceStrings.GetString(-1405745709);
		this.glyphNames[214] = ResourceStrings.GetString(-1405745693);
		this.glyphNames[215] = ResourceStrings.GetString(-1405745676);
		this.glyphNames[216] = ResourceStrings.GetString(-1405745671);
		this.glyphNames[217] = ResourceStrings.GetString(-1405745910);
		this.glyphNames[218] = ResourceStrings.GetString(-1405745896);
		this.glyphNames[219] = ResourceStrings.GetString(-1405745880);
		this.glyphNames[220] = ResourceStrings.GetString(-1405745859);
		this.glyphNames[221] = ResourceStrings.GetString(-1405745842);
		this.glyphNames[222] = ResourceStrings.GetString(-1405745837);
		this.glyphNames[223] = ResourceStrings.GetString(-1405745820);
		this.glyphNames[224] = ResourceStrings.GetString(-1405745806);
		this.glyphNames[225] = ResourceStrings.GetString(-1405745534);
		this.glyphNames[226] = ResourceStrings.GetString(-1405745513);
		this.glyphNames[227] = ResourceStrings.GetString(-1405745512);
		this.glyphNames[228] = ResourceStrings.GetString(-1405745496);
		this.glyphNames[229] = ResourceStrings.GetString(-1405733645);
		this.glyphNames[230] = ResourceStrings.GetString(-1405733887);
		this.glyphNames[231] = ResourceStrings.GetString(-1405733863);
		this.glyphNames[232] = ResourceStrings.GetString(-1405733838);
		this.glyphNames[233] = ResourceStrings.GetString(-1405733809);
		this.glyphNames[234] = ResourceStrings.GetString(-1405733800);
		this.glyphNames[235] = ResourceStrings.GetString(-1405733783);
		this.glyphNames[236] = ResourceStrings.GetString(-1405733503);
		this.glyphNames[237] = ResourceStrings.GetString(-1405733466);
		this.glyphNames[238] = ResourceStrings.GetString(-1405733453);
		this.glyphNames[239] = ResourceStrings.GetString(-1405733428);
		this.glyphNames[240] = ResourceStrings.GetString(-1405733413);
		this.glyphNames[241] = ResourceStrings.GetString(-1405733399);
		this.glyphNames[242] = ResourceStrings.GetString(-1405733625);
		this.glyphNames[243] = ResourceStrings.GetString(-1405733613);
		this.glyphNames[244] = ResourceStrings.GetString(-1405733586);
		this.glyphNames[245] = ResourceStrings.GetString(-1405733571);
		this.glyphNames[246] = ResourceStrings.GetString(-1405733557);
		this.glyphNames[247] = ResourceStrings.GetString(-1405733529);
		this.glyphNames[248] = ResourceStrings.GetString(-1405733517);
		this.glyphNames[249] = ResourceStrings.GetString(-1405733234);
		this.glyphNames[250] = ResourceStrings.GetString(-1405733222);
		this.glyphNames[251] = ResourceStrings.GetString(-1405733200);
		this.glyphNames[252] = ResourceStrings.GetString(-1405733171);
		this.glyphNames[253] = ResourceStrings.GetString(-1405733159);
		this.glyphNames[254] = ResourceStrings.GetString(-1405733143);
		this.glyphNames[255] = ResourceStrings.GetString(-1405733127);
		this.glyphNames[256] = ResourceStrings.GetString(-1405733356);
		this.glyphNames[257] = ResourceStrings.GetString(-1405733340);
		this.glyphNames[258] = ResourceStrings.GetString(-1405733324);
		this.glyphNames[259] = ResourceStrings.GetString(-1405733308);
		this.glyphNames[260] = ResourceStrings.GetString(-1405733292);
		this.glyphNames[261] = ResourceStrings.GetString(-1405733276);
		this.glyphNames[262] = ResourceStrings.GetString(-1405733260);
		this.glyphNames[263] = ResourceStrings.GetString(-1405732988);
		this.glyphNames[264] = ResourceStrings.GetString(-1405732972);
		this.glyphNames[265] = ResourceStrings.GetString(-1405732956);
		this.glyphNames[266] = ResourceStrings.GetString(-1405732940);
		this.glyphNames[267] = ResourceStrings.GetString(-1405732931);
		this.glyphNames[268] = ResourceStrings.GetString(-1405732925);
		this.glyphNames[269] = ResourceStrings.GetString(-1405732919);
		this.glyphNames[270] = ResourceStrings.GetString(-1405732895);
		this.glyphNames[271] = ResourceStrings.GetString(-1405733114);
		this.glyphNames[272] = ResourceStrings.GetString(-1405733104);
		this.glyphNames[273] = ResourceStrings.GetString(-1405733075);
		this.glyphNames[274] = ResourceStrings.GetString(-1405733062);
		this.glyphNames[275] = ResourceStrings.GetString(-1405733041);
		this.glyphNames[276] = ResourceStrings.GetString(-1405733040);
		this.glyphNames[277] = ResourceStrings.GetString(-1405733019);
		this.glyphNames[278] = ResourceStrings.GetString(-1405733002);
		this.glyphNames[279] = ResourceStrings.GetString(-1405732997);
		this.glyphNames[280] = ResourceStrings.GetString(-1405734772);
		this.glyphNames[281] = ResourceStrings.GetString(-1405734767);
		this.glyphNames[282] = ResourceStrings.GetString(-1405734750);
		this.glyphNames[283] = ResourceStrings.GetString(-1405734729);
		this.glyphNames[284] = ResourceStrings.GetString(-1405734728);
		this.glyphNames[285] = ResourceStrings.GetString(-1405734707);
		this.glyphNames[286] = ResourceStrings.GetString(-1405734690);
		this.glyphNames[287] = ResourceStrings.GetString(-1405734685);
		this.glyphNames[288] = ResourceStrings.GetString(-1405734668);
		this.glyphNames[289] = ResourceStrings.GetString(-1405734663);
		this.glyphNames[290] = ResourceStrings.GetString(-1405734902);
		this.glyphNames[291] = ResourceStrings.GetString(-1405734881);
		this.glyphNames[292] = ResourceStrings.GetString(-1405734880);
		this.glyphNames[293] = ResourceStrings.GetString(-1405734859);
		this.glyphNames[294] = ResourceStrings.GetString(-1405734842);
		this.glyphNames[295] = ResourceStrings.GetString(-1405734837);
		this.glyphNames[296] = ResourceStrings.GetString(-1405734820);
		this.glyphNames[297] = ResourceStrings.GetString(-1405734815);
		this.glyphNames[298] = ResourceStrings.GetString(-1405734798);
		this.glyphNames[299] = ResourceStrings.GetString(-1405734521);
		this.glyphNames[300] = ResourceStrings.GetString(-1405734520);
		this.glyphNames[301] = ResourceStrings.GetString(-1405734492);
		this.glyphNames[302] = ResourceStrings.GetString(-1405734476);
		this.glyphNames[303] = ResourceStrings.GetString(-1405734471);
		this.glyphNames[304] = ResourceStrings.GetString(-1405734442);
		this.glyphNames[305] = ResourceStrings.GetString(-1405734432);
		this.glyphNames[306] = ResourceStrings.GetString(-1405734401);
		this.glyphNames[307] = ResourceStrings.GetString(-1405734643);
		this.glyphNames[308] = ResourceStrings.GetString(-1405734629);
		this.glyphNames[309] = ResourceStrings.GetString(-1405734615);
		this.glyphNames[310] = ResourceStrings.GetString(-1405734587);
		this.glyphNames[311] = ResourceStrings.GetString(-1405734574);
		this.glyphNames[312] = ResourceStrings.GetString(-1405734557);
		this.glyphNames[313] = ResourceStrings.GetString(-1405734532);
		this.glyphNames[314] = ResourceStrings.GetString(-1405734262);
		this.glyphNames[315] = ResourceStrings.GetString(-1405734245);
		this.glyphNames[316] = ResourceStrings.GetString(-1405734220);
		this.glyphNames[317] = ResourceStrings.GetString(-1405734206);
		this.glyphNames[318] = ResourceStrings.GetString(-1405734190);
		this.glyphNames[319] = ResourceStrings.GetString(-1405734372);
		this.glyphNames[320] = ResourceStrings.GetString(-1405734348);
		this.glyphNames[321] = ResourceStrings.GetString(-1405734332);
		this.glyphNames[322] = ResourceStrings.GetString(-1405734317);
		this.glyphNames[323] = ResourceStrings.GetString(-1405734303);
		this.glyphNames[324] = ResourceStrings.GetString(-1405734276);
		this.glyphNames[325] = ResourceStrings.GetString(-1405734001);
		this.glyphNames[326] = ResourceStrings.GetString(-1405733985);
		this.glyphNames[327] = ResourceStrings.GetString(-1405733918);
		this.glyphNames[328] = ResourceStrings.GetString(-1405733903);
		this.glyphNames[329] = ResourceStrings.GetString(-1405734132);
		this.glyphNames[330] = ResourceStrings.GetString(-1405734118);
		this.glyphNames[331] = ResourceStrings.GetString(-1405734090);
		this.glyphNames[332] = ResourceStrings.GetString(-1405734078);
		this.glyphNames[333] = ResourceStrings.GetString(-1405734063);
		this.glyphNames[334] = ResourceStrings.GetString(-1405734036);
		this.glyphNames[335] = ResourceStrings.GetString(-1405734022);
		this.glyphNames[336] = ResourceStrings.GetString(-1405743992);
		this.glyphNames[337] = ResourceStrings.GetString(-1405743964);
		this.glyphNames[338] = ResourceStrings.GetString(-1405743949);
		this.glyphNames[339] = ResourceStrings.GetString(-1405743922);
		this.glyphNames[340] = ResourceStrings.GetString(-1405743908);
		this.glyphNames[341] = ResourceStrings.GetString(-1405743896);
		this.glyphNames[342] = ResourceStrings.GetString(-1405744124);
		this.glyphNames[343] = ResourceStrings.GetString(-1405744109);
		this.glyphNames[344] = ResourceStrings.GetString(-1405744082);
		this.glyphNames[345] = ResourceStrings.GetString(-1405744069);
		this.glyphNames[346] = ResourceStrings.GetString(-1405744044);
		this.glyphNames[347] = ResourceStrings.GetString(-1405744032);
		this.glyphNames[348] = ResourceStrings.GetString(-1405744002);
		this.glyphNames[349] = ResourceStrings.GetString(-1405743732);
		this.glyphNames[350] = ResourceStrings.GetString(-1405743705);
		this.glyphNames[351] = ResourceStrings.GetString(-1405743691);
		this.glyphNames[352] = ResourceStrings.GetString(-1405743666);
		this.glyphNames[353] = ResourceStrings.GetString(-1405743649);
		this.glyphNames[354] = ResourceStrings.GetString(-1405743647);
		this.glyphNames[355] = ResourceStrings.GetString(-1405743619);
		this.glyphNames[356] = ResourceStrings.GetString(-1405743861);
		this.glyphNames[357] = ResourceStrings.GetString(-1405743847);
		this.glyphNames[358] = ResourceStrings.GetString(-1405743824);
		this.glyphNames[359] = ResourceStrings.GetString(-1405743795);
		this.glyphNames[360] = ResourceStrings.GetString(-1405743781);
		this.glyphNames[361] = ResourceStrings.GetString(-1405743767);
		this.glyphNames[362] = ResourceStrings.GetString(-1405743488);
		this.glyphNames[363] = ResourceStrings.GetString(-1405743459);
		this.glyphNames[364] = ResourceStrings.GetString(-1405743444);
		this.glyphNames[365] = ResourceStrings.GetString(-1405743430);
		this.glyphNames[366] = ResourceStrings.GetString(-1405743416);
		this.glyphNames[367] = ResourceStrings.GetString(-1405743386);
		this.glyphNames[368] = ResourceStrings.GetString(-1405743375);
		this.glyphNames[369] = ResourceStrings.GetString(-1405743601);
		this.glyphNames[370] = ResourceStrings.GetString(-1405743592);
		this.glyphNames[371] = ResourceStrings.GetString(-1405743574);
		this.glyphNames[372] = ResourceStrings.GetString(-1405743560);
		this.glyphNames[373] = ResourceStrings.GetString(-1405743530);
		this.glyphNames[374] = ResourceStrings.GetString(-1405743516);
		this.glyphNames[375] = ResourceStrings.GetString(-1405743489);
		this.glyphNames[376] = ResourceStrings.GetString(-1405743224);
		this.glyphNames[377] = ResourceStrings.GetString(-1405743194);
		this.glyphNames[378] = ResourceStrings.GetString(-1405743177);
		this.glyphNames[379] = ResourceStrings.GetString(-1405745458);
		this.glyphNames[380] = ResourceStrings.GetString(-1405745456);
		this.glyphNames[381] = ResourceStrings.GetString(-1405745438);
		this.glyphNames[382] = ResourceStrings.GetString(-1405745420);
		this.glyphNames[383] = ResourceStrings.GetString(-1405745658);
		this.glyphNames[384] = ResourceStrings.GetString(-1405745654);
		this.glyphNames[385] = ResourceStrings.GetString(-1405745647);
		this.glyphNames[386] = ResourceStrings.GetString(-1405745628);
		this.glyphNames[387] = ResourceStrings.GetString(-1405745624);
		this.glyphNames[388] = ResourceStrings.GetString(-1405745603);
		this.glyphNames[389] = ResourceStrings.GetString(-1405745585);
		// Index 390 is the last standard slot; the next id, 391, is the first custom string in
		// GetGlyphName.
		this.glyphNames[390] = ResourceStrings.GetString(-1405745581);
	}

	private bool modified;

	private ArrayList items;

	/// <summary>
	/// The source of every array read here: the code array, the id array, the array GetGlyphByIndex
	/// reads, the custom string count and the custom string bytes. Set in the constructor and never
	/// reassigned.
	/// </summary>
	private ArchiveIndex index;

	/// <summary>
	/// Built by BuildGlyphToCode under glyphToCodeLock and never cleared once set.
	/// </summary>
	private NamedIntTable glyphToCode;

	/// <summary>
	/// codeToGlyph and nameToCode are both built under codeTablesLock and are never cleared once
	/// set.
	/// </summary>
	private NamedIntTable codeToGlyph;

	private NamedIntTable nameToCode;

	/// <summary>
	/// Allocated with 391 slots in GlyphNames and filled by InitializeStandardNames; read only
	/// through GlyphNames.
	/// </summary>
	private string[] glyphNames;

	/// <summary>
	/// Volatile, so the unlocked read in GlyphNames that sees true also sees the entries written
	/// before it was set, without taking the lock.
	/// </summary>
	private volatile bool glyphNamesReady;

	/// <summary>
	/// Private lock objects, so no code outside this class can lock on them; glyphNamesLock guards
	/// only the standard name array.
	/// </summary>
	private object glyphNamesLock = new object();

	/// <summary>
	/// Guards codeToGlyph and nameToCode together.
	/// </summary>
	private object codeTablesLock = new object();

	/// <summary>
	/// Guards glyphToCode alone.
	/// </summary>
	private object glyphToCodeLock = new object();
}
