internal sealed partial class ColorCodec {
/// <summary>
/// Maps a keyword to a ValueKind8. It switches first on length, then on one character that differs
/// among the keywords of that length, and only then confirms with an ordinal, case-sensitive
/// equality against the pooled string. The character test narrows the choice to one candidate, so
/// each input costs at most one full comparison. Null, empty and unmatched input all reach the
/// fallback 25 at the end. No failure signal is given, so callers cannot tell an unknown keyword
/// from the one that maps to 25.
/// </summary>
internal static ValueKind8 ParseResourceKind(string a) {
	if (a!=null){
		// The length switch also guards every later index: a[10] is read only for 11-character
		// input, a[11] only for 12 and a[12] only for 13, so no index runs past the end.
		switch (a.Length){
		// No keyword has length 9, so that length shares the default branch and falls through to
		// the fallback.
		case 9:
		default:
			break;
		case 11:
			// Eleven-character keywords differ in their last character. For example, an
			// 11-character input ending in '3' is compared with entry -188073621 and yields 11,
			// while one ending in '5' matches no case and yields 25.
			switch (a[10]){
			case '1':
				// Each pooled string must really have the length and character its branch selects
				// on. An entry that did not would never reach its comparison, and its keyword
				// would parse as 25.
				if ( a==StringPool.Lookup(-188078449) ){
					return (ValueKind8)9;
				}
				break;
			case '2':
				if ( a==StringPool.Lookup(-188078439) ){
					return (ValueKind8)10;
				}
				break;
			case '3':
				if ( a==StringPool.Lookup(-188073621) ){
					return (ValueKind8)11;
				}
				break;
			case '4':
				if ( a==StringPool.Lookup(-188073659) ){
					return (ValueKind8)12;
				}
				break;
			case 'g':
				if ( a==StringPool.Lookup(-188073641) ){
					return (ValueKind8)3;
				}
				break;
			}
			break;
		case 13:
			switch (a[12]){
			case '1':
				if ( a==StringPool.Lookup(-188073695) ){
					return (ValueKind8)17;
				}
				break;
			case '2':
				if ( a==StringPool.Lookup(-188073667) ){
					return (ValueKind8)18;
				}
				break;
			case '3':
				if ( a==StringPool.Lookup(-187997553) ){
					return (ValueKind8)19;
				}
				break;
			case '4':
				if ( a==StringPool.Lookup(-188073719) ){
					return (ValueKind8)20;
				}
				break;
			}
			break;
		case 12:
			switch (a[11]){
			case '1':
				if ( a==StringPool.Lookup(-188073499) ){
					return (ValueKind8)13;
				}
				break;
			case '2':
				if ( a==StringPool.Lookup(-188073482) ){
					return (ValueKind8)14;
				}
				break;
			case '3':
				if ( a==StringPool.Lookup(-187997518) ){
					return (ValueKind8)15;
				}
				break;
			case '4':
				if ( a==StringPool.Lookup(-188073533) ){
					return (ValueKind8)16;
				}
				break;
			}
			break;
		case 7:
			// For lengths 4 to 8 the first character, not the last, tells the keywords apart.
			switch (a[ 0]){
			case 's':
				if ( a==StringPool.Lookup(-188073566) ){
					return (ValueKind8)23;
				}
				break;
			case 'm':
				if ( a==StringPool.Lookup(-188073508) ){
					return (ValueKind8)21;
				}
				break;
			case 't':
				if ( a==StringPool.Lookup(-187999505) ){
					return (ValueKind8)25;
				}
				break;
			}
			break;
		case 8:
			switch (a[ 0]){
			case 'f':
				if ( a==StringPool.Lookup(-188073599) ){
					return (ValueKind8)6;
				}
				break;
			case 'b':
				if ( a==StringPool.Lookup(-188073552) ){
					return (ValueKind8)0;
				}
				break;
			}
			break;
		case 4:
			switch (a[ 0]){
			case 's':
				if ( a==StringPool.Lookup(-188073578) ){
					return (ValueKind8)22;
				}
				break;
			case 'g':
				if ( a==StringPool.Lookup(-187960250) ){
					return (ValueKind8)7;
				}
				break;
			case 'f':
				if ( a==StringPool.Lookup(-187932591) ){
					return (ValueKind8)4;
				}
				break;
			}
			break;
		case 5:
			switch (a[ 0]){
			case 'h':
				if ( a==StringPool.Lookup(-188073573) ){
					return (ValueKind8)8;
				}
				break;
			case 't':
				if ( a==StringPool.Lookup(-188073869) ){
					return (ValueKind8)26;
				}
				break;
			case 'f':
				if ( a==StringPool.Lookup(-188073873) ){
					return (ValueKind8)5;
				}
				break;
			}
			break;
		case 6:
			switch (a[ 0]){
			case 's':
				if ( a==StringPool.Lookup(-188073913) ){
					return (ValueKind8)24;
				}
				break;
			case 'c':
				if ( a==StringPool.Lookup(-188073910) ){
					return (ValueKind8)2;
				}
				break;
			}
			break;
		// Length 10 has a single candidate, so no character test is needed before the comparison.
		case 10:
			if ( a==StringPool.Lookup(-188073895) ){
				return (ValueKind8)1;
			}
			break;
		}
	}
	// The fallback 25 is also what the 7-character 't' keyword returns, and ResourceKindToString
	// writes unknown kinds as that same keyword.
	return (ValueKind8)25;
}

/// <summary>
/// Reverses ParseResourceKind: for each of the values 0 to 26 it returns the pool entry the parser
/// compares against for that value. Adding a kind therefore needs a case here and a matching branch
/// in the parser.
/// </summary>
internal static string ResourceKindToString(ValueKind8 a){
	switch (a){
		case (ValueKind8)9:
			return StringPool.Lookup(-188078449); 
		case (ValueKind8)10:
			return StringPool.Lookup(-188078439); 
		case (ValueKind8)11:
			return StringPool.Lookup(-188073621); 
		case (ValueKind8)12:
			return StringPool.Lookup(-188073659); 
		case (ValueKind8)17:
			return StringPool.Lookup(-188073695); 
		case (ValueKind8)18:
			return StringPool.Lookup(-188073667); 
		case (ValueKind8)19:
			return StringPool.Lookup(-187997553); 
		case (ValueKind8)20:
			return StringPool.Lookup(-188073719); 
		case (ValueKind8)13:
			return StringPool.Lookup(-188073499); 
		case (ValueKind8)14:
			return StringPool.Lookup(-188073482); 
		case (ValueKind8)15:
			return StringPool.Lookup(-187997518); 
		case (ValueKind8)16:
			return StringPool.Lookup(-188073533); 
		case (ValueKind8)25:
			return StringPool.Lookup(-187999505); 
		case (ValueKind8)0:
			return StringPool.Lookup(-188073552); 
		case (ValueKind8)22:
			return StringPool.Lookup(-188073578); 
		case (ValueKind8)8:
			return StringPool.Lookup(-188073573); 
		case (ValueKind8)5:
			return StringPool.Lookup(-188073873); 
		case (ValueKind8)3:
			return StringPool.Lookup(-188073641); 
		case (ValueKind8)21:
			return StringPool.Lookup(-188073508); 
		case (ValueKind8)23:
			return StringPool.Lookup(-188073566); 
		case (ValueKind8)24:
			return StringPool.Lookup(-188073913); 
		case (ValueKind8)2:
			return StringPool.Lookup(-188073910); 
		case (ValueKind8)6:
			return StringPool.Lookup(-188073599); 
		case (ValueKind8)4:
			return StringPool.Lookup(-187932591); 
		case (ValueKind8)26:
			return StringPool.Lookup(-188073869); 
		case (ValueKind8)7:
			return StringPool.Lookup(-187960250); 
		case (ValueKind8)1:
			return StringPool.Lookup(-188073895); 
	// Values outside 0 to 26 are written as the keyword for 25, the parser's fallback.
	default:
			return StringPool.Lookup(-187999505);
	}
}

/// <summary>
/// Reads a Visibility code. One-character input is mapped by that character alone with no string
/// comparison. Two-character input is mapped by its first character followed by equality against
/// one of two pooled strings. Null, empty, longer or unknown input returns 5.
/// </summary>
internal static Visibility ParseAccessMode(string a) {
	if (a!=null){
		switch (a.Length){
		// One character is enough here: 'l' gives 3, 't' gives 5, 'b' gives 0 and 'r' gives 4. Any
		// other letter breaks out to the fallback 5.
		case 1:
			switch (a[ 0]){
			case 'l':
				return (Visibility)3;
			case 't':
				return (Visibility)5;
			case 'b':
				return (Visibility)0;
			case 'r':
				return (Visibility)4;
			}
			break;
		// Both keywords starting with 'b' are tried in turn, as are both starting with 't', so a
		// two-character input costs at most two comparisons.
		case 2:
			switch (a[ 0]){
			case 'b':
				if ( a==StringPool.Lookup(-187997432) ){
					return (Visibility)1;
				}
				if ( a==StringPool.Lookup(-187886984) ){
					return (Visibility)2;
				}
				break;
			case 't':
				if ( a==StringPool.Lookup(-187997396) ){
					return (Visibility)6;
				}
				if ( a==StringPool.Lookup(-187821361) ){
					return (Visibility)7;
				}
				break;
			}
			break;
		}
	}
	// 5 is also the result for a single 't', so an unrecognised code reads the same as 't'.
	return (Visibility)5;
} 


/// <summary>
/// For 6, 7, 1 and 2 this returns the same entries ParseAccessMode compares against. For 5, 3, 4
/// and 0 it returns entries the parser never compares against, because the parser takes those four
/// values from a single character.
/// </summary>
internal static string AccessModeToString(Visibility a){
	switch (a){
		case (Visibility)6:
			return StringPool.Lookup(-187997396);
		case (Visibility)5:
			return StringPool.Lookup(-187720377);
		case (Visibility)7:
			return StringPool.Lookup(-187821361);
		case (Visibility)3:
			return StringPool.Lookup(-187705489);
		case (Visibility)4:
			return StringPool.Lookup(-187705481);
		case (Visibility)1:
			return StringPool.Lookup(-187997432);
		case (Visibility)0:
			return StringPool.Lookup(-187720321);
		case (Visibility)2:
			return StringPool.Lookup(-187886984);
	// Unknown values are written like 5, matching the parser's fallback.
	default:
			return StringPool.Lookup(-187720377);
	}
}

/// <summary>
/// Parses an ElementType keyword with the same length-then-character dispatch. Lengths 13, 15, 7,
/// 8, 17 and 4 each hold one keyword, so they go straight to the equality check. Null, empty and
/// unknown input yields 14.
/// </summary>
internal static ElementType ParseContentType(string a) {
	if (a!=null){
		switch (a.Length){
		case 11:
			// The two 11-character keywords first differ at index 7, so that character picks the
			// candidate.
			switch (a[ 7]){
			case 'e':
				if ( a==StringPool.Lookup(-187996882) ){
					return (ElementType)4;
				}
				break;
			case 'a':
				if ( a==StringPool.Lookup(-187996836) ){
					return (ElementType)3;
				}
				break;
			}
			break;
		case 6:
			switch (a[ 0]){
			case 'p':
				if ( a==StringPool.Lookup(-188073852) ){
					return (ElementType)10;
				}
				break;
			case 'd':
				if ( a==StringPool.Lookup(-188073845) ){
					return (ElementType)1;
				}
				break;
			}
			break;
		case 9:
			switch (a[ 0]){
			case 's':
				if ( a==StringPool.Lookup(-188073764) ){
					return (ElementType)12;
				}
				break;
			case 'w':
				if ( a==StringPool.Lookup(-188073780) ){
					return (ElementType)14;
				}
				break;
			}
			break;
		case 5:
			// The three 5-character keywords are told apart by their second character.
			switch (a[ 1]){
			case 'a':
				if ( a==StringPool.Lookup(-188073966) ){
					return (ElementType)7;
				}
				break;
			case 'e':
				if ( a==StringPool.Lookup(-188073754) ){
					return (ElementType)8;
				}
				break;
			case 'l':
				if ( a==StringPool.Lookup(-188073750) ){
					return (ElementType)0;
				}
				break;
			}
			break;
		case 13:
			if ( a==StringPool.Lookup(-188073944) ){
				return (ElementType)5;
			}
			break;
		case 15:
			if ( a==StringPool.Lookup(-188073980) ){
				return (ElementType)6;
			}
			break;
		case 7:
			if ( a==StringPool.Lookup(-188073730) ){
				return (ElementType)9;
			}
			break;
		case 8:
			if ( a==StringPool.Lookup(-187960309) ){
				return (ElementType)11;
			}
			break;
		case 17:
			if ( a==StringPool.Lookup(-188073812) ){
				return (ElementType)13;
			}
			break;
		case 4:
			// This entry is also the 4-character 'f' keyword of ParseResourceKind, so the same
			// text parses as ElementType 2 here and as ValueKind8 4 there.
			if ( a==StringPool.Lookup(-187932591) ){
				return (ElementType)2;
			}
			break;
		}
	}
	// 14 is the value the 9-character 'w' keyword gives, and ContentTypeToString writes unknown
	// types with that keyword.
	return (ElementType)14;
}

/// <summary>
/// Reverses ParseContentType for the values 0 to 14, returning for each the pool entry the parser
/// compares against. A new type needs a case here and a branch in the parser.
/// </summary>
internal static string ContentTypeToString(ElementType a){
	switch (a){
		case (ElementType)3:
			return StringPool.Lookup(-187996836); 
		case (ElementType)5:
			return StringPool.Lookup(-188073944);
		case (ElementType)4:
			return StringPool.Lookup(-187996882); 
		case (ElementType)6:
			return StringPool.Lookup(-188073980); 
		case (ElementType)7:
			return StringPool.Lookup(-188073966); 
		case (ElementType)9:
			return StringPool.Lookup(-188073730); 
		case (ElementType)8:
			return StringPool.Lookup(-188073754); 
		case (ElementType)14:
			return StringPool.Lookup(-188073780); 
		case (ElementType)13:
			return StringPool.Lookup(-188073812); 
		case (ElementType)10:
			return StringPool.Lookup(-188073852); 
		case (ElementType)1:
			return StringPool.Lookup(-188073845); 
		case (ElementType)11:
			return StringPool.Lookup(-187960309); 
		case (ElementType)0:
			return StringPool.Lookup(-188073750); 
		case (ElementType)2:
			return StringPool.Lookup(-187932591); 
		case (ElementType)12:
			return StringPool.Lookup(-188073764);
	default:
			return StringPool.Lookup(-188073780);
	}
}

/// <summary>
/// Parses an Anchor2 keyword the same way. Six-character keywords differ at index 2, five- and
/// nine-character ones at index 0, and lengths 12, 8 and 7 hold one keyword each. No input maps to
/// 0, and null, empty or unknown input returns 3.
/// </summary>
internal static Anchor2 ParseStorageScope(string a) {
	if (a!=null){
		switch (a.Length){
		case 6:
			switch (a[ 2]){
			case 'b':
				if ( a==StringPool.Lookup(-188073090) ){
					return (Anchor2)10;
				}
				break;
			case 'r':
				if ( a==StringPool.Lookup(-187927175) ){
					return (Anchor2)3;
				}
				break;
			case 'n':
				if ( a==StringPool.Lookup(-188073109) ){
					return (Anchor2)4;
				}
				break;
			}
			break;
		case 5:
			switch (a[ 0]){
			case 'a':
				if ( a==StringPool.Lookup(-188073135) ){
					return (Anchor2)1;
				}
				break;
			case 's':
				if ( a==StringPool.Lookup(-188073139) ){
					return (Anchor2)11;
				}
				break;
			case 'c':
				if ( a==StringPool.Lookup(-187925586) ){
					return (Anchor2)6;
				}
				break;
			case 'd':
				if ( a==StringPool.Lookup(-187967981) ){
					return (Anchor2)7;
				}
				break;
			}
			break;
		case 12:
			if ( a==StringPool.Lookup(-188073826) ){
				return (Anchor2)9;
			}
			break;
		case 8:
			if ( a==StringPool.Lookup(-188073211) ){
				return (Anchor2)8;
			}
			break;
		case 9:
			switch (a[ 0]){
			case 'c':
				if ( a==StringPool.Lookup(-188073163) ){
					return (Anchor2)5;
				}
				break;
			case 's':
				if ( a==StringPool.Lookup(-188073179) ){
					return (Anchor2)12;
				}
				break;
			}
			break;
		case 7:
			if ( a==StringPool.Lookup(-188073206) ){
				return (Anchor2)2;
			}
			break;
		}
	}
	// 3 is also the result for the 6-character keyword with 'r' at index 2, so an unknown scope
	// cannot be told apart from it.
	return (Anchor2)3;
} 


/// <summary>
/// Reverses ParseStorageScope for the values 1 to 12. Value 0, which the parser never produces,
/// takes the default branch and is written as the keyword for 3.
/// </summary>
internal static string StorageScopeToString(Anchor2 a){
	switch (a){
		case (Anchor2)9:
			return StringPool.Lookup(-188073826);
		case (Anchor2)3:
			return StringPool.Lookup(-187927175);
		case (Anchor2)11:
			return StringPool.Lookup(-188073139);
		case (Anchor2)6:
			return StringPool.Lookup(-187925586);
		case (Anchor2)1:
			return StringPool.Lookup(-188073135);
		case (Anchor2)12:
			return StringPool.Lookup(-188073179);
		case (Anchor2)4:
			return StringPool.Lookup(-188073109);
		case (Anchor2)5:
			return StringPool.Lookup(-188073163);
		case (Anchor2)7:
			return StringPool.Lookup(-187967981);
		case (Anchor2)10:
			return StringPool.Lookup(-188073090);
		case (Anchor2)8:
			return StringPool.Lookup(-188073211);
		case (Anchor2)2:
			return StringPool.Lookup(-188073206);
	default:
			return StringPool.Lookup(-187927175);
	}
}

}
