/// <summary>
/// Maps a name string to a small integer class code in two stages. First it looks the name up in a
/// fixed table of stored strings, narrowed by the name's length and then by the character at one
/// chosen index, and returns 2, 3 or 4 on an exact match. Any name the table does not match, null
/// included, falls through to the DeiFd call. That call's result becomes 1 when it is non-zero and
/// 0 otherwise. The method reads and writes no fields of its own, so calls do not depend on each
/// other's order.
/// </summary>
internal sealed class CharacterMap : CharacterMapBase2 {

	/// <summary>
	/// Returns 2, 3 or 4 for a table match, 1 when only the DeiFd check accepts the name, and 0
	/// when neither does. A table match wins: a listed name gets its table code and DeiFd is not
	/// called. Comparison uses string ==, so it is ordinal and case-sensitive, and a name that
	/// differs only in letter case misses the table and is left to DeiFd.
	/// </summary>
	public int ClassifyName(string args1) {
		// A null name cannot be measured or indexed, so it skips the table and goes straight to
		// the DeiFd call with null as its argument.
		if (args1 != null) {
			int length = args1.Length;
			// Length is the first filter. Lengths with no case here (0 to 7, 12, 18, 23, or above
			// 24) never touch the table and are classified by DeiFd alone. Within a length, the
			// character at one fixed index picks which stored strings are compared, so at most
			// three full comparisons run per call.
			switch (length) {
				case 20: {
					// Every probe index in this switch is smaller than its case's length, such as
					// index 9 here, index 10 for length 21 and index 0 for length 22, so indexing
					// cannot throw; a new length case must keep its index below its length.
					// Example: a 20-character name with 's' at index 9 is compared only with the
					// first stored string, and a mismatch breaks out to the DeiFd check.
					switch (args1[9]) {
						case 's':
						// GetString is called each time this branch is reached, so the stored
						// string is fetched at comparison time rather than held in a field of this
						// class.
						if (args1 == ResourceStrings.GetString(-1405704405)) {
                               return 2;
						}
						break;
						case 'h':
						if (args1 == ResourceStrings.GetString(-1405702260)) {
                               return 2;
						}
						break;
						case 'i':
						if (args1 == ResourceStrings.GetString(-1405725465)) {
                               return 2;
						}
						break;
						case 'p':
						if (args1 == ResourceStrings.GetString(-1405704197)) {
                               return 2;
						}
						break;
						case 'a':
						if (args1 == ResourceStrings.GetString(-1405698806)) {
                               return 2;
						}
						break;
					}
					break;
				}
				case 15: {
					switch (args1[5]) {
						case 'a':
						if (args1 == ResourceStrings.GetString(-1405706061)) {
                               return 2;
						}
						break;
						case 'b':
						if (args1 == ResourceStrings.GetString(-1405705549)) {
                               return 2;
						}
						break;
						case 'e':
						if (args1 == ResourceStrings.GetString(-1405706195)) {
                               return 2;
						}
						break;
						case 'h':
						// Several stored names can share both a length and a probe character. They
						// are tested in turn with ||, and the first equal one short-circuits to
						// return 2.
						if (args1 == ResourceStrings.GetString(-1405698137) || args1 == ResourceStrings.GetString(-1405706153) || args1 == ResourceStrings.GetString(-1405698455)) {
                               return 2;
						}
						break;
						case 'i':
						if (args1 == ResourceStrings.GetString(-1405704337)) {
                               return 2;
						}
						break;
						case 'o':
						if (args1 == ResourceStrings.GetString(-1405706103)) {
                               return 2;
						}
						break;
						case 's':
						if (args1 == ResourceStrings.GetString(-1405706127)) {
                               return 2;
						}
						break;
						case 'm':
						if (args1 == ResourceStrings.GetString(-1405705591)) {
                               return 2;
						}
						break;
					}
					break;
				}
				case 14: {
					switch (args1[4]) {
						case 'a':
						if (args1 == ResourceStrings.GetString(-1405705876)) {
                               return 2;
						}
						break;
						case 'e':
						if (args1 == ResourceStrings.GetString(-1405705508)) {
                               return 2;
						}
						break;
						case 'h':
						if (args1 == ResourceStrings.GetString(-1405704210) || args1 == ResourceStrings.GetString(-1405705480) || args1 == ResourceStrings.GetString(-1405704418)) {
                               return 2;
						}
						break;
						case 'i':
						if (args1 == ResourceStrings.GetString(-1405705948)) {
                               return 2;
						}
						break;
						case 'l':
						if (args1 == ResourceStrings.GetString(-1405698575)) {
                               return 2;
						}
						break;
						case 'o':
						if (args1 == ResourceStrings.GetString(-1405705920)) {
                               return 2;
						}
						break;
						case 's':
						if (args1 == ResourceStrings.GetString(-1405705692)) {
                               return 2;
						}
						break;
					}
					break;
				}
				case 16: {
					switch (args1[6]) {
						case 'a':
						if (args1 == ResourceStrings.GetString(-1405702370) || args1 == ResourceStrings.GetString(-1405702304) || args1 == ResourceStrings.GetString(-1405698240)) {
                               return 2;
						}
						break;
						case 'b':
						if (args1 == ResourceStrings.GetString(-1405706238)) {
                               return 2;
						}
						break;
						case 'e':
						if (args1 == ResourceStrings.GetString(-1405699900)) {
                               return 2;
						}
						break;
						case 'h':
						if (args1 == ResourceStrings.GetString(-1405699860)) {
                               return 2;
						}
						break;
						case 'i':
						if (args1 == ResourceStrings.GetString(-1405698064)) {
                               return 2;
						}
						break;
						case 'm':
						if (args1 == ResourceStrings.GetString(-1405706022)) {
                               return 2;
						}
						break;
						case 'o':
						if (args1 == ResourceStrings.GetString(-1405698684) || args1 == ResourceStrings.GetString(-1405698280)) {
                               // Two names in this branch give 2 and a third gives 3, so a single
                               // probe character can lead to different codes; each code belongs to
                               // a name, not to a branch.
                               return 2;
						}
						if (args1 == ResourceStrings.GetString(-1405699000)) {
                               return 3;
						}
						break;
						case 's':
						if (args1 == ResourceStrings.GetString(-1405700076)) {
                               return 2;
						}
						break;
						case 'u':
						if (args1 == ResourceStrings.GetString(-1405702600)) {
                               return 2;
						}
						break;
					}
					break;
				}
				// Lengths 9 and 15 both probe index 5 with the same set of letters, but each
				// compares against its own stored strings, so the two tables are independent.
				case 9: {
					switch (args1[5]) {
						case 'a':
						if (args1 == ResourceStrings.GetString(-1405706077)) {
                               return 2;
						}
						break;
						case 'b':
						if (args1 == ResourceStrings.GetString(-1405705565)) {
                               return 2;
						}
						break;
						case 'e':
						if (args1 == ResourceStrings.GetString(-1405706211)) {
                               return 2;
						}
						break;
						case 'h':
						if (args1 == ResourceStrings.GetString(-1405706169)) {
                               return 2;
						}
						break;
						case 'i':
						if (args1 == ResourceStrings.GetString(-1405704353)) {
                               return 2;
						}
						break;
						case 'm':
						if (args1 == ResourceStrings.GetString(-1405705863)) {
                               return 2;
						}
						break;
						case 'o':
						if (args1 == ResourceStrings.GetString(-1405704327)) {
                               return 2;
						}
						break;
						case 's':
						if (args1 == ResourceStrings.GetString(-1405706143)) {
                               return 2;
						}
						break;
					}
					break;
				}
				case 19: {
					switch (args1[5]) {
						case 'f':
						if (args1 == ResourceStrings.GetString(-1405704136)) {
                               return 2;
						}
						break;
						case 'h':
						if (args1 == ResourceStrings.GetString(-1405725540)) {
                               // This is the only table entry that returns 4.
                               return 4;
						}
						break;
						case 'k':
						if (args1 == ResourceStrings.GetString(-1405698755)) {
                               return 2;
						}
						break;
						// These probe characters are listed with no comparison, so a 19-character
						// name with one of them at index 5 goes directly to the DeiFd check, as an
						// unlisted character would.
						case 'i':
						case 'g':
						case 'e':
						case 'j':
						break;
						case 'd':
						if (args1 == ResourceStrings.GetString(-1405703943)) {
                               return 2;
						}
						break;
						case 'l':
						if (args1 == ResourceStrings.GetString(-1405702221)) {
                               return 2;
						}
						break;
						case 't':
						if (args1 == ResourceStrings.GetString(-1405705795) || args1 == ResourceStrings.GetString(-1405705745)) {
                               return 2;
						}
						break;
					}
					break;
				}
				case 8: {
					switch (args1[4]) {
						case 'a':
						if (args1 == ResourceStrings.GetString(-1405705891)) {
                               return 2;
						}
						break;
						case 'e':
						if (args1 == ResourceStrings.GetString(-1405705523)) {
                               return 2;
						}
						break;
						case 'h':
						if (args1 == ResourceStrings.GetString(-1405705495)) {
                               return 2;
						}
						break;
						case 'i':
						if (args1 == ResourceStrings.GetString(-1405705963)) {
                               return 2;
						}
						break;
						case 'o':
						if (args1 == ResourceStrings.GetString(-1405705935)) {
                               return 2;
						}
						break;
						case 's':
						if (args1 == ResourceStrings.GetString(-1405705707)) {
                               return 2;
						}
						break;
					}
					break;
				}
				case 22: {
					// For 22-character names the first character is the probe. 't', 'h' and 'l'
					// each select one stored name, and only the 'l' name returns code 3.
					switch (args1[0]) {
						case 't':
						if (args1 == ResourceStrings.GetString(-1405725281)) {
                               return 2;
						}
						break;
						case 'h':
						if (args1 == ResourceStrings.GetString(-1405704053)) {
                               return 2;
						}
						break;
						case 'l':
						if (args1 == ResourceStrings.GetString(-1405698973)) {
                               return 3;
						}
						break;
					}
					break;
				}
				case 17: {
					switch (args1[6]) {
						case 'u':
						if (args1 == ResourceStrings.GetString(-1405699937)) {
                               return 2;
						}
						break;
						case 'a':
						if (args1 == ResourceStrings.GetString(-1405698199)) {
                               return 2;
						}
						break;
					}
					break;
				}
				case 10: {
					switch (args1[6]) {
						case 'e':
						if (args1 == ResourceStrings.GetString(-1405699913)) {
                               return 2;
						}
						break;
						case 's':
						if (args1 == ResourceStrings.GetString(-1405700089)) {
                               return 2;
						}
						break;
						case 'h':
						if (args1 == ResourceStrings.GetString(-1405699873)) {
                               return 2;
						}
						break;
						case 'i':
						if (args1 == ResourceStrings.GetString(-1405698077)) {
                               return 2;
						}
						break;
						case 'm':
						if (args1 == ResourceStrings.GetString(-1405706035)) {
                               return 2;
						}
						break;
						case 'o':
						if (args1 == ResourceStrings.GetString(-1405698293) || args1 == ResourceStrings.GetString(-1405699013)) {
                               return 2;
						}
						break;
						case 'b':
						if (args1 == ResourceStrings.GetString(-1405705995)) {
                               return 2;
						}
						break;
						case 'a':
						if (args1 == ResourceStrings.GetString(-1405698253)) {
                               return 2;
						}
						break;
					}
					break;
				}
				case 13: {
					switch (args1[9]) {
						case 'a':
						if (args1 == ResourceStrings.GetString(-1405705823)) {
                               return 2;
						}
						break;
						case 'e':
						if (args1 == ResourceStrings.GetString(-1405705773)) {
                               return 2;
						}
						break;
						case 'h':
						if (args1 == ResourceStrings.GetString(-1405698783)) {
                               return 2;
						}
						break;
					}
					break;
				}
				case 11: {
					switch (args1[6]) {
						case 'a':
						if (args1 == ResourceStrings.GetString(-1405698213)) {
                               return 2;
						}
						break;
						case 'u':
						if (args1 == ResourceStrings.GetString(-1405699967)) {
                               return 2;
						}
						break;
					}
					break;
				}
				case 21: {
					switch (args1[10]) {
						case 'p':
						if (args1 == ResourceStrings.GetString(-1405698173)) {
                               return 2;
						}
						break;
						case 's':
						if (args1 == ResourceStrings.GetString(-1405698127)) {
                               return 2;
						}
						break;
					}
					break;
				}
				case 24: {
					// Both 24-character entries, selected by 'j' or 'k' at index 7, return 3, so
					// this length never yields 2.
					switch (args1[7]) {
						case 'j':
						if (args1 == ResourceStrings.GetString(-1405725630)) {
                               return 3;
						}
						break;
						case 'k':
						if (args1 == ResourceStrings.GetString(-1405725595)) {
                               return 3;
						}
						break;
					}
					break;
				}
			}
		}
		// Reached for null, for lengths or probe characters the table does not cover, and for
		// names that hit a probe character but not the stored string. Any non-zero result,
		// negative included, becomes 1. Example: a 12-character name skips the switch, and if
		// DeiFd returns 5 the method returns 1.
		if (DeiFd(args1) != 0) {
			return 1;
		}
		// 0 means neither the table nor DeiFd recognised the name. An empty string always ends
		// here or at the return 1 above, since length 0 has no table case.
		return 0;
	}

}
