/*
 * Reorders text from logical to visual order for bidirectional display. Both entry points first
 * classify a run with BidiClassifier and copy its levels into the levels field. They then pass
 * each Hebrew or Arabic stretch through StringChecks.bnob. ReorderLevels permutes indexMap,
 * MirrorCharacters swaps paired characters at odd levels, and the characters are read back through
 * indexMap. SplitBidiRuns returns one run per character; ResolveNeutralRuns rewrites a run list in
 * place, splitting at spaces and hyphens. levels and indexMap are per-call scratch shared by these
 * helpers and are reallocated for every run classified.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class RunMerger
{
	/// <summary>
	/// levels[i] belongs to chars[i] after compaction; MirrorCharacters mirrors characters whose
	/// level is odd.
	/// </summary>
	private byte[] levels;

	/// <summary>
	/// Visual-to-logical map: indexMap[k] is the chars index shown at visual position k. It starts
	/// as the identity and only ReverseRange changes it.
	/// </summary>
	private int[] indexMap;

	/// <summary>
	/// Maps character codes to their mirrored partners, with each pair entered in both directions.
	/// Keys are boxed ints, which is why lookups cast the char to int; a boxed char would not match
	/// them.
	/// </summary>
	protected static System.Collections.Hashtable mirrorPairs;

	static RunMerger()
	{
		mirrorPairs = new System.Collections.Hashtable();
		mirrorPairs[40] = 41;
		mirrorPairs[41] = 40;
		mirrorPairs[60] = 62;
		mirrorPairs[62] = 60;
		mirrorPairs[91] = 93;
		mirrorPairs[93] = 91;
		mirrorPairs[123] = 125;
		mirrorPairs[125] = 123;
		mirrorPairs[171] = 187;
		mirrorPairs[187] = 171;
		mirrorPairs[8249] = 8250;
		mirrorPairs[8250] = 8249;
		mirrorPairs[8261] = 8262;
		mirrorPairs[8262] = 8261;
		mirrorPairs[8317] = 8318;
		mirrorPairs[8318] = 8317;
		mirrorPairs[8333] = 8334;
		mirrorPairs[8334] = 8333;
		mirrorPairs[8712] = 8715;
		mirrorPairs[8713] = 8716;
		mirrorPairs[8714] = 8717;
		mirrorPairs[8715] = 8712;
		mirrorPairs[8716] = 8713;
		mirrorPairs[8717] = 8714;
		mirrorPairs[8725] = 10741;
		mirrorPairs[8764] = 8765;
		mirrorPairs[8765] = 8764;
		mirrorPairs[8771] = 8909;
		mirrorPairs[8786] = 8787;
		mirrorPairs[8787] = 8786;
		mirrorPairs[8788] = 8789;
		mirrorPairs[8789] = 8788;
		mirrorPairs[8804] = 8805;
		mirrorPairs[8805] = 8804;
		mirrorPairs[8806] = 8807;
		mirrorPairs[8807] = 8806;
		mirrorPairs[8808] = 8809;
		mirrorPairs[8809] = 8808;
		mirrorPairs[8810] = 8811;
		mirrorPairs[8811] = 8810;
		mirrorPairs[8814] = 8815;
		mirrorPairs[8815] = 8814;
		mirrorPairs[8816] = 8817;
		mirrorPairs[8817] = 8816;
		mirrorPairs[8818] = 8819;
		mirrorPairs[8819] = 8818;
		mirrorPairs[8820] = 8821;
		mirrorPairs[8821] = 8820;
		mirrorPairs[8822] = 8823;
		mirrorPairs[8823] = 8822;
		mirrorPairs[8824] = 8825;
		mirrorPairs[8825] = 8824;
		mirrorPairs[8826] = 8827;
		mirrorPairs[8827] = 8826;
		mirrorPairs[8828] = 8829;
		mirrorPairs[8829] = 8828;
		mirrorPairs[8830] = 8831;
		mirrorPairs[8831] = 8830;
		mirrorPairs[8832] = 8833;
		mirrorPairs[8833] = 8832;
		mirrorPairs[8834] = 8835;
		mirrorPairs[8835] = 8834;
		mirrorPairs[8836] = 8837;
		mirrorPairs[8837] = 8836;
		mirrorPairs[8838] = 8839;
		mirrorPairs[8839] = 8838;
		mirrorPairs[8840] = 8841;
		mirrorPairs[8841] = 8840;
		mirrorPairs[8842] = 8843;
		mirrorPairs[8843] = 8842;
		mirrorPairs[8847] = 8848;
		mirrorPairs[8848] = 8847;
		mirrorPairs[8849] = 8850;
		mirrorPairs[8850] = 8849;
		mirrorPairs[8856] = 10680;
		mirrorPairs[8866] = 8867;
		mirrorPairs[8867] = 8866;
		mirrorPairs[8870] = 10974;
		mirrorPairs[8872] = 10980;
		mirrorPairs[8873] = 10979;
		mirrorPairs[8875] = 10981;
		mirrorPairs[8880] = 8881;
		mirrorPairs[8881] = 8880;
		mirrorPairs[8882] = 8883;
		mirrorPairs[8883] = 8882;
		mirrorPairs[8884] = 8885;
		mirrorPairs[8885] = 8884;
		mirrorPairs[8886] = 8887;
		mirrorPairs[8887] = 8886;
		mirrorPairs[8905] = 8906;
		mirrorPairs[8906] = 8905;
		mirrorPairs[8907] = 8908;
		mirrorPairs[8908] = 8907;
		mirrorPairs[8909] = 8771;
		mirrorPairs[8912] = 8913;
		mirrorPairs[8913] = 8912;
		mirrorPairs[8918] = 8919;
		mirrorPairs[8919] = 8918;
		mirrorPairs[8920] = 8921;
		mirrorPairs[8921] = 8920;
		mirrorPairs[8922] = 8923;
		mirrorPairs[8923] = 8922;
		mirrorPairs[8924] = 8925;
		mirrorPairs[8925] = 8924;
		mirrorPairs[8926] = 8927;
		mirrorPairs[8927] = 8926;
		mirrorPairs[8928] = 8929;
		mirrorPairs[8929] = 8928;
		mirrorPairs[8930] = 8931;
		mirrorPairs[8931] = 8930;
		mirrorPairs[8932] = 8933;
		mirrorPairs[8933] = 8932;
		mirrorPairs[8934] = 8935;
		mirrorPairs[8935] = 8934;
		mirrorPairs[8936] = 8937;
		mirrorPairs[8937] = 8936;
		mirrorPairs[8938] = 8939;
		mirrorPairs[8939] = 8938;
		mirrorPairs[8940] = 8941;
		mirrorPairs[8941] = 8940;
		mirrorPairs[8944] = 8945;
		mirrorPairs[8945] = 8944;
		mirrorPairs[8946] = 8954;
		mirrorPairs[8947] = 8955;
		mirrorPairs[8948] = 8956;
		mirrorPairs[8950] = 8957;
		mirrorPairs[8951] = 8958;
		mirrorPairs[8954] = 8946;
		mirrorPairs[8955] = 8947;
		mirrorPairs[8956] = 8948;
		mirrorPairs[8957] = 8950;
		mirrorPairs[8958] = 8951;
		mirrorPairs[8968] = 8969;
		mirrorPairs[8969] = 8968;
		mirrorPairs[8970] = 8971;
		mirrorPairs[8971] = 8970;
		mirrorPairs[9001] = 9002;
		mirrorPairs[9002] = 9001;
		mirrorPairs[10088] = 10089;
		mirrorPairs[10089] = 10088;
		mirrorPairs[10090] = 10091;
		mirrorPairs[10091] = 10090;
		mirrorPairs[10092] = 10093;
		mirrorPairs[10093] = 10092;
		mirrorPairs[10094] = 10095;
		mirrorPairs[10095] = 10094;
		mirrorPairs[10096] = 10097;
		mirrorPairs[10097] = 10096;
		mirrorPairs[10098] = 10099;
		mirrorPairs[10099] = 10098;
		mirrorPairs[10100] = 10101;
		mirrorPairs[10101] = 10100;
		mirrorPairs[10197] = 10198;
		mirrorPairs[10198] = 10197;
		mirrorPairs[10205] = 10206;
		mirrorPairs[10206] = 10205;
		mirrorPairs[10210] = 10211;
		mirrorPairs[10211] = 10210;
		mirrorPairs[10212] = 10213;
		mirrorPairs[10213] = 10212;
		mirrorPairs[10214] = 10215;
		mirrorPairs[10215] = 10214;
		mirrorPairs[10216] = 10217;
		mirrorPairs[10217] = 10216;
		mirrorPairs[10218] = 10219;
		mirrorPairs[10219] = 10218;
		mirrorPairs[10627] = 10628;
		mirrorPairs[10628] = 10627;
		mirrorPairs[10629] = 10630;
		mirrorPairs[10630] = 10629;
		mirrorPairs[10631] = 10632;
		mirrorPairs[10632] = 10631;
		mirrorPairs[10633] = 10634;
		mirrorPairs[10634] = 10633;
		mirrorPairs[10635] = 10636;
		mirrorPairs[10636] = 10635;
		mirrorPairs[10637] = 10640;
		mirrorPairs[10638] = 10639;
		mirrorPairs[10639] = 10638;
		mirrorPairs[10640] = 10637;
		mirrorPairs[10641] = 10642;
		mirrorPairs[10642] = 10641;
		mirrorPairs[10643] = 10644;
		mirrorPairs[10644] = 10643;
		mirrorPairs[10645] = 10646;
		mirrorPairs[10646] = 10645;
		mirrorPairs[10647] = 10648;
		mirrorPairs[10648] = 10647;
		mirrorPairs[10680] = 8856;
		mirrorPairs[10688] = 10689;
		mirrorPairs[10689] = 10688;
		mirrorPairs[10692] = 10693;
		mirrorPairs[10693] = 10692;
		mirrorPairs[10703] = 10704;
		mirrorPairs[10704] = 10703;
		mirrorPairs[10705] = 10706;
		mirrorPairs[10706] = 10705;
		mirrorPairs[10708] = 10709;
		mirrorPairs[10709] = 10708;
		mirrorPairs[10712] = 10713;
		mirrorPairs[10713] = 10712;
		mirrorPairs[10714] = 10715;
		mirrorPairs[10715] = 10714;
		mirrorPairs[10741] = 8725;
		mirrorPairs[10744] = 10745;
		mirrorPairs[10745] = 10744;
		mirrorPairs[10748] = 10749;
		mirrorPairs[10749] = 10748;
		mirrorPairs[10795] = 10796;
		mirrorPairs[10796] = 10795;
		mirrorPairs[10797] = 10798;
		mirrorPairs[10798] = 10797;
		mirrorPairs[10804] = 10805;
		mirrorPairs[10805] = 10804;
		mirrorPairs[10812] = 10813;
		mirrorPairs[10813] = 10812;
		mirrorPairs[10852] = 10853;
		mirrorPairs[10853] = 10852;
		mirrorPairs[10873] = 10874;
		mirrorPairs[10874] = 10873;
		mirrorPairs[10877] = 10878;
		mirrorPairs[10878] = 10877;
		mirrorPairs[10879] = 10880;
		mirrorPairs[10880] = 10879;
		mirrorPairs[10881] = 10882;
		mirrorPairs[10882] = 10881;
		mirrorPairs[10883] = 10884;
		mirrorPairs[10884] = 10883;
		mirrorPairs[10891] = 10892;
		mirrorPairs[10892] = 10891;
		mirrorPairs[10897] = 10898;
		mirrorPairs[10898] = 10897;
		mirrorPairs[10899] = 10900;
		mirrorPairs[10900] = 10899;
		mirrorPairs[10901] = 10902;
		mirrorPairs[10902] = 10901;
		mirrorPairs[10903] = 10904;
		mirrorPairs[10904] = 10903;
		mirrorPairs[10905] = 10906;
		mirrorPairs[10906] = 10905;
		mirrorPairs[10907] = 10908;
		mirrorPairs[10908] = 10907;
		mirrorPairs[10913] = 10914;
		mirrorPairs[10914] = 10913;
		mirrorPairs[10918] = 10919;
		mirrorPairs[10919] = 10918;
		mirrorPairs[10920] = 10921;
		mirrorPairs[10921] = 10920;
		mirrorPairs[10922] = 10923;
		mirrorPairs[10923] = 10922;
		mirrorPairs[10924] = 10925;
		mirrorPairs[10925] = 10924;
		mirrorPairs[10927] = 10928;
		mirrorPairs[10928] = 10927;
		mirrorPairs[10931] = 10932;
		mirrorPairs[10932] = 10931;
		mirrorPairs[10939] = 10940;
		mirrorPairs[10940] = 10939;
		mirrorPairs[10941] = 10942;
		mirrorPairs[10942] = 10941;
		mirrorPairs[10943] = 10944;
		mirrorPairs[10944] = 10943;
		mirrorPairs[10945] = 10946;
		mirrorPairs[10946] = 10945;
		mirrorPairs[10947] = 10948;
		mirrorPairs[10948] = 10947;
		mirrorPairs[10949] = 10950;
		mirrorPairs[10950] = 10949;
		mirrorPairs[10957] = 10958;
		mirrorPairs[10958] = 10957;
		mirrorPairs[10959] = 10960;
		mirrorPairs[10960] = 10959;
		mirrorPairs[10961] = 10962;
		mirrorPairs[10962] = 10961;
		mirrorPairs[10963] = 10964;
		mirrorPairs[10964] = 10963;
		mirrorPairs[10965] = 10966;
		mirrorPairs[10966] = 10965;
		mirrorPairs[10974] = 8870;
		mirrorPairs[10979] = 8873;
		mirrorPairs[10980] = 8872;
		mirrorPairs[10981] = 8875;
		mirrorPairs[10988] = 10989;
		mirrorPairs[10989] = 10988;
		mirrorPairs[10999] = 11000;
		mirrorPairs[11000] = 10999;
		mirrorPairs[11001] = 11002;
		mirrorPairs[11002] = 11001;
		mirrorPairs[12296] = 12297;
		mirrorPairs[12297] = 12296;
		mirrorPairs[12298] = 12299;
		mirrorPairs[12299] = 12298;
		mirrorPairs[12300] = 12301;
		mirrorPairs[12301] = 12300;
		mirrorPairs[12302] = 12303;
		mirrorPairs[12303] = 12302;
		mirrorPairs[12304] = 12305;
		mirrorPairs[12305] = 12304;
		mirrorPairs[12308] = 12309;
		mirrorPairs[12309] = 12308;
		mirrorPairs[12310] = 12311;
		mirrorPairs[12311] = 12310;
		mirrorPairs[12312] = 12313;
		mirrorPairs[12313] = 12312;
		mirrorPairs[12314] = 12315;
		mirrorPairs[12315] = 12314;
		mirrorPairs[65288] = 65289;
		mirrorPairs[65289] = 65288;
		mirrorPairs[65308] = 65310;
		mirrorPairs[65310] = 65308;
		mirrorPairs[65339] = 65341;
		mirrorPairs[65341] = 65339;
		mirrorPairs[65371] = 65373;
		mirrorPairs[65373] = 65371;
		mirrorPairs[65375] = 65376;
		mirrorPairs[65376] = 65375;
		mirrorPairs[65378] = 65379;
		mirrorPairs[65379] = 65378;
	}

	/// <summary>
	/// Produces the visual order of one run as single-character runs, each copying only Script from
	/// run.
	/// </summary>
	internal System.Collections.ArrayList SplitBidiRuns(TextRun2 run, bool rightToLeft)
	{
		System.Collections.ArrayList result = new System.Collections.ArrayList();
		char[] chars = run.Text.ToCharArray();
		BidiClassifier classifier = new BidiClassifier(chars, 0, run.Text.Length, (sbyte)(rightToLeft ? 1 : 0));
		levels = new byte[run.Text.Length];
		indexMap = new int[run.Text.Length];
		byte[] resolved = classifier.lcd();
		// Trailing characters at or below a space are left out of the order. For "ab  " the last
		// non-whitespace index is 1, so length is 2, and the later slots keep level 0.
		int length = FindLastNonWhitespace(chars, 0, chars.Length - 1) + 1;
		for (int i = 0; i < length; i++)
		{
			levels[i] = resolved[i];
			indexMap[i] = i;
		}
		// Compaction pass: read scans the text and write marks where the next output goes.
		// Characters outside U+0590–U+05FF (Hebrew) and U+0600–U+06FF (Arabic) are copied down
		// with their levels. Each stretch inside those ranges goes to StringChecks.bnob, which
		// writes at write and returns how many characters it wrote.
		int read = 0;
		int write = 0;
		while (true)
		{
			while (read < length)
			{
				char c = chars[read];
				if ((c >= '\u0600' && c <= '\u06ff') || (c >= '\u0590' && c <= '\u05ff'))
				{
					break;
				}
				if (read != write)
				{
					chars[write] = chars[read];
					levels[write] = levels[read];
				}
				read++;
				write++;
			}
			if (read >= length)
			{
				length = write;
				break;
			}
			int start = read;
			read++;
			for (; read < length; read++)
			{
				char c2 = chars[read];
				if ((c2 < '\u0600' || c2 > '\u06ff') && (c2 < '\u0590' || c2 > '\u05ff'))
				{
					break;
				}
			}
			int count = read - start;
			int written = StringChecks.bnob(chars, start, count, chars, write, count, 0);
			// When the output position equals the stretch start, no levels move. Otherwise levels
			// are copied forward, one per written character, to stay aligned with chars.
			if (start != write)
			{
				for (int j = 0; j < written; j++)
				{
					levels[write++] = levels[start++];
				}
			}
			else
			{
				write += written;
			}
		}
		// Only the compacted prefix is reordered. indexMap still indexes chars, so the loop below
		// reads characters in visual order.
		ReorderLevels(0, length - 1);
		MirrorCharacters(chars);
		for (int k = 0; k < length; k++)
		{
			int index = indexMap[k];
			char c = chars[index];
			TextRun2 piece = new TextRun2();
			piece.Script = run.Script;
			piece.Text = c.ToString() ?? "";
			result.Add(piece);
		}
		return result;
	}

	/// <summary>
	/// Rewrites runs in place. Runs that are not RunKind.Bidi, or are empty, pass through
	/// unchanged. Every other run is reordered visually and split into word runs plus one-character
	/// separator runs for spaces and hyphens. With reverse set, the whole resulting list is
	/// reversed at the end.
	/// </summary>
	internal void ResolveNeutralRuns(System.Collections.ArrayList runs, bool rightToLeft, bool reverse)
	{
		System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
		for (int runIndex = 0; runIndex < runs.Count; runIndex++)
		{
			TextRun2 run = (TextRun2)runs[runIndex];
			if (run.Direction != RunKind.Bidi || run.Text.Length == 0)
			{
				arrayList.Add(run);
				continue;
			}
			char[] chars = run.Text.ToCharArray();
			BidiClassifier classifier = new BidiClassifier(chars, 0, run.Text.Length, (sbyte)(rightToLeft ? 1 : 0));
			levels = new byte[run.Text.Length];
			indexMap = new int[run.Text.Length];
			byte[] array = classifier.lcd();
			for (int num = 0; num < chars.Length; num++)
			{
				// A slash between two digits takes the level of the following digit, so in "12/5"
				// the slash gets the level of 5. Updates are in place, so later tests see them.
				if ('/' == chars[num] && num > 0 && num < chars.Length - 1 && IsDigit(chars[num - 1]) && IsDigit(chars[num + 1]))
				{
					array[num] = array[num + 1];
				}
				// A hyphen not between two digits takes the lower of its neighbours' levels, so
				// levels 1 and 2 around it give 1. In "3-4" the hyphen keeps its own level. The
				// bounds tests leave the first and last characters untouched.
				if ('-' == chars[num] && num > 0 && num < chars.Length - 1 && (!IsDigit(chars[num - 1]) || !IsDigit(chars[num + 1])))
				{
					array[num] = Math.Min(array[num - 1], array[num + 1]);
				}
			}
			// Unlike SplitBidiRuns, trailing whitespace is kept here, so every character is
			// reordered.
			int length = chars.Length;
			for (int num = 0; num < length; num++)
			{
				levels[num] = array[num];
				indexMap[num] = num;
			}
			int read = 0;
			int write = 0;
			while (true)
			{
				while (read < length)
				{
					char c = chars[read];
					if ((c >= '\u0600' && c <= '\u06ff') || (c >= '\u0590' && c <= '\u05ff'))
					{
						break;
					}
					if (read != write)
					{
						chars[write] = chars[read];
						levels[write] = levels[read];
					}
					read++;
					write++;
				}
				if (read >= length)
				{
					length = write;
					break;
				}
				int start = read;
				read++;
				for (; read < length; read++)
				{
					char c2 = chars[read];
					if ((c2 < '\u0600' || c2 > '\u06ff') && (c2 < '\u0590' || c2 > '\u05ff'))
					{
						break;
					}
				}
				int count = read - start;
				int written = StringChecks.bnob(chars, start, count, chars, write, count, 0);
				if (start != write)
				{
					for (int j = 0; j < written; j++)
					{
						levels[write++] = levels[start++];
					}
				}
				else
				{
					write += written;
				}
			}
			ReorderLevels(0, length - 1);
			MirrorCharacters(chars);
			System.Text.StringBuilder output = new System.Text.StringBuilder();
			for (int k = 0; k < length; k++)
			{
				int index = indexMap[k];
				char c = chars[index];
				// A space or hyphen closes the current word: buffered text is emitted first, then
				// the separator as its own run, so the list keeps visual order.
				if (c == ' ' || c == '-')
				{
					FlushRun(output, arrayList, run);
					TextRun2 separator = new TextRun2();
					separator.Text = c.ToString() ?? "";
					separator.Script = run.Script;
					arrayList.Add(separator);
				}
				else if (!IsBidiControl(c))
				{
					// Directional control characters are dropped; every other character joins the
					// current word.
					output.Append(c);
				}
			}
			// Emits whatever word remains after the last separator.
			FlushRun(output, arrayList, run);
		}
		if (reverse)
		{
			arrayList.Reverse();
		}
		// Clearing and refilling the caller's list makes the result visible through runs itself.
		runs.Clear();
		runs.AddRange(arrayList);
	}

	private static bool IsDigit(char c)
	{
		return c >= '0' && c <= '9';
	}

	private static bool IsBidiControl(char c)
	{
		return (c >= '\u202a' && c <= '\u202e') || (c >= '\u2066' && c <= '\u2069') || c == '\u200e' || c == '\u200f';
	}

	/// <summary>
	/// Turns buffered text into a run carrying source's Script and empties the buffer for reuse. An
	/// empty buffer adds nothing, so consecutive separators produce no empty runs.
	/// </summary>
	private void FlushRun(System.Text.StringBuilder buffer, System.Collections.ArrayList target, TextRun2 source)
	{
		if (buffer.Length > 0)
		{
			string text = buffer.ToString();
			TextRun2 run = new TextRun2();
			run.Text = text;
			run.Script = source.Script;
			target.Add(run);
			buffer.Remove(0, buffer.Length);
		}
	}

	/// <summary>
	/// Scans back from end and returns the last index in [start, end] that is not whitespace, or
	/// start - 1 when all of them are.
	/// </summary>
	public int FindLastNonWhitespace(char[] chars, int start, int end)
	{
		int i;
		for (i = end; i >= start && IsWhitespace(chars[i]); i--)
		{
		}
		return i;
	}

	/// <summary>
	/// Any char at or below a space counts, so tabs, newlines and other control characters are
	/// whitespace too.
	/// </summary>
	public static bool IsWhitespace(char c)
	{
		return c <= ' ';
	}

	/// <summary>
	/// Replaces each character at an odd level with its mirrorPairs partner; characters without an
	/// entry stay unchanged.
	/// </summary>
	public void MirrorCharacters(char[] chars)
	{
		for (int i = 0; i < chars.Length; i++)
		{
			if ((levels[i] & 1) == 1 && mirrorPairs.Contains((int)chars[i]))
			{
				int num = (int)mirrorPairs[(int)chars[i]];
				chars[i] = (char)num;
			}
		}
	}

	/// <summary>
	/// Works from the highest level down to the lowest odd one, and at each level reverses every
	/// maximal stretch of positions at that level or above, permuting only indexMap. Example:
	/// levels 0,1,1,2 over 0..3. Pass 2 reverses only position 3, and pass 1 reverses positions
	/// 1..3, so indexMap becomes 0,3,2,1.
	/// </summary>
	internal void ReorderLevels(int start, int end)
	{
		byte highest = levels[start];
		byte lowest = highest;
		// andAll and orAll collect the low bits. An even orAll means no level is odd, so nothing
		// moves; an odd andAll means every level is odd.
		byte andAll = highest;
		byte orAll = highest;
		for (int i = start + 1; i <= end; i++)
		{
			byte level = levels[i];
			if (level > highest)
			{
				highest = level;
			}
			else if (level < lowest)
			{
				lowest = level;
			}
			andAll &= level;
			orAll |= level;
		}
		if ((orAll & 1) == 0)
		{
			return;
		}
		// When every level is odd, one reversal of the whole range replaces the pass loop.
		if ((andAll & 1) == 1)
		{
			ReverseRange(start, end + 1);
			return;
		}
		// Raising lowest to odd makes the last pass run at the lowest odd level: lowest 0 becomes
		// 1, so level-0 positions are never reversed.
		lowest = (byte)(lowest | 1);
		for (; highest >= lowest; highest = (byte)(highest - 1))
		{
			int num = start;
			while (true)
			{
				for (; num <= end && levels[num] < highest; num++)
				{
				}
				if (num > end)
				{
					break;
				}
				int num2 = num + 1;
				for (; num2 <= end; num2++)
				{
					if (levels[num2] < highest)
					{
						break;
					}
				}
				ReverseRange(num, num2);
				num = num2 + 1;
			}
		}
	}

	/// <summary>
	/// Reverses indexMap over the half-open range [a, b). For a = 1, b = 4 the midpoint is 2 and b
	/// becomes 3; one swap exchanges slots 1 and 3, and slot 2 stays.
	/// </summary>
	internal void ReverseRange(int a, int b)
	{
		int num = (a + b) / 2;
		b--;
		while (a < num)
		{
			int num2 = indexMap[a];
			indexMap[a] = indexMap[b];
			indexMap[b] = num2;
			a++;
			b--;
		}
	}
}
