/*
 * Resolves bidirectional embedding levels for a sequence of text runs and splits the result into
 * segments, and also provides a base class that maps SRP cipher suites to cipher objects.
 * BidiResolver packs each character and its properties into one long. It brackets the runs with
 * embedding control characters derived from each run's BidiLevels context. It then runs explicit,
 * weak, neutral and implicit level passes, followed by optional visual reordering. ResolveRuns
 * drives construction, Resolve and BuildSegments in that order, and BuildSegments returns an empty
 * array until Resolve has finished. CipherSuiteBase keeps the suite chosen through SetDataItem and
 * the session set by Load, and both must be set before Root or __n2d1254206453809daabe6158 is
 * called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Each instance resolves one set of runs; the static entry points build one, call Resolve once and
/// return the segments from BuildSegments.
/// </summary>
[CodecMarker]
internal sealed class BidiResolver
{
	// Bit fields packed into each entry: character, adjusted flag, bidi class,
	// embedding level, forward flag and segment index.
	private static readonly long[] FieldMasks = new long[6]
	{
		0xFFFFL,
		0x10000L,
		0x3E0000L,
		0x1FC00000L,
		0x20000000L,
		0x7FFFFFFF00000000L
	};

	/// <summary>
	/// Each shift equals the lowest set bit of its mask, so GetField masks and then shifts down,
	/// while SetField shifts up and then masks. For example, the level mask 0x1FC00000 starts at
	/// bit 22 and holds 7 bits, so levels 0 to 127 fit.
	/// </summary>
	private static readonly int[] FieldShifts = new int[6] { 0, 16, 17, 22, 29, 32 };

	/// <summary>
	/// Holds one entry per run character plus one per inserted embedding code; ReorderText replaces
	/// it with a new array.
	/// </summary>
	private long[] entries;
	private readonly int baseLevel;
	private readonly bool reorderText;
	private readonly bool reorderSegments;
	private readonly bool rightToLeft;
	private bool resolved;
	private bool hasNonspacingMarks;
	private bool hasArabic;

	private BidiResolver(SearchParameters[] runs, bool rightToLeft, bool reorderText, bool reorderSegments)
	{
		this.reorderText = reorderText;
		this.reorderSegments = reorderSegments;
		this.rightToLeft = rightToLeft;
		// reorderText alone also forces an odd paragraph level, so only plain left-to-right calls
		// start at level 0.
		baseLevel = (rightToLeft || this.reorderText) ? 1 : 0;
		// Runs are loaded last-to-first only when both reorderText and rightToLeft are set.
		Load(runs, this.reorderText && rightToLeft);
	}

	public static ValueHolder2[] ResolveString(string text, bool rightToLeft)
	{
		// A single run with both reordering passes turned off.
		return ResolveRuns(new SearchParameters[1] { new SearchParameters(text) }, rightToLeft, false, false);
	}

	public static ValueHolder2[] ResolveRuns(SearchParameters[] runs, bool rightToLeft, bool reorderText, bool reorderSegments)
	{
		BidiResolver eb = new BidiResolver(runs, rightToLeft, reorderText, reorderSegments);
		eb.Resolve();
		return eb.BuildSegments();
	}

	/// <summary>Tells whether the first strong character of the text is right-to-left.</summary>
	public static bool HasStrongDirection(string text)
	{
		for (int i = 0; i < text.Length; i++)
		{
			BidiClass cls = CharacterProperties.GetCategory(text[i]);
			if (cls == BidiClass.R || cls == BidiClass.AL)
			{
				return true;
			}
			if (cls == BidiClass.L)
			{
				return false;
			}
		}
		// Reached only when no character is L, R or AL, which includes empty text.
		return false;
	}

	/// <summary>
	/// The first pass sizes the array from label lengths, the transition codes between consecutive
	/// contexts and the closing codes. The second pass fills it, possibly in reverse run order.
	/// </summary>
	private void Load(SearchParameters[] runs, bool reverse)
	{
		BidiLevels prevCtx = new BidiLevels();
		int eosChar = 0;
		for (int i = 0; i < runs.Length; i++)
		{
			SearchParameters run = runs[i];
			eosChar += run.GetLabel().Length;
			eosChar += GetTransitionCodes(prevCtx, run.GetConfig()).Length;
			prevCtx = run.GetConfig();
		}
		eosChar += GetClosingCodes(prevCtx).Length;
		entries = new long[eosChar];

		prevCtx = new BidiLevels();
		int offset = 0;
		for (int i = 0; i < runs.Length; i++)
		{
			// The stored segment index is always the run's position in the caller's array, even
			// when reading in reverse.
			int j = reverse ? runs.Length - i - 1 : i;
			SearchParameters run = runs[j];
			foreach (char ec in GetTransitionCodes(prevCtx, run.GetConfig()))
			{
				SetCodeEntry(offset, ec, j);
				offset++;
			}
			prevCtx = run.GetConfig();
			for (int k = 0; k < run.GetLabel().Length; k++)
			{
				SetEntry(offset, run.GetLabel()[k], j, run.GetIsForward(), run.GetIsStrict());
				offset++;
			}
		}
		foreach (char ec2 in GetClosingCodes(prevCtx))
		{
			// Closing codes are attributed to the last run index.
			SetCodeEntry(offset, ec2, runs.Length - 1);
			offset++;
		}
	}

	/// <summary>
	/// Keeps the shared outer prefix of both contexts, emits one PDF for each remaining level of
	/// from, then one embedding code for each new level of to. For example, from [LTR, RTL] to
	/// [LTR, LTR] gives a common prefix of 1, then PDF and LRE.
	/// </summary>
	private static char[] GetTransitionCodes(BidiLevels from, BidiLevels to)
	{
		int common = 0;
		for (; common < from.Count() && common < to.Count() && from[common] == to[common]; common++)
		{
		}
		char[] codes = new char[from.Count() - common + (to.Count() - common)];
		int k = 0;
		for (int i = common; i < from.Count(); i++)
		{
			codes[k] = '\u202C';
			k++;
		}
		for (int i = common; i < to.Count(); i++)
		{
			codes[k] = GetEmbeddingCode(to[i]);
			k++;
		}
		return codes;
	}

	private static char GetEmbeddingCode(BidiLevel level)
	{
		if (level == BidiLevel.LeftToRight)
		{
			return '\u202A';
		}
		if (level == BidiLevel.RightToLeft)
		{
			return '\u202B';
		}
		// Any BidiLevel other than the two directional values is rejected.
		throw new ArgumentOutOfRangeException("level");
	}

	private static char[] GetClosingCodes(BidiLevels context)
	{
		// Transitioning to an empty context closes every open level.
		return GetTransitionCodes(context, new BidiLevels());
	}

	private void SetCodeEntry(int position, char ch, int segment)
	{
		// Inserted control codes are always forward and never strict.
		SetEntry(position, ch, segment, true, false);
	}

	private void SetEntry(int position, char ch, int segment, bool forward, bool strict)
	{
		SetChar(position, ch);
		BidiClass cls = CharacterProperties.GetCategory(ch);
		// In right-to-left mode, strict runs turn European terminators into other neutrals, so the
		// W5 step no longer attaches them to adjacent numbers.
		if (rightToLeft && cls == BidiClass.ET && strict)
		{
			cls = BidiClass.ON;
		}
		SetClass(position, cls);
		SetLevel(position, 0);
		SetSegment(position, segment);
		SetForward(position, forward);
		// These flags let the W1 and W3 passes be skipped when no such class is present.
		if (cls == BidiClass.AL || cls == BidiClass.AN)
		{
			hasArabic = true;
		}
		if (cls == BidiClass.NSM)
		{
			hasNonspacingMarks = true;
		}
	}

	private char GetChar(int position)
	{
		return (char)GetField(position, 0);
	}

	private void SetChar(int position, char ch)
	{
		SetField(position, 0, ch);
	}

	private BidiClass GetClass(int position)
	{
		return (BidiClass)(int)GetField(position, 2);
	}

	private void SetClass(int position, BidiClass cls)
	{
		SetField(position, 2, (int)cls);
	}

	private int GetLevel(int position)
	{
		return (int)GetField(position, 3);
	}

	private void SetLevel(int position, int level)
	{
		SetField(position, 3, level);
	}

	private bool IsAdjusted(int position)
	{
		return GetField(position, 1) != 0L;
	}

	private void SetAdjusted(int position, bool value)
	{
		SetField(position, 1, value ? 1L : 0L);
	}

	private bool IsForward(int position)
	{
		return GetField(position, 4) != 0L;
	}

	private void SetForward(int position, bool value)
	{
		SetField(position, 4, value ? 1L : 0L);
	}

	private int GetSegment(int position)
	{
		return (int)GetField(position, 5);
	}

	private void SetSegment(int position, int segment)
	{
		SetField(position, 5, segment);
	}

	private long GetField(int position, int field)
	{
		// Masking before the unsigned shift keeps the 31-bit segment field at bit 32 from being
		// sign-extended.
		return (long)((ulong)(entries[position] & FieldMasks[field]) >> FieldShifts[field]);
	}

	private void SetField(int position, int field, long value)
	{
		long entry = entries[position];
		long bits = value << FieldShifts[field] & FieldMasks[field];
		// Because & binds tighter than ^, bits outside the mask are kept and bits inside it are
		// replaced; a value wider than its field is truncated by the mask.
		entries[position] = entry ^ (entry ^ bits) & FieldMasks[field];
	}

	/// <summary>Groups a paragraph into equal level-runs and resolves them.</summary>
	private void Resolve()
	{
		// Makes Resolve idempotent; BuildSegments relies on the flag it sets.
		if (resolved)
		{
			return;
		}
		// hh tracks the level of the last ordinary character and cp the current embedding level;
		// control codes receive hh.
		int hh = baseLevel;
		int cp = baseLevel;
		BidiClass cls;
		EmbeddingState state = EmbeddingState.None;
		IntStack states = new IntStack();
		IndexList stack = new IndexList();
		for (int i = 0; i < entries.Length; i++)
		{
			cls = GetClass(i);
			if (cls == BidiClass.RLE || cls == BidiClass.RLO)
			{
				SetLevel(i, hh);
				// RLE and RLO move to the next odd level: cp 0 goes to 1, and cp 1 becomes 2 and
				// then 3. Pushes past the limit still set the level but change nothing else.
				if (cp < 60)
				{
					stack.vjo(cp);
					states.Push((int)state);
					++cp;
					cp |= 1;
					// RLO sets an override that forces each following ordinary character to class
					// R until the matching PDF.
					state = (cls == BidiClass.RLE) ? EmbeddingState.None : EmbeddingState.RightToLeft;
				}
			}
			else if (cls == BidiClass.LRE || cls == BidiClass.LRO)
			{
				SetLevel(i, hh);
				// LRE and LRO move to the next even level: cp 0 goes to 1 and then 2, and cp 2
				// goes to 3 and then 4.
				if (cp < 59)
				{
					stack.vjo(cp);
					states.Push((int)state);
					cp |= 1;
					++cp;
					state = (cls == BidiClass.LRE) ? EmbeddingState.None : EmbeddingState.LeftToRight;
				}
			}
			if (cls != BidiClass.B)
			{
				// Embedding codes, including LRO and RLO, and BN characters all become BN at the
				// pre-embedding level hh.
				if (!IsBidiControl(GetChar(i)) && cls != BidiClass.BN)
				{
					SetLevel(i, cp);
					hh = cp;
					if (state == EmbeddingState.LeftToRight)
						SetClass(i, BidiClass.L);
					else if (state == EmbeddingState.RightToLeft)
						SetClass(i, BidiClass.R);
				}
				else // all BN and embedding codes get the pre-embed level
				{
					SetLevel(i, hh);
					SetClass(i, BidiClass.BN);
				}
			}
			// A PDF with nothing saved is ignored; otherwise cp comes from the last stack element,
			// vjn is called with that index, and the saved override state is popped.
			if (cls == BidiClass.PDF && stack.vju() > 0)
			{
				cp = stack[stack.vju() - 1];
				stack.vjn(stack.vju() - 1);
				state = (EmbeddingState)states.Pop();
			}
			// A paragraph separator resets the level, override state and both stacks to the
			// paragraph base.
			if (cls == BidiClass.B)
			{
				SetLevel(i, baseLevel);
				cp = baseLevel;
				state = EmbeddingState.None;
				stack.vjo();
				states.Clear();
			}
		}

		// Splits the entries into maximal equal-level runs. sos and eos take the parity of the
		// higher of the run level and the nearest non-BN neighbour level, which is baseLevel at
		// the edges. For example, a level-1 run after level-0 text gets sos R.
		List<RunBoundary> seqlist = new List<RunBoundary>();
		for (int i = 0, j; i < entries.Length; i = j)
		{
			int level = GetLevel(i);
			for (j = i + 1; j < entries.Length && GetLevel(j) == level; ++j)
			{
				/* just find the end of the sequence */
			}
			int before = baseLevel;
			for (int k = i - 1; k >= 0; --k)
			{
				if (GetClass(k) != BidiClass.BN)
				{
					before = GetLevel(k);
					break;
				}
			}
			int after = baseLevel;
			for (int k = j; k < entries.Length; ++k)
			{
				if (GetClass(k) != BidiClass.BN)
				{
					after = GetLevel(k);
					break;
				}
			}
			BidiClass sosClass = DirectionOf(Math.Max(before, level));
			BidiClass eosClass = DirectionOf(Math.Max(after, level));

			seqlist.Add(new RunBoundary(i, j, sosClass, eosClass, level));
		}

		// Weak and neutral passes work per run, while the implicit pass that follows works over
		// the whole array.
		foreach (RunBoundary seq in seqlist)
		{
			ResolveWeakTypes(seq);
			ResolveNeutralTypes(seq);
		}

		ResolveImplicitLevels();
		ResetWhitespaceLevels();
		if (reorderText)
		{
			ReorderText();
		}
		if (reorderSegments)
		{
			AdjustNumbers();
		}
		resolved = true;
	}

	/// <summary>Resolves weak types within a single level run.</summary>
	private void ResolveWeakTypes(RunBoundary run)
	{
		// W1: a nonspacing mark takes the class of the previous non-BN character, or sos at the
		// run start.
		if (hasNonspacingMarks)
		{ // W1
			BidiClass fc = run.GetStartClass();
			for (int i = run.GetStart(); i < run.GetEnd(); i++)
			{
				BidiClass c = GetClass(i);
				if (c == BidiClass.NSM)
				{
					SetClass(i, fc);
				}
				else if (c != BidiClass.BN)
				{
					fc = c;
				}
			}
		}

		// W2: an EN stays EN unless the nearest preceding strong character is AL, in which case it
		// becomes AN.
		BidiClass prevStrongClass = BidiClass.EN;
		for (int i = run.GetStart(); i < run.GetEnd(); i++)
		{ // W2
			BidiClass c = GetClass(i);
			if (c == BidiClass.L || c == BidiClass.R)
			{
				prevStrongClass = BidiClass.EN;
			}
			else if (c == BidiClass.AL)
			{
				prevStrongClass = BidiClass.AN;
			}
			else if (c == BidiClass.EN)
			{
				SetClass(i, prevStrongClass);
			}
		}

		if (hasArabic)
		{ // W3
			for (int i = run.GetStart(); i < run.GetEnd(); ++i)
			{
				if (GetClass(i) == BidiClass.AL)
				{
					SetClass(i, BidiClass.R);
				}
			}
		}

		// W4 checks only interior positions. A single ES or CS between two EN becomes EN, and a CS
		// between two AN becomes AN, skipping BN on both sides.
		for (int i = run.GetStart() + 1; i < run.GetEnd() - 1; i++)
		{ // W4
			BidiClass c = GetClass(i);
			if (c == BidiClass.ES || c == BidiClass.CS)
			{
				int prev = i - 1;
				for (; prev >= run.GetStart() && GetClass(prev) == BidiClass.BN; prev--)
				{
				}
				if (prev >= run.GetStart())
				{
					BidiClass prevClass = GetClass(prev);
					if (prevClass == BidiClass.EN || prevClass == BidiClass.AN && c == BidiClass.CS)
					{
						int next = i + 1;
						for (; next < run.GetEnd() && GetClass(next) == BidiClass.BN; next++)
						{
						}
						if (next < run.GetEnd() && GetClass(next) == prevClass)
						{
							bool break0 = false;
							// In right-to-left mode, '+', '-' and '/' between numbers are left
							// unmerged if any entry from prev to next is not forward.
							if (rightToLeft && IsNumberSign(GetChar(i)))
							{
								for (int j = prev; j <= next; ++j)
								{
									if (!IsForward(j))
									{
										break0 = true;
										break;
									}
								}
							}
							if (!break0)
							{
								for (int j = prev + 1; j <= next - 1; ++j)
								{
									SetClass(j, prevClass);
								}
							}
						}
					}
				}
			}
		}

		// W5: a sequence of ET and BN next to EN, or next to an EN-class sos or eos at the edges,
		// becomes EN; a sequence made only of BN is left alone.
		for (int i = run.GetStart(); i < run.GetEnd(); i++)
		{ // W5
			if (GetClass(i) == BidiClass.ET || GetClass(i) == BidiClass.BN)
			{
				bool all = GetClass(i) == BidiClass.BN;
				int first = i;
				int j;
				for (j = i; j < run.GetEnd() && (GetClass(j) == BidiClass.ET || GetClass(j) == BidiClass.BN); ++j)
				{
					if (GetClass(j) != BidiClass.BN)
					{
						all = false;
					}
				}
				if (!all)
				{
					BidiClass cls = (first == run.GetStart()) ? run.GetStartClass() : GetClass(first - 1);
					if (cls != BidiClass.EN)
					{
						cls = (j == run.GetEnd()) ? run.GetEndClass() : GetClass(j);
					}
					if (cls == BidiClass.EN)
					{
						for (int k = first; k < j; ++k)
						{
							SetClass(k, BidiClass.EN);
						}
					}
				}
				i = j;
			}
		}

		// W6: any remaining sequence of ES, ET, CS and BN that holds at least one non-BN becomes
		// ON.
		for (int i = run.GetStart(); i < run.GetEnd(); i++)
		{ // W6
			BidiClass current = GetClass(i);
			if (IsSeparatorOrTerminator(GetClass(i)))
			{
				bool all = current == BidiClass.BN;
				int first = i;
				int j;
				for (j = i + 1; j < run.GetEnd() && IsSeparatorOrTerminator(GetClass(j)); ++j)
				{
					if (GetClass(j) != BidiClass.BN)
					{
						all = false;
					}
				}
				if (!all)
				{
					for (int k = first; k < j; ++k)
					{
						SetClass(k, BidiClass.ON);
					}
				}
			}
		}

		// W7: an EN whose nearest preceding strong character, or sos, is L becomes L; after R it
		// stays EN.
		BidiClass fc2 = (run.GetStartClass() == BidiClass.L) ? BidiClass.L : BidiClass.EN;
		for (int i = run.GetStart(); i < run.GetEnd(); i++)
		{ // W7
			BidiClass c = GetClass(i);
			if (c == BidiClass.R)
			{
				fc2 = BidiClass.EN;
			}
			else if (c == BidiClass.L)
			{
				fc2 = BidiClass.L;
			}
			else if (c == BidiClass.EN)
			{
				SetClass(i, fc2);
			}
		}
	}

	/// <summary>Resolves neutral types within a single level run.</summary>
	private void ResolveNeutralTypes(RunBoundary run)
	{
		// Each maximal neutral sequence takes its neighbours' class when both agree, counting EN
		// and AN as R; otherwise it takes the direction of the run level. For example, R, WS, EN
		// gives sor R and eor R, so the WS becomes R.
		for (int i = run.GetStart(); i < run.GetEnd(); ++i)
		{
			if (IsNeutral(GetClass(i)))
			{
				int b = i;
				int e;
				for (e = i; e < run.GetEnd(); ++e)
				{
					if (!IsNeutral(GetClass(e)))
					{
						break;
					}
				}
				BidiClass sor;
				if (b == run.GetStart())
				{
					sor = run.GetStartClass();
				}
				else
				{
					sor = GetClass(b - 1);
					if (sor == BidiClass.AN || sor == BidiClass.EN)
					{
						sor = BidiClass.R;
					}
				}
				BidiClass eor;
				if (e == run.GetEnd())
				{
					eor = run.GetEndClass();
				}
				else
				{
					eor = GetClass(e);
					if (eor == BidiClass.AN || eor == BidiClass.EN)
					{
						eor = BidiClass.R;
					}
				}
				BidiClass embedding;
				if (sor == eor)
				{
					embedding = sor;
				}
				else
				{
					embedding = DirectionOf(run.GetLevel());
				}
				for (int j = b; j < e; ++j)
				{
					SetClass(j, embedding);
				}
				i = e;
			}
		}
	}

	/// <summary>
	/// Example: at even level 0, R goes to 1 and AN or EN goes to 2; at odd level 1, L, AN or EN
	/// goes to 2.
	/// </summary>
	private void ResolveImplicitLevels()
	{
		for (int i = 0; i < entries.Length; i++)
		{
			BidiClass cls = GetClass(i);
			int lvl2 = GetLevel(i);

			if (lvl2 % 2 == 0)
			{ // I1
				if (cls == BidiClass.R)
				{
					SetLevel(i, lvl2 + 1);
				}
				else if (cls == BidiClass.AN || cls == BidiClass.EN)
				{
					SetLevel(i, lvl2 + 2);
				}
			}
			else if (cls == BidiClass.L || cls == BidiClass.AN || cls == BidiClass.EN)
			{ // I2
				SetLevel(i, lvl2 + 1);
			}
		}
	}

	/// <summary>
	/// Uses each character's original category rather than the resolved class. Segment and
	/// paragraph separators, and the whitespace, BN and controls just before them, return to the
	/// base level.
	/// </summary>
	private void ResetWhitespaceLevels()
	{
		int previousLevel = baseLevel;
		for (int i = 0; i < entries.Length; i++)
		{
			BidiClass cls = CharacterProperties.GetCategory(GetChar(i));
			if (cls == BidiClass.B || cls == BidiClass.S)
			{
				SetLevel(i, baseLevel);
				for (int k = i - 1; k >= 0; k--)
				{
					BidiClass preceding = CharacterProperties.GetCategory(GetChar(k));
					if (preceding != BidiClass.WS && preceding != BidiClass.BN && !IsBidiControl(GetChar(k)))
					{
						break;
					}
					SetLevel(k, baseLevel);
				}
			}
			// Controls and BN copy the level of the previous other character so they do not split
			// segments.
			if (IsBidiControl(GetChar(i)) || cls == BidiClass.BN)
			{
				SetLevel(i, previousLevel);
			}
			else
			{
				previousLevel = GetLevel(i);
			}
		}
		// Trailing whitespace, BN and controls at the very end also return to the base level.
		for (int i = entries.Length - 1; i >= 0; i--)
		{
			BidiClass cls = CharacterProperties.GetCategory(GetChar(i));
			if (cls != BidiClass.WS && cls != BidiClass.BN && !IsBidiControl(GetChar(i)))
			{
				break;
			}
			SetLevel(i, baseLevel);
		}
	}

	/// <summary>
	/// Reverses and bracket-mirrors each odd-level run in place, then copies each run to
	/// entries.Length minus its end index, which reverses the run order. For example, with 10
	/// entries, run [0,4) lands at 6..9 and run [4,10) at 0..5.
	/// </summary>
	private void ReorderText()
	{
		long[] reordered = new long[entries.Length];
		int start = 0;
		int count = 0;
		int runLevel = -1;
		for (int i = 0; i < entries.Length + 1; i++)
		{
			// The -1 sentinel after the last entry flushes the final run.
			int level = i < entries.Length ? GetLevel(i) : -1;
			if (level != runLevel)
			{
				if (count > 0)
				{
					if (runLevel % 2 == 1)
					{
						Array.Reverse(entries, start, count);
						for (int k = start; k < start + count; k++)
						{
							char ch = GetChar(k);
							char mirrored = BracketMirror.GetMirrorBracket(ch);
							if (mirrored != ch)
							{
								SetChar(k, mirrored);
							}
						}
					}
					int target = entries.Length - i;
					Array.Copy(entries, start, reordered, target, count);
				}
				runLevel = level;
				start = i;
				count = 0;
			}
			count++;
		}
		entries = reordered;
	}

	/// <summary>
	/// Bidi controls are skipped. Only even-level runs can set hasDigits, with ',', '.', ':' and
	/// U+060C ignored, so only even runs made purely of digits and signs are adjusted.
	/// </summary>
	private void AdjustNumbers()
	{
		int runStart = 0;
		int runLength = 0;
		int previousRunLevel = -1;
		int runLevel = -1;
		bool hasDigits = false;
		bool hasOther = false;
		bool hasSign = false;
		for (int i = 0; i < entries.Length + 1; i++)
		{
			char ch;
			int level;
			if (i < entries.Length)
			{
				ch = GetChar(i);
				level = GetLevel(i);
			}
			else
			{
				ch = '\uFFFF';
				level = -1;
			}
			if (IsBidiControl(ch))
			{
				continue;
			}
			if (level != runLevel)
			{
				if (hasDigits && !hasOther)
				{
					// The new level is min(runLevel, max(min(runLevel, prev), min(runLevel,
					// next))). For example, level 2 between 1 and 1 drops to 1, while level 2
					// between the start (-1) and 3 keeps 2.
					int low = Math.Min(runLevel, previousRunLevel);
					int high = Math.Min(runLevel, level);
					int bound = Math.Max(low, high);
					int newLevel = bound >= 0 ? Math.Min(bound, runLevel) : runLevel;
					if (newLevel != runLevel)
					{
						for (int j = runStart; j < i; j++)
						{
							SetLevel(j, newLevel);
						}
					}
					// Runs that end up odd and contain a sign are marked adjusted, which
					// BuildSegments reports on the segment.
					if (newLevel % 2 == 1 && hasSign)
					{
						for (int j = runStart; j < i; j++)
						{
							SetAdjusted(j, true);
						}
					}
				}
				previousRunLevel = runLevel;
				runLevel = level;
				runStart = i;
				runLength = 0;
				hasDigits = false;
				hasOther = false;
				hasSign = false;
			}
			runLength++;
			if ((runLevel & 1) == 0)
			{
				BidiClass cls = CharacterProperties.GetCategory(ch);
				if (cls == BidiClass.EN || cls == BidiClass.AN)
				{
					hasDigits = true;
				}
				else if (IsNumberSign(ch))
				{
					hasSign = true;
				}
				else if (ch != ',' && ch != '.' && ch != ':' && ch != '\u060C')
				{
					hasOther = true;
				}
			}
		}
	}

	/// <summary>
	/// Groups consecutive non-control entries sharing level, segment and adjusted bits into one
	/// ValueHolder2 that takes its level, segment, class and adjusted flags from the first entry.
	/// </summary>
	private ValueHolder2[] BuildSegments()
	{
		if (!resolved)
		{
			return new ValueHolder2[0];
		}

		List<ValueHolder2> aritem = new List<ValueHolder2>();
		long mask = FieldMasks[3] | FieldMasks[5] | FieldMasks[1];
		long prevAttr = 0;
		int start = 0;
		StringBuilder sb = new StringBuilder();

		char ch;
		long nextAttr;
		for (int i = 0; i <= entries.Length; i++)
		{
			ch = i < entries.Length ? GetChar(i) : '\uffff';
			if (IsBidiControl(ch))
			{
				continue;
			}
			// At the end, ~prevAttr always differs from prevAttr, so the last group is always
			// flushed.
			nextAttr = i >= entries.Length ? ~prevAttr : entries[i] & mask;

			if (nextAttr != prevAttr)
			{
				if (sb.Length > 0)
				{
					ValueHolder2 tri = new ValueHolder2(sb.ToString(), GetLevel(start), GetSegment(start));
					tri.SetHandler(GetClass(start));
					if (IsAdjusted(start))
					{
						tri.SetActive(true);
						tri.SetSecondary(true);
					}
					aritem.Add(tri);
				}
				prevAttr = nextAttr;
				start = i;
				sb.Length = 0;
			}

			sb.Append(ch);
		}

		ValueHolder2[] result = aritem.ToArray();
		if (reorderSegments)
		{
			ReorderSegments(result, baseLevel);
		}
		return result;
	}

	/// <summary>
	/// Treats GetNumber as the level. From the highest value down to one above the lowest, each
	/// maximal span at or above that value is reversed. For example, [0,1,1,2] reverses only the
	/// span 1..3 at value 1.
	/// </summary>
	private static void ReorderSegments(ValueHolder2[] segments, int paragraphLevel)
	{
		int l2r = int.MaxValue; // smallest level
		int r2l = int.MinValue; // largest level
		foreach (ValueHolder2 tri in segments)
		{
			l2r = Math.Min(l2r, tri.GetNumber());
			r2l = Math.Max(r2l, tri.GetNumber());
		}

		int c, start, count;
		for (int level = r2l; level > l2r; --level)
		{
			start = 0;
			count = 0;
			for (c = 0; c <= segments.Length; ++c)
			{
				if (c < segments.Length && segments[c].GetNumber() >= level)
				{
					if (count == 0)
					{
						start = c;
					}
					++count;
				}
				else
				{
					ReverseSpan(segments, start, count);
					start = c;
					count = 0;
				}
			}
		}
		// A final whole-array reversal runs when the lowest value's parity differs from the
		// paragraph level's.
		if ((l2r % 2) != (paragraphLevel % 2))
		{
			ReverseSpan(segments, 0, segments.Length);
		}
	}

	/// <summary>
	/// Reverses the order of equal-parity sub-runs while keeping each sub-run's inner order. For
	/// example, even a, even b, odd c becomes c, a, b.
	/// </summary>
	private static void ReverseSpan(ValueHolder2[] segments, int start, int length)
	{
		if (length <= 1)
		{
			return; // don't bother with 0/1-length spans
		}

		ValueHolder2[] seg = new ValueHolder2[length];
		int count = 0, sourceStart = start;
		int parity = -1;
		for (int i = 0; i <= length; ++i) // use <= to avoid code duplication after loop
		{
			if (i < length && segments[start + i].GetNumber() % 2 == parity)
			{
				++count;
			}
			else
			{
				// Places the finished sub-run so that its distance from the end of seg equals its
				// offset from start; the first pass through this branch has count 0 and copies
				// nothing.
				int destStart = seg.Length - (sourceStart - start) - count;
				if (count == 1)
				{
					seg[destStart] = segments[sourceStart];
				}
				else if (count > 1)
				{
					Array.Copy(segments, sourceStart, seg, destStart, count);
				}
				sourceStart = start + i;
				count = 1;
				parity = sourceStart < segments.Length ? segments[sourceStart].GetNumber() % 2 : -1;
			}
		}
		Array.Copy(seg, 0, segments, start, length);
	}

	private static bool IsSeparatorOrTerminator(BidiClass cls)
	{
		return (cls == BidiClass.ES || cls == BidiClass.ET || cls == BidiClass.CS || cls == BidiClass.BN);
	}

	private static bool IsNeutral(BidiClass cls)
	{
		return (cls == BidiClass.WS || cls == BidiClass.ON || cls == BidiClass.B || cls == BidiClass.S || cls == BidiClass.BN);
	}

	/// <summary>
	/// Covers LRE, RLE, PDF, LRO and RLO, U+202A to U+202E.
	/// </summary>
	public static bool IsBidiControl(char ch)
	{
		return (ch == (char)0x202a ||
			 ch == (char)0x202b ||
			 ch == (char)0x202d ||
			 ch == (char)0x202e ||
			 ch == (char)0x202c);
	}

	private static bool IsNumberSign(char ch)
	{
		return (ch == '+' || ch == '-' || ch == '/');
	}

	private static BidiClass DirectionOf(int level)
	{
		return level % 2 == 0 ? BidiClass.L : BidiClass.R;
	}

	/// <summary>
	/// Describes a half-open range [start, end) of equal-level entries with its sos and eos classes
	/// and level.
	/// </summary>
	private sealed class RunBoundary
	{
		private readonly int start;
		private readonly int end;
		private readonly BidiClass startClass;
		private readonly BidiClass endClass;
		private readonly int level;

		internal RunBoundary(int start, int end, BidiClass startClass, BidiClass endClass, int level)
		{
			this.start = start;
			this.end = end;
			this.startClass = startClass;
			this.endClass = endClass;
			this.level = level;
		}

		internal int GetStart()
		{
			return start;
		}

		internal int GetEnd()
		{
			return end;
		}

		internal BidiClass GetStartClass()
		{
			return startClass;
		}

		internal BidiClass GetEndClass()
		{
			return endClass;
		}

		internal int GetLevel()
		{
			return level;
		}
	}
}

