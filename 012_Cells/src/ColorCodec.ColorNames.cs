internal sealed partial class ColorCodec
{
	/// <summary>
	/// Maps a signed 32-bit code to a display string fetched from StringPool. Each recognized code
	/// has its own case, and every result comes from a pool lookup rather than a literal, including
	/// the fallback. So the text itself lives only in the pool, and changing a name means changing
	/// the pooled entry, not this switch.
	/// </summary>
	internal static string ColorName(int a)
	{
		// Case labels run in ascending numeric order from -16777216 up to -1. The order has no
		// effect on which case matches, since C# forbids duplicate labels, but keeping it sorted
		// makes a missing or repeated entry easy to spot when editing. Zero and positive inputs
		// have no case and reach the default.
		switch (a)
		{
		// This is the lowest code, and its pool key -187953668 is the same one the default branch
		// uses. An unknown input and this code therefore give identical text: ColorName(0) and
		// ColorName(-16777216) return the same string.
		case -16777216:
			return StringPool.Lookup(-187953668);
		case -16777088:
			return StringPool.Lookup(-187970348);
		case -16777077:
			return StringPool.Lookup(-188072089);
		case -16777011:
			return StringPool.Lookup(-188075698);
		case -16776961:
			return StringPool.Lookup(-187774703);
		case -16751616:
			return StringPool.Lookup(-188072276);
		case -16744448:
			return StringPool.Lookup(-187774707);
		case -16744320:
			return StringPool.Lookup(-187970343);
		case -16741493:
			return StringPool.Lookup(-188072071);
		case -16728065:
			return StringPool.Lookup(-188075728);
		case -16724271:
			return StringPool.Lookup(-188075612);
		case -16713062:
			return StringPool.Lookup(-188072016);
		case -16711936:
			return StringPool.Lookup(-187970365);
		case -16711809:
			return StringPool.Lookup(-188075980);
		case -16711681:
			return StringPool.Lookup(-187970398);
		case -15132304:
			return StringPool.Lookup(-188072470);
		case -14774017:
			return StringPool.Lookup(-188072841);
		case -14634326:
			return StringPool.Lookup(-188072879);
		case -14513374:
			return StringPool.Lookup(-188075648);
		case -13726889:
			return StringPool.Lookup(-188072214);
		case -13676721:
			return StringPool.Lookup(-188075538);
		case -13447886:
			return StringPool.Lookup(-188073032);
		case -12799119:
			return StringPool.Lookup(-188075906);
		case -12525360:
			return StringPool.Lookup(-188072600);
		case -12490271:
			return StringPool.Lookup(-188073352);
		case -12156236:
			return StringPool.Lookup(-188073064);
		case -12042869:
			return StringPool.Lookup(-188075748);
		case -12004916:
			return StringPool.Lookup(-188072692);
		case -11861886:
			return StringPool.Lookup(-188072139);
		case -11179217:
			return StringPool.Lookup(-188072619);
		case -10510688:
			return StringPool.Lookup(-188073000);
		case -10185235:
			return StringPool.Lookup(-188072027);
		case -10039894:
			return StringPool.Lookup(-188076014);
		case -9868951:
			return StringPool.Lookup(-188072226);
		case -9807155:
			return StringPool.Lookup(-188073304);
		case -9728477:
			return StringPool.Lookup(-188073336);
		case -9404272:
			return StringPool.Lookup(-188073288);
		case -8943463:
			return StringPool.Lookup(-188075528);
		case -8689426:
			return StringPool.Lookup(-188072653);
		case -8586240:
			return StringPool.Lookup(-188073384);
		case -8388864:
			return StringPool.Lookup(-188072555);
		case -8388652:
			return StringPool.Lookup(-188072533);
		case -8388608:
			return StringPool.Lookup(-187970308);
		case -8388480:
			return StringPool.Lookup(-187953751);
		case -8355840:
			return StringPool.Lookup(-187970331);
		case -8355712:
			return StringPool.Lookup(-187870954);
		case -7876885:
			return StringPool.Lookup(-188072320);
		case -7876870:
			return StringPool.Lookup(-188073448);
		case -7722014:
			return StringPool.Lookup(-188072518);
		case -7667712:
			return StringPool.Lookup(-188072740);
		case -7667573:
			return StringPool.Lookup(-188073368);
		case -7650029:
			return StringPool.Lookup(-188075942);
		case -7357301:
			return StringPool.Lookup(-188072860);
		case -7278960:
			return StringPool.Lookup(-188075670);
		case -7114533:
			return StringPool.Lookup(-188073224);
		case -7077677:
			return StringPool.Lookup(-188072441);
		case -6751336:
			return StringPool.Lookup(-188073080);
		case -6737204:
			return StringPool.Lookup(-188072381);
		case -6632142:
			return StringPool.Lookup(-188075574);
		case -6270419:
			return StringPool.Lookup(-188071967);
		case -5952982:
			return StringPool.Lookup(-188072764);
		case -5658199:
			return StringPool.Lookup(-188072109);
		case -5383962:
			return StringPool.Lookup(-188072086);
		case -5374161:
			return StringPool.Lookup(-188075630);
		case -5247250:
			return StringPool.Lookup(-188075782);
		case -5192482:
			return StringPool.Lookup(-188075924);
		case -5185306:
			return StringPool.Lookup(-188072909);
		case -5103070:
			return StringPool.Lookup(-188073048);
		case -4684277:
			return StringPool.Lookup(-188075774);
		case -4565549:
			return StringPool.Lookup(-188073240);
		case -4419697:
			return StringPool.Lookup(-188073320);
		case -4343957:
			return StringPool.Lookup(-188072270);
		case -4144960:
			return StringPool.Lookup(-187970327);
		case -3730043:
			return StringPool.Lookup(-188072679);
		case -3318692:
			return StringPool.Lookup(-188073464);
		case -3308225:
			return StringPool.Lookup(-188072504);
		case -2987746:
			return StringPool.Lookup(-188072984);
		case -2968436:
			return StringPool.Lookup(-187711342);
		case -2894893:
			return StringPool.Lookup(-188072154);
		case -2572328:
			return StringPool.Lookup(-188075742);
		case -2461482:
			return StringPool.Lookup(-188072177);
		case -2448096:
			return StringPool.Lookup(-188073416);
		case -2396013:
			return StringPool.Lookup(-188075818);
		case -2354116:
			return StringPool.Lookup(-188072248);
		case -2302756:
			return StringPool.Lookup(-188073400);
		case -2252579:
			return StringPool.Lookup(-188072483);
		case -2180985:
			return StringPool.Lookup(-188073016);
		case -2031617:
			return StringPool.Lookup(-188072116);
		case -1644806:
			return StringPool.Lookup(-188072219);
		case -1468806:
			return StringPool.Lookup(-188072368);
		case -1146130:
			return StringPool.Lookup(-188071941);
		case -1120086:
			return StringPool.Lookup(-188075794);
		case -1015680:
			return StringPool.Lookup(-188075676);
		case -989556:
			return StringPool.Lookup(-188072780);
		case -984833:
			return StringPool.Lookup(-188073192);
		case -983056:
			return StringPool.Lookup(-188072428);
		case -983041:
			return StringPool.Lookup(-188072724);
		case -744352:
			return StringPool.Lookup(-188072958);
		case -663885:
			return StringPool.Lookup(-188072820);
		case -657956:
			return StringPool.Lookup(-188072720);
		case -657931:
			return StringPool.Lookup(-188072931);
		case -655366:
			return StringPool.Lookup(-188073272);
		case -460545:
			return StringPool.Lookup(-188072890);
		case -360334:
			return StringPool.Lookup(-188072174);
		case -332841:
			return StringPool.Lookup(-188072584);
		case -331546:
			return StringPool.Lookup(-188072776);
		case -329096:
			return StringPool.Lookup(-188075870);
		case -133658:
			return StringPool.Lookup(-188075684);
		case -65536:
			return StringPool.Lookup(-187774661);
		case -65281:
			return StringPool.Lookup(-187970377);
		case -60269:
			return StringPool.Lookup(-188072036);
		case -47872:
			return StringPool.Lookup(-188073432);
		case -40121:
			return StringPool.Lookup(-188071948);
		case -38476:
			return StringPool.Lookup(-188072298);
		case -32944:
			return StringPool.Lookup(-188072760);
		case -29696:
			return StringPool.Lookup(-188072339);
		case -24454:
			return StringPool.Lookup(-188072415);
		case -23296:
			return StringPool.Lookup(-187953705);
		case -18751:
			return StringPool.Lookup(-188072136);
		case -16181:
			return StringPool.Lookup(-187953732);
		case -10496:
			return StringPool.Lookup(-187953791);
		case -9543:
			return StringPool.Lookup(-188072968);
		case -8531:
			return StringPool.Lookup(-188075960);
		case -6987:
			return StringPool.Lookup(-188072334);
		case -6972:
			return StringPool.Lookup(-188072816);
		case -6943:
			return StringPool.Lookup(-188073256);
		case -5171:
			return StringPool.Lookup(-188071986);
		case -4139:
			return StringPool.Lookup(-188072928);
		case -3851:
			return StringPool.Lookup(-188076026);
		case -2578:
			return StringPool.Lookup(-188072197);
		case -1828:
			return StringPool.Lookup(-188072049);
		case -1331:
			return StringPool.Lookup(-188072666);
		case -1296:
			return StringPool.Lookup(-188075594);
		case -1286:
			return StringPool.Lookup(-188072538);
		case -256:
			return StringPool.Lookup(-187953702);
		case -32:
			return StringPool.Lookup(-188072394);
		case -16:
			return StringPool.Lookup(-188072800);
		// -1 is the highest code handled, so any input from 0 to int.MaxValue skips every case.
		case -1:
			return StringPool.Lookup(-187826437);
		// Unlisted codes fall back to the lowest code's string instead of returning null or
		// throwing. Callers always get a pooled string and cannot tell a miss from a real match of
		// -16777216.
		default:
			return StringPool.Lookup(-187953668);
		}
	}

	/// <summary>
	/// Reverses FormatStatusCode for the two named members. A string equal to the Primary pooled
	/// text yields Axis.Primary, and one equal to the Secondary text yields Axis.Secondary.
	/// </summary>
	internal static Axis ParseStatusCode(string a)
	{
		// == on strings compares contents ordinally, so a match needs the exact same characters
		// and casing. A near match, such as different casing, drops through to the next test.
		if (a == StringPool.Lookup(-187855332))
		{
			return Axis.Primary;
		}
		if (a == StringPool.Lookup(-187952551))
		{
			return Axis.Secondary;
		}
		// Anything that matched neither string lands here, so unknown input is silently mapped to
		// None rather than reported.
		return Axis.None;
	}

	/// <summary>
	/// Produces the text that ParseStatusCode reads back. Primary and Secondary use the same two
	/// pool keys the parser compares against, so formatting and then parsing returns the original
	/// value for those members.
	/// </summary>
	internal static string FormatStatusCode(Axis a)
	{
		switch (a)
		{
		case Axis.Primary:
			return StringPool.Lookup(-187855332);
		case Axis.Secondary:
			return StringPool.Lookup(-187952551);
		// None shares this third pool key with any other value, including an integer cast into
		// Axis outside its named members. The parser does not compare against this key, so its
		// text comes back as None as long as it differs from the two tested strings.
		default:
			return StringPool.Lookup(-187774346);
		}
	}

	/// <summary>
	/// Same pattern as ParseStatusCode, applied to ModeKind5: two pooled strings select First or
	/// Second. The comparisons run First then Second, so if both pool entries held the same text,
	/// First would win.
	/// </summary>
	internal static ModeKind5 ParseModeKind(string a)
	{
		if (a == StringPool.Lookup(-187950629))
		{
			return ModeKind5.First;
		}
		if (a == StringPool.Lookup(-187747819))
		{
			return ModeKind5.Second;
		}
		// Unmatched or differently cased input gives ModeKind5.Default with no error.
		return ModeKind5.Default;
	}

	/// <summary>
	/// Inverse of ParseModeKind for First and Second. It reuses the exact pool keys the parser
	/// compares, so those two members survive a format-then-parse round trip.
	/// </summary>
	internal static string FormatModeKind(ModeKind5 a)
	{
		switch (a)
		{
		case ModeKind5.First:
			return StringPool.Lookup(-187950629);
		case ModeKind5.Second:
			return StringPool.Lookup(-187747819);
		// Default and any out-of-range ModeKind5 value write a third pooled string that
		// ParseModeKind does not test. It maps back to Default through the parser's fallthrough as
		// long as it differs from the two tested strings.
		default:
			return StringPool.Lookup(-187934568);
		}
	}
}