internal abstract class CipherSuiteBase : IDocumentPackage
{
	protected CodecFactoryBase Factory;
	protected byte[] Identity;
	protected byte[] Iv;
	protected IContextHolder Session;
	protected CompressionMethod4 Compression;
	protected CipherSuiteId CipherSuite;

	public abstract IWriter __n666364468d83e61c1feec01a();

	public CipherSuiteBase(CodecFactoryBase factory, byte[] identity, byte[] iv)
	{
		Factory = factory;
		Identity = ArrayUtilities.CloneBytes(identity);
		Iv = ArrayUtilities.CloneBytes(iv);
	}

	public virtual void Load(IContextHolder session)
	{
		Session = session;
	}

	/// <summary>
	/// Returns nine SRP suites in the order DSS, RSA, then unsigned, each listed as AES-256,
	/// AES-128, then 3DES.
	/// </summary>
	public virtual CipherSuiteId[] Data()
	{
		CipherSuiteId[] encArray = new CipherSuiteId[9];
		encArray[0] = CipherSuiteId.SrpShaDssWithAes256CbcSha;
		encArray[1] = CipherSuiteId.SrpShaDssWithAes128CbcSha;
		encArray[2] = CipherSuiteId.SrpShaDssWith3DesEdeCbcSha;
		encArray[3] = CipherSuiteId.SrpShaRsaWithAes256CbcSha;
		encArray[4] = CipherSuiteId.SrpShaRsaWithAes128CbcSha;
		encArray[5] = CipherSuiteId.SrpShaRsaWith3DesEdeCbcSha;
		encArray[6] = CipherSuiteId.SrpShaWithAes256CbcSha;
		encArray[7] = CipherSuiteId.SrpShaWithAes128CbcSha;
		encArray[8] = CipherSuiteId.SrpShaWith3DesEdeCbcSha;
		return encArray;
	}

	/// <summary>
	/// Returns a table with a single Srp extension entry holding Identity as written by
	/// BigEndianIO.WriteByteArrayWithByteLength.
	/// </summary>
	public virtual IDictionary __n6fb33d5a10db9f9c09efff71()
	{
		IDictionary ret = EnvironmentHelpers.NewHashtable();
		MemoryStream os = new MemoryStream();
		BigEndianIO.WriteByteArrayWithByteLength(Identity, os);
		ret[ExtensionType.Srp] = os.ToArray();
		return ret;
	}

	public virtual CompressionMethod4[] Tags()
	{
		// A single element left at the enum's default value.
		CompressionMethod4[] methods = new CompressionMethod4[1];
		return methods;
	}

	public virtual void SetDataBytes(byte[] data)
	{
	}

	public virtual void SetDataItem(CipherSuiteId cipherSuite)
	{
		CipherSuite = cipherSuite;
	}

	public virtual void SetTag(CompressionMethod4 compression)
	{
		Compression = compression;
	}

	public virtual void SetFlag(bool flag)
	{
	}

	public virtual void SetProperties(IDictionary properties)
	{
	}

	public virtual IStreamWriter2 Root()
	{
		// Picks the key-exchange kind by suite group; any other CipherSuite value, including one
		// never set by SetDataItem, throws InternalError.
		switch (CipherSuite)
		{
			case CipherSuiteId.SrpShaWith3DesEdeCbcSha:
			case CipherSuiteId.SrpShaWithAes128CbcSha:
			case CipherSuiteId.SrpShaWithAes256CbcSha:
				return CreateCipherInstance(AlgorithmKind.Srp);

			case CipherSuiteId.SrpShaRsaWith3DesEdeCbcSha:
			case CipherSuiteId.SrpShaRsaWithAes128CbcSha:
			case CipherSuiteId.SrpShaRsaWithAes256CbcSha:
				return CreateCipherInstance(AlgorithmKind.SrpRsa);

			case CipherSuiteId.SrpShaDssWith3DesEdeCbcSha:
			case CipherSuiteId.SrpShaDssWithAes128CbcSha:
			case CipherSuiteId.SrpShaDssWithAes256CbcSha:
				return CreateCipherInstance(AlgorithmKind.SrpDss);
		}

		throw new ErrorWrapper(ErrorCode.InternalError);
	}

	public virtual IStreamTransform3 Reader()
	{
		CompressionMethod4 method = Compression;

		// Only Null compression is supported; every other method throws.
		if (method == CompressionMethod4.Null)
		{
			return new PassThroughStreamFilter();
		}

		throw new ErrorWrapper(ErrorCode.InternalError);
	}

	#region Common methods
	public virtual IByteTransform __n2d1254206453809daabe6158()
	{
		// Picks the bulk cipher by suite; every supported suite pairs it with HmacSha1, and
		// Session must already be set by Load.
		switch (CipherSuite)
		{
			case CipherSuiteId.SrpShaWith3DesEdeCbcSha:
			case CipherSuiteId.SrpShaRsaWith3DesEdeCbcSha:
			case CipherSuiteId.SrpShaDssWith3DesEdeCbcSha:
				return Factory.__nb0a51ff59d45b24108ab02bb(Session, CodecKind.TripleDesEdeCbc, BoxKind.HmacSha1);

			case CipherSuiteId.SrpShaWithAes128CbcSha:
			case CipherSuiteId.SrpShaRsaWithAes128CbcSha:
			case CipherSuiteId.SrpShaDssWithAes128CbcSha:
				return Factory.__nb0a51ff59d45b24108ab02bb(Session, CodecKind.Aes128Cbc, BoxKind.HmacSha1);

			case CipherSuiteId.SrpShaWithAes256CbcSha:
			case CipherSuiteId.SrpShaRsaWithAes256CbcSha:
			case CipherSuiteId.SrpShaDssWithAes256CbcSha:
				return Factory.__nb0a51ff59d45b24108ab02bb(Session, CodecKind.Aes256Cbc, BoxKind.HmacSha1);
		}

		throw new ErrorWrapper(ErrorCode.InternalError);
	}
	#endregion

	#region Local methods
	/// <summary>
	/// Virtual, so a subclass can supply a different cipher object for the same algorithm kind.
	/// </summary>
	protected virtual IStreamWriter2 CreateCipherInstance(AlgorithmKind algorithm)
	{
		return new RecordCipherImpl(Session, algorithm, Identity, Iv);
	}
	#endregion
}
