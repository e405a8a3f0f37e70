internal sealed partial class NameClassifier : ClassifierBase
{
	/// <summary>
	/// Two nested switches turn the pair (a, b) into one result. The outer switch on the character
	/// a picks a case section, and the inner switch on the variant number b picks the single
	/// integer key that section passes to ResourceStrings2.GetString. At most one GetString call is
	/// made per call, and nothing is kept between calls, so the result depends only on a, b and
	/// what GetString returns for the chosen key. Worked trace: Repeat('А', 1) matches the Cyrillic
	/// capital A section, takes its case 1 and returns GetString(-923647018).
	/// </summary>
	public string Repeat(char a, int b)
	{
		// The empty string is the starting value so that every case section can return text after
		// its inner switch, including when no variant label matched. C# requires a local to be
		// definitely assigned before it is returned, so without this initializer those paths could
		// not return text. Worked trace: Repeat('Ж', 7) finds no label 7 in its section, skips
		// both assignments and returns this empty string unchanged.
		string text = string.Empty;
		// Every case label is a distinct char constant, so the order of the sections has no effect
		// on which one runs, and C# rejects a second label for a character already listed. A new
		// variant for a listed character therefore goes into that character's existing section.
		// Matching is by exact UTF-16 code unit, with no case folding or normalization. For
		// example, 'а' (U+0430) and 'А' (U+0410) reach different sections, and the Latin letter
		// 'a' reaches neither and goes to the default branch.
		switch (a)
		{
		// Space and vertical bar are the only ASCII characters with their own sections; every
		// other label is outside ASCII. So ASCII letters, digits and other punctuation always take
		// the default branch. Worked trace: Repeat(' ', 0) passes key -923455288, while
		// Repeat('x', 0) never reaches any GetString call in this method.
		case ' ':
			// Only the variant numbers that carry a case label are valid for a given character;
			// for the space they are 0 and 1. Negative numbers get no special handling. Repeat('
			// ', -1) finds no label and ends exactly like Repeat(' ', 2), with text still at its
			// starting value.
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923455288);
				// This break leaves only the inner switch on b, not the outer switch on a, so
				// control continues to the return that closes the section. C# forbids one case
				// section from falling through into the next, so each inner label needs this break
				// (or a return) after its assignment.
				break;
			case 1:
				text = ResourceStrings2.GetString(-923641500);
				break;
			}
			// This return is what ends the outer case section; without it control would run off
			// the end of the section, which C# does not allow. It also means a listed character
			// never reaches the default branch, even when b matched nothing. So Repeat(' ', 5)
			// returns the empty starting value and does not call the one-argument Repeat, whereas
			// an unlisted character always does.
			return text;
		// The vertical bar follows the same two-variant pattern as the space, with keys of its
		// own. Worked trace: Repeat('|', 1) selects case 1 and returns GetString(-923641450);
		// Repeat('|', 2) returns the empty starting value.
		case '|':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923454941);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923641450);
				break;
			}
			return text;
		case '\u00A0':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923641468);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923528030);
				break;
			}
			return text;
		case '\u00AD':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923641435);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923641419);
				break;
			}
			return text;
		// The sections for '¯', 'µ' and '·' use literal Latin-1 characters as labels, so the
		// source file must keep these code points intact when it is saved or converted. If any of
		// them changed, that character would stop matching and would fall through to the default
		// branch instead.
		case '¯':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923453986);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923641387);
				break;
			}
			return text;
		case 'µ':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923454094);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923641393);
				break;
			}
			return text;
		case '·':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923641348);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923454135);
				break;
			}
			return text;
		case '\u010A':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923641832);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923641363);
				break;
			}
			return text;
		case '\u010B':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923641852);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923641847);
				break;
			}
			return text;
		// Only some code points in this range have sections. For example, U+0110 and U+0111 are
		// listed, but U+0112 to U+0115 are not and go to the default branch. Coverage follows the
		// labels present, not whole Unicode blocks.
		case '\u0110':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923448767);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923641807);
				break;
			}
			return text;
		case '\u0111':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923448748);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923641809);
				break;
			}
			return text;
		case '\u0116':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923641766);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923448350);
				break;
			}
			return text;
		case '\u0117':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923641771);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923448335);
				break;
			}
			return text;
		case '\u0120':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923641743);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923641786);
				break;
			}
			return text;
		case '\u0121':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923641699);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923641758);
				break;
			}
			return text;
		case '\u0122':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923641716);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923448458);
				break;
			}
			return text;
		case '\u0123':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923641669);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923448509);
				break;
			}
			return text;
		case '\u0130':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923641674);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923448518);
				break;
			}
			return text;
		case '\u0136':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923641691);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923448127);
				break;
			}
			return text;
		case '\u0137':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923641644);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923448098);
				break;
			}
			return text;
		case '\u013B':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923641661);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923448217);
				break;
			}
			return text;
		case '\u013C':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923641614);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923448204);
				break;
			}
			return text;
		case '\u013F':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923646178);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923641629);
				break;
			}
			return text;
		case '\u0140':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923646150);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923646193);
				break;
			}
			return text;
		case '\u0145':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923646167);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923447815);
				break;
			}
			return text;
		case '\u0146':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923646120);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923447850);
				break;
			}
			return text;
		case '\u0149':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923646084);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923646134);
				break;
			}
			return text;
		case '\u0150':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923646100);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923447929);
				break;
			}
			return text;
		case '\u0151':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923646052);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923447917);
				break;
			}
			return text;
		case '\u0156':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923646069);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923448033);
				break;
			}
			return text;
		case '\u0157':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923646022);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923447572);
				break;
			}
			return text;
		case '\u0162':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923646039);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923447722);
				break;
			}
			return text;
		case '\u0163':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923645992);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923447773);
				break;
			}
			return text;
		case '\u0170':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923646008);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923447760);
				break;
			}
			return text;
		case '\u0171':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923645960);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923447796);
				break;
			}
			return text;
		case '\u017B':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923645965);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923447410);
				break;
			}
			return text;
		case '\u017C':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923645970);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923447395);
				break;
			}
			return text;
		// U+017F is the last Latin Extended-A entry. The next listed character is U+01FE, so every
		// code point from U+0180 to U+01FD takes the default branch.
		case '\u017F':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923646442);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923646438);
				break;
			}
			return text;
		case '\u01FE':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923646421);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923646407);
				break;
			}
			return text;
		case '\u01FF':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923646400);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923646370);
				break;
			}
			return text;
		case '\u02BC':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923646364);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923646348);
				break;
			}
			return text;
		case '\u02BD':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923646277);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923646325);
				break;
			}
			return text;
		case '\u02DC':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923646282);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923454270);
				break;
			}
			return text;
		// The combining marks U+0300, U+0301, U+0303, U+0309 and U+0323 are matched as standalone
		// char values. Nothing here decomposes a precomposed letter, so a caller passing U+00E0
		// does not reach the U+0300 section; U+00E0 has no section and goes to the default branch.
		case '\u0300':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923646251);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923646298);
				break;
			}
			return text;
		case '\u0301':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923646220);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923646267);
				break;
			}
			return text;
		case '\u0303':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923646701);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923646236);
				break;
			}
			return text;
		case '\u0309':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923646667);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923646719);
				break;
			}
			return text;
		case '\u0323':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923646646);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923646632);
				break;
			}
			return text;
		// Only U+0385 and the variant Greek forms ς, ϑ, ϒ, ϕ and ϖ have sections. Ordinary Greek
		// letters such as 'α' (U+03B1) or 'Ω' (U+03A9) have none and go to the default branch.
		case '\u0385':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923646621);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923646594);
				break;
			}
			return text;
		// Final sigma 'ς' (U+03C2) is listed while medial 'σ' (U+03C3) is not. The two therefore
		// take different paths: Repeat('ς', 0) passes -923450646, and Repeat('σ', 0) goes through
		// the default branch.
		case 'ς':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923450646);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923646572);
				break;
			}
			return text;
		case 'ϑ':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923451037);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923646505);
				break;
			}
			return text;
		case 'ϒ':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923450517);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923646532);
				break;
			}
			return text;
		case 'ϕ':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923450827);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923646468);
				break;
			}
			return text;
		case 'ϖ':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923450441);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923646560);
				break;
			}
			return text;
		// The Cyrillic sections start at Ё (U+0401) and run through ә (U+04D9), each with variants
		// 0 and 1. Some code points inside that span have no label, so they go to the default
		// branch even though their neighbours are listed.
		case 'Ё':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923646947);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923646484);
				break;
			}
			return text;
		case 'Ђ':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923646913);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923646963);
				break;
			}
			return text;
		case 'Ѓ':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923646895);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923646929);
				break;
			}
			return text;
		case 'Є':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923646863);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923646911);
				break;
			}
			return text;
		case 'Ѕ':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923646829);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923646879);
				break;
			}
			return text;
		case 'І':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923646797);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923646845);
				break;
			}
			return text;
		case 'Ї':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923646764);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923646813);
				break;
			}
			return text;
		case 'Ј':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923646731);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923646780);
				break;
			}
			return text;
		case 'Љ':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923647209);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923646747);
				break;
			}
			return text;
		case 'Њ':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923647191);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923647225);
				break;
			}
			return text;
		case 'Ћ':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923647156);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923647143);
				break;
			}
			return text;
		case 'Ќ':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923647122);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923647108);
				break;
			}
			return text;
		case 'Ў':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923647101);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923647074);
				break;
			}
			return text;
		case 'Џ':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923647066);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923647053);
				break;
			}
			return text;
		// The capitals А through Я (U+0410 to U+042F) have no gaps: all 32 are listed with
		// variants 0 and 1. Worked trace: Repeat('Я', 0) passes -923643964.
		case 'А':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923647034);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923647018);
				break;
			}
			return text;
		case 'Б':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923647001);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923646986);
				break;
			}
			return text;
		case 'В':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923644264);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923644297);
				break;
			}
			return text;
		case 'Г':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923647432);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923647465);
				break;
			}
			return text;
		case 'Д':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923647399);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923647448);
				break;
			}
			return text;
		case 'Е':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923647366);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923647415);
				break;
			}
			return text;
		case 'Ж':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923647332);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923647382);
				break;
			}
			return text;
		case 'З':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923647299);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923647348);
				break;
			}
			return text;
		case 'И':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923647266);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923647315);
				break;
			}
			return text;
		case 'Й':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923647244);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923647282);
				break;
			}
			return text;
		case 'К':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923647723);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923647260);
				break;
			}
			return text;
		case 'Л':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923647690);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923647739);
				break;
			}
			return text;
		case 'М':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923647657);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923647706);
				break;
			}
			return text;
		case 'Н':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923647640);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923647673);
				break;
			}
			return text;
		case 'О':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923647608);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923647592);
				break;
			}
			return text;
		case 'П':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923647575);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923647560);
				break;
			}
			return text;
		case 'Р':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923647542);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923647527);
				break;
			}
			return text;
		case 'С':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923647509);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923647494);
				break;
			}
			return text;
		case 'Т':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923647988);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923647973);
				break;
			}
			return text;
		case 'У':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923647956);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923647940);
				break;
			}
			return text;
		case 'Ф':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923647923);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923647908);
				break;
			}
			return text;
		case 'Х':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923647889);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923647875);
				break;
			}
			return text;
		case 'Ц':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923647871);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923647841);
				break;
			}
			return text;
		case 'Ч':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923647837);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923647823);
				break;
			}
			return text;
		case 'Ш':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923647803);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923647789);
				break;
			}
			return text;
		case 'Щ':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923644135);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923647755);
				break;
			}
			return text;
		case 'Ъ':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923644112);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923644151);
				break;
			}
			return text;
		case 'Ы':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923644077);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923644128);
				break;
			}
			return text;
		case 'Ь':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923644054);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923644093);
				break;
			}
			return text;
		case 'Э':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923644030);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923644006);
				break;
			}
			return text;
		case 'Ю':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923643997);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923643982);
				break;
			}
			return text;
		case 'Я':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923643964);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923643949);
				break;
			}
			return text;
		// The small letters а through я (U+0430 to U+044F) are likewise complete, with keys
		// different from their capitals. Repeat('а', 0) passes -923643932, while Repeat('А', 0)
		// passes -923647034, so a caller that changes letter case gets a different entry.
		case 'а':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923643932);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923643916);
				break;
			}
			return text;
		case 'б':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923644411);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923644395);
				break;
			}
			return text;
		case 'в':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923644378);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923644362);
				break;
			}
			return text;
		case 'г':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923644345);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923644329);
				break;
			}
			return text;
		case 'д':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923645669);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923645205);
				break;
			}
			return text;
		case 'е':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923644231);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923644279);
				break;
			}
			return text;
		case 'ж':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923644197);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923644245);
				break;
			}
			return text;
		case 'з':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923644164);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923644212);
				break;
			}
			return text;
		case 'и':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923644643);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923644179);
				break;
			}
			return text;
		case 'й':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923644621);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923644669);
				break;
			}
			return text;
		case 'к':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923644588);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923644636);
				break;
			}
			return text;
		case 'л':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923644555);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923644603);
				break;
			}
			return text;
		case 'м':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923644522);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923644570);
				break;
			}
			return text;
		case 'н':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923644489);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923644537);
				break;
			}
			return text;
		case 'о':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923644457);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923644505);
				break;
			}
			return text;
		case 'п':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923644440);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923644424);
				break;
			}
			return text;
		case 'р':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923644919);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923644903);
				break;
			}
			return text;
		case 'с':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923644886);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923644870);
				break;
			}
			return text;
		case 'т':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923644853);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923644837);
				break;
			}
			return text;
		case 'у':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923644821);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923644805);
				break;
			}
			return text;
		case 'ф':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923644788);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923644772);
				break;
			}
			return text;
		case 'х':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923644754);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923644738);
				break;
			}
			return text;
		case 'ц':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923644736);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923644720);
				break;
			}
			return text;
		case 'ч':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923644702);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923644686);
				break;
			}
			return text;
		case 'ш':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923645180);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923645164);
				break;
			}
			return text;
		case 'щ':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923645096);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923645144);
				break;
			}
			return text;
		case 'ъ':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923645057);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923645105);
				break;
			}
			return text;
		case 'ы':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923645038);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923645086);
				break;
			}
			return text;
		case 'ь':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923645015);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923644999);
				break;
			}
			return text;
		case 'э':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923644991);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923644975);
				break;
			}
			return text;
		case 'ю':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923644958);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923644942);
				break;
			}
			return text;
		case 'я':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923645437);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923645421);
				break;
			}
			return text;
		// The small letters ё through џ (U+0451 to U+045F) mirror the capitals Ё through Џ,
		// including the same gap: ѝ (U+045D) has no section and goes to the default branch.
		case 'ё':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923645404);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923645388);
				break;
			}
			return text;
		case 'ђ':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923645370);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923645354);
				break;
			}
			return text;
		case 'ѓ':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923645288);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923645336);
				break;
			}
			return text;
		case 'є':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923645256);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923645304);
				break;
			}
			return text;
		case 'ѕ':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923645222);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923645270);
				break;
			}
			return text;
		case 'і':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923645190);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923645238);
				break;
			}
			return text;
		case 'ї':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923645708);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923645756);
				break;
			}
			return text;
		case 'ј':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923645636);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923645684);
				break;
			}
			return text;
		case 'љ':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923645602);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923645650);
				break;
			}
			return text;
		case 'њ':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923645584);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923645632);
				break;
			}
			return text;
		case 'ћ':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923645549);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923645597);
				break;
			}
			return text;
		case 'ќ':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923645515);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923645563);
				break;
			}
			return text;
		// Worked trace for this section: Repeat('ў', 1) passes -923645478 and Repeat('ў', 2)
		// returns the empty starting value.
		case 'ў':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923645494);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923645478);
				break;
			}
			return text;
		case 'џ':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923645459);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923645443);
				break;
			}
			return text;
		// The historic letters Ѣ ѣ Ѳ ѳ Ѵ ѵ (U+0462, U+0463, U+0472 to U+0475) are listed, but
		// their neighbours such as U+0464 are not and go to the default branch.
		case 'Ѣ':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923645937);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923645923);
				break;
			}
			return text;
		case 'ѣ':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923645919);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923645903);
				break;
			}
			return text;
		case 'Ѳ':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923645884);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923645871);
				break;
			}
			return text;
		case 'ѳ':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923645849);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923645833);
				break;
			}
			return text;
		case 'Ѵ':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923645763);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923645801);
				break;
			}
			return text;
		case 'ѵ':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923645741);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923645789);
				break;
			}
			return text;
		// Ґ and ґ (U+0490, U+0491) and ә (U+04D9) are the last Cyrillic entries. Everything
		// between U+0492 and U+04D8 takes the default branch.
		case 'Ґ':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923650292);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923645724);
				break;
			}
			return text;
		case 'ґ':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923650268);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923650252);
				break;
			}
			return text;
		// The ә section still has only variants 0 and 1. Repeat('ә', 1) passes -923650232.
		case 'ә':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923650184);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923650232);
				break;
			}
			return text;
		case '\u0591':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923650086);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923650127);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923650156);
				break;
			case 3:
				text = ResourceStrings2.GetString(-923650208);
				break;
			}
			return text;
		// Of the Hebrew accents from U+0591 to U+05AA, only U+0591, U+0596, U+0597, U+059B, U+05A3
		// to U+05A7 and U+05AA have sections. The others, such as U+0592, go to the default
		// branch.
		case '\u0596':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923650060);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923650111);
				break;
			}
			return text;
		case '\u0597':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923650545);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923650531);
				break;
			}
			return text;
		case '\u059B':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923650521);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923650507);
				break;
			}
			return text;
		case '\u05A3':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923650433);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923650483);
				break;
			}
			return text;
		case '\u05A4':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923650419);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923650408);
				break;
			}
			return text;
		case '\u05A5':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923650393);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923650380);
				break;
			}
			return text;
		case '\u05A6':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923650323);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923650364);
				break;
			}
			return text;
		case '\u05A7':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923650811);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923650797);
				break;
			}
			return text;
		case '\u05AA':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923650741);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923650782);
				break;
			}
			return text;
		// U+05B0 accepts variants 0 to 17. Its variants 1 and 2 pass the same keys as 'ד' variants
		// 19 and 20. Variants 3 and 4 match 'ך' variants 5 and 6, variants 5 and 6 match 'ק'
		// variants 19 and 20, and variants 7 and 8 match 'ר' variants 19 and 20. The two sides
		// agree only while both name the same keys. Variants 0 and 9 to 17 use keys no other
		// section uses.
		case '\u05B0':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923651047);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923649132);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923649181);
				break;
			case 3:
				text = ResourceStrings2.GetString(-923650010);
				break;
			case 4:
				text = ResourceStrings2.GetString(-923649998);
				break;
			case 5:
				text = ResourceStrings2.GetString(-923654795);
				break;
			case 6:
				text = ResourceStrings2.GetString(-923654842);
				break;
			case 7:
				text = ResourceStrings2.GetString(-923655421);
				break;
			case 8:
				text = ResourceStrings2.GetString(-923655405);
				break;
			case 9:
				text = ResourceStrings2.GetString(-923650583);
				break;
			case 10:
				text = ResourceStrings2.GetString(-923650563);
				break;
			case 11:
				text = ResourceStrings2.GetString(-923650610);
				break;
			case 12:
				text = ResourceStrings2.GetString(-923650608);
				break;
			case 13:
				text = ResourceStrings2.GetString(-923650654);
				break;
			case 14:
				text = ResourceStrings2.GetString(-923650636);
				break;
			case 15:
				text = ResourceStrings2.GetString(-923650686);
				break;
			case 16:
				text = ResourceStrings2.GetString(-923650662);
				break;
			case 17:
				text = ResourceStrings2.GetString(-923650703);
				break;
			}
			return text;
		case '\u05B1':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923650864);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923649316);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923649354);
				break;
			case 3:
				text = ResourceStrings2.GetString(-923650912);
				break;
			case 4:
				text = ResourceStrings2.GetString(-923650881);
				break;
			case 5:
				text = ResourceStrings2.GetString(-923650932);
				break;
			case 6:
				text = ResourceStrings2.GetString(-923650919);
				break;
			case 7:
				text = ResourceStrings2.GetString(-923650954);
				break;
			case 8:
				text = ResourceStrings2.GetString(-923650993);
				break;
			case 9:
				text = ResourceStrings2.GetString(-923651038);
				break;
			case 10:
				text = ResourceStrings2.GetString(-923651068);
				break;
			case 11:
				text = ResourceStrings2.GetString(-923655009);
				break;
			case 12:
				text = ResourceStrings2.GetString(-923655061);
				break;
			case 13:
				text = ResourceStrings2.GetString(-923655588);
				break;
			case 14:
				text = ResourceStrings2.GetString(-923655625);
				break;
			}
			return text;
		case '\u05B2':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923651177);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923649298);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923649288);
				break;
			case 3:
				text = ResourceStrings2.GetString(-923651225);
				break;
			case 4:
				text = ResourceStrings2.GetString(-923651210);
				break;
			case 5:
				text = ResourceStrings2.GetString(-923651261);
				break;
			case 6:
				text = ResourceStrings2.GetString(-923651248);
				break;
			case 7:
				text = ResourceStrings2.GetString(-923651283);
				break;
			case 8:
				text = ResourceStrings2.GetString(-923651322);
				break;
			case 9:
				text = ResourceStrings2.GetString(-923651303);
				break;
			case 10:
				text = ResourceStrings2.GetString(-923650821);
				break;
			case 11:
				text = ResourceStrings2.GetString(-923654995);
				break;
			case 12:
				text = ResourceStrings2.GetString(-923654983);
				break;
			case 13:
				text = ResourceStrings2.GetString(-923655572);
				break;
			case 14:
				text = ResourceStrings2.GetString(-923655609);
				break;
			}
			return text;
		// U+05B3 accepts variants 0 to 8 and, unlike the neighbouring point sections, shares none
		// of its keys with any other section. Changing one of these keys therefore affects only
		// this character.
		case '\u05B3':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923651514);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923651498);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923651548);
				break;
			case 3:
				text = ResourceStrings2.GetString(-923651536);
				break;
			case 4:
				text = ResourceStrings2.GetString(-923651572);
				break;
			case 5:
				text = ResourceStrings2.GetString(-923651560);
				break;
			case 6:
				text = ResourceStrings2.GetString(-923651088);
				break;
			case 7:
				text = ResourceStrings2.GetString(-923651118);
				break;
			case 8:
				text = ResourceStrings2.GetString(-923651149);
				break;
			}
			return text;
		case '\u05B4':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923651355);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923649384);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923649417);
				break;
			case 3:
				text = ResourceStrings2.GetString(-923651339);
				break;
			case 4:
				text = ResourceStrings2.GetString(-923651335);
				break;
			case 5:
				text = ResourceStrings2.GetString(-923651381);
				break;
			case 6:
				text = ResourceStrings2.GetString(-923651363);
				break;
			case 7:
				text = ResourceStrings2.GetString(-923651409);
				break;
			case 8:
				text = ResourceStrings2.GetString(-923651395);
				break;
			case 9:
				text = ResourceStrings2.GetString(-923651435);
				break;
			case 10:
				text = ResourceStrings2.GetString(-923651476);
				break;
			case 11:
				text = ResourceStrings2.GetString(-923655087);
				break;
			case 12:
				text = ResourceStrings2.GetString(-923655134);
				break;
			case 13:
				text = ResourceStrings2.GetString(-923655653);
				break;
			case 14:
				text = ResourceStrings2.GetString(-923655189);
				break;
			}
			return text;
		// U+05B5 accepts variants 0 to 14, and its shared keys sit at the start rather than the
		// end. Variants 1 and 2 match 'ד' variants 21 and 22, variants 3 and 4 match 'ק' variants
		// 21 and 22, and variants 5 and 6 match 'ר' variants 21 and 22. Variants 7 to 14 are used
		// only here.
		case '\u05B5':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923651708);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923649156);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923649205);
				break;
			case 3:
				text = ResourceStrings2.GetString(-923654831);
				break;
			case 4:
				text = ResourceStrings2.GetString(-923654878);
				break;
			case 5:
				text = ResourceStrings2.GetString(-923654931);
				break;
			case 6:
				text = ResourceStrings2.GetString(-923654915);
				break;
			case 7:
				text = ResourceStrings2.GetString(-923651692);
				break;
			case 8:
				text = ResourceStrings2.GetString(-923651688);
				break;
			case 9:
				text = ResourceStrings2.GetString(-923651734);
				break;
			case 10:
				text = ResourceStrings2.GetString(-923651716);
				break;
			case 11:
				text = ResourceStrings2.GetString(-923651762);
				break;
			case 12:
				text = ResourceStrings2.GetString(-923651748);
				break;
			case 13:
				text = ResourceStrings2.GetString(-923651788);
				break;
			case 14:
				text = ResourceStrings2.GetString(-923651829);
				break;
			}
			return text;
		case '\u05B6':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923652061);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923649108);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923649093);
				break;
			case 3:
				text = ResourceStrings2.GetString(-923654775);
				break;
			case 4:
				text = ResourceStrings2.GetString(-923654758);
				break;
			case 5:
				text = ResourceStrings2.GetString(-923655335);
				break;
			case 6:
				text = ResourceStrings2.GetString(-923655383);
				break;
			case 7:
				text = ResourceStrings2.GetString(-923652045);
				break;
			case 8:
				text = ResourceStrings2.GetString(-923652089);
				break;
			case 9:
				text = ResourceStrings2.GetString(-923652087);
				break;
			case 10:
				text = ResourceStrings2.GetString(-923652069);
				break;
			case 11:
				text = ResourceStrings2.GetString(-923651603);
				break;
			case 12:
				text = ResourceStrings2.GetString(-923651589);
				break;
			case 13:
				text = ResourceStrings2.GetString(-923651629);
				break;
			case 14:
				text = ResourceStrings2.GetString(-923651670);
				break;
			}
			return text;
		// U+05B7 accepts variants 0 to 14. Variants 1 and 2 match 'ד' variants 11 and 12, variants
		// 11 and 12 match 'ק' variants 11 and 12, and variants 13 and 14 match 'ר' variants 11 and
		// 12. For 'ק' the variant numbers on both sides are the same.
		case '\u05B7':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923651902);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923649496);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923649529);
				break;
			case 3:
				text = ResourceStrings2.GetString(-923651886);
				break;
			case 4:
				text = ResourceStrings2.GetString(-923651930);
				break;
			case 5:
				text = ResourceStrings2.GetString(-923651928);
				break;
			case 6:
				text = ResourceStrings2.GetString(-923651910);
				break;
			case 7:
				text = ResourceStrings2.GetString(-923651956);
				break;
			case 8:
				text = ResourceStrings2.GetString(-923651942);
				break;
			case 9:
				text = ResourceStrings2.GetString(-923651982);
				break;
			case 10:
				text = ResourceStrings2.GetString(-923652023);
				break;
			case 11:
				text = ResourceStrings2.GetString(-923655143);
				break;
			case 12:
				text = ResourceStrings2.GetString(-923654678);
				break;
			case 13:
				text = ResourceStrings2.GetString(-923655249);
				break;
			case 14:
				text = ResourceStrings2.GetString(-923655233);
				break;
			}
			return text;
		case '\u05B8':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923648458);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923649520);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923649042);
				break;
			case 3:
				text = ResourceStrings2.GetString(-923649930);
				break;
			case 4:
				text = ResourceStrings2.GetString(-923649983);
				break;
			case 5:
				text = ResourceStrings2.GetString(-923648506);
				break;
			case 6:
				text = ResourceStrings2.GetString(-923648503);
				break;
			case 7:
				text = ResourceStrings2.GetString(-923648486);
				break;
			case 8:
				text = ResourceStrings2.GetString(-923648021);
				break;
			case 9:
				text = ResourceStrings2.GetString(-923648004);
				break;
			case 10:
				text = ResourceStrings2.GetString(-923648051);
				break;
			case 11:
				text = ResourceStrings2.GetString(-923648034);
				break;
			case 12:
				text = ResourceStrings2.GetString(-923648081);
				break;
			case 13:
				text = ResourceStrings2.GetString(-923648080);
				break;
			case 14:
				text = ResourceStrings2.GetString(-923648115);
				break;
			case 15:
				text = ResourceStrings2.GetString(-923648156);
				break;
			case 16:
				text = ResourceStrings2.GetString(-923648132);
				break;
			case 17:
				text = ResourceStrings2.GetString(-923648162);
				break;
			case 18:
				text = ResourceStrings2.GetString(-923648193);
				break;
			case 19:
				text = ResourceStrings2.GetString(-923648237);
				break;
			case 20:
				text = ResourceStrings2.GetString(-923651863);
				break;
			case 21:
				text = ResourceStrings2.GetString(-923654715);
				break;
			case 22:
				text = ResourceStrings2.GetString(-923654699);
				break;
			case 23:
				text = ResourceStrings2.GetString(-923655287);
				break;
			case 24:
				text = ResourceStrings2.GetString(-923655272);
				break;
			}
			return text;
		// U+05B9 accepts variants 0 to 18. Variants 1 and 2 match 'ד' variants 9 and 10, and
		// variants 11 to 14 match 'ל' variants 3 to 6. Variants 15 and 16 match 'ק' variants 9 and
		// 10, and variants 17 and 18 match 'ר' variants 9 and 10. Variants 12 and 13 are also
		// variants 3 and 4 of U+05BC, so each of those two keys is reached from three sections.
		case '\u05B9':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923648299);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923649472);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923649441);
				break;
			case 3:
				text = ResourceStrings2.GetString(-923648347);
				break;
			case 4:
				text = ResourceStrings2.GetString(-923648343);
				break;
			case 5:
				text = ResourceStrings2.GetString(-923648325);
				break;
			case 6:
				text = ResourceStrings2.GetString(-923648371);
				break;
			case 7:
				text = ResourceStrings2.GetString(-923648353);
				break;
			case 8:
				text = ResourceStrings2.GetString(-923648403);
				break;
			case 9:
				text = ResourceStrings2.GetString(-923648443);
				break;
			case 10:
				text = ResourceStrings2.GetString(-923648420);
				break;
			case 11:
				text = ResourceStrings2.GetString(-923654352);
				break;
			case 12:
				text = ResourceStrings2.GetString(-923654385);
				break;
			case 13:
				text = ResourceStrings2.GetString(-923654376);
				break;
			case 14:
				text = ResourceStrings2.GetString(-923649797);
				break;
			case 15:
				text = ResourceStrings2.GetString(-923655107);
				break;
			case 16:
				text = ResourceStrings2.GetString(-923655154);
				break;
			case 17:
				text = ResourceStrings2.GetString(-923655227);
				break;
			case 18:
				text = ResourceStrings2.GetString(-923655211);
				break;
			}
			return text;
		// There is no section for U+05BA, so it goes to the default branch, while U+05BB accepts
		// variants 0 to 14. Variants 1 and 2 match 'ד' variants 15 and 16, variants 3 and 4 match
		// 'ק' variants 15 and 16, and variants 13 and 14 match 'ר' variants 15 and 16.
		case '\u05BB':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923648660);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923649082);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923649068);
				break;
			case 3:
				text = ResourceStrings2.GetString(-923654737);
				break;
			case 4:
				text = ResourceStrings2.GetString(-923654721);
				break;
			case 5:
				text = ResourceStrings2.GetString(-923648644);
				break;
			case 6:
				text = ResourceStrings2.GetString(-923648689);
				break;
			case 7:
				text = ResourceStrings2.GetString(-923648688);
				break;
			case 8:
				text = ResourceStrings2.GetString(-923648735);
				break;
			case 9:
				text = ResourceStrings2.GetString(-923648718);
				break;
			case 10:
				text = ResourceStrings2.GetString(-923648753);
				break;
			case 11:
				text = ResourceStrings2.GetString(-923648282);
				break;
			case 12:
				text = ResourceStrings2.GetString(-923648260);
				break;
			case 13:
				text = ResourceStrings2.GetString(-923655311);
				break;
			case 14:
				text = ResourceStrings2.GetString(-923655360);
				break;
			}
			return text;
		// U+05BC accepts variants 0 to 4. Variants 3 and 4 pass -923654385 and -923654376, the
		// same keys as U+05B9 variants 12 and 13 and 'ל' variants 4 and 5.
		case '\u05BC':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923648580);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923648628);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923648609);
				break;
			case 3:
				text = ResourceStrings2.GetString(-923654385);
				break;
			case 4:
				text = ResourceStrings2.GetString(-923654376);
				break;
			}
			return text;
		case '\u05BD':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923648572);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923648556);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923648606);
				break;
			}
			return text;
		case '\u05BE':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923648538);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923648522);
				break;
			}
			return text;
		case '\u05BF':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923648974);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923649022);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923649001);
				break;
			}
			return text;
		case '\u05C0':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923648940);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923648988);
				break;
			}
			return text;
		case '\u05C1':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923648920);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923648904);
				break;
			}
			return text;
		case '\u05C2':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923648885);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923648869);
				break;
			}
			return text;
		case '\u05C3':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923648864);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923648848);
				break;
			}
			return text;
		// The Hebrew letters from א (U+05D0) to ת (U+05EA) all have sections. Most accept variants
		// 0 to 2; only ד, ך, ל, ק and ר accept more. Each letter's variants 0 to 2 use keys of
		// their own.
		case 'א':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923648772);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923648820);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923648815);
				break;
			}
			return text;
		case 'ב':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923649258);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923648794);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923648788);
				break;
			}
			return text;
		case 'ג':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923649244);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923649228);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923649224);
				break;
			}
			return text;
		case 'ד':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923649782);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923649766);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923649298);
				break;
			case 3:
				text = ResourceStrings2.GetString(-923649288);
				break;
			case 4:
				text = ResourceStrings2.GetString(-923649316);
				break;
			case 5:
				text = ResourceStrings2.GetString(-923649354);
				break;
			case 6:
				text = ResourceStrings2.GetString(-923649398);
				break;
			case 7:
				text = ResourceStrings2.GetString(-923649384);
				break;
			case 8:
				text = ResourceStrings2.GetString(-923649417);
				break;
			case 9:
				text = ResourceStrings2.GetString(-923649472);
				break;
			case 10:
				text = ResourceStrings2.GetString(-923649441);
				break;
			case 11:
				text = ResourceStrings2.GetString(-923649496);
				break;
			case 12:
				text = ResourceStrings2.GetString(-923649529);
				break;
			case 13:
				text = ResourceStrings2.GetString(-923649520);
				break;
			case 14:
				text = ResourceStrings2.GetString(-923649042);
				break;
			case 15:
				text = ResourceStrings2.GetString(-923649082);
				break;
			case 16:
				text = ResourceStrings2.GetString(-923649068);
				break;
			case 17:
				text = ResourceStrings2.GetString(-923649108);
				break;
			case 18:
				text = ResourceStrings2.GetString(-923649093);
				break;
			case 19:
				text = ResourceStrings2.GetString(-923649132);
				break;
			case 20:
				text = ResourceStrings2.GetString(-923649181);
				break;
			case 21:
				text = ResourceStrings2.GetString(-923649156);
				break;
			case 22:
				text = ResourceStrings2.GetString(-923649205);
				break;
			}
			return text;
		// 'ה' shows the plain three-variant shape with no shared keys: Repeat('ה', 2) passes
		// -923649735 and Repeat('ה', 3) returns the empty starting value.
		case 'ה':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923649758);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923649742);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923649735);
				break;
			}
			return text;
		case 'ו':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923649668);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923649716);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923649710);
				break;
			}
			return text;
		case 'ז':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923649654);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923649638);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923649682);
				break;
			}
			return text;
		case 'ח':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923649628);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923649612);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923649606);
				break;
			}
			return text;
		case 'ט':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923649538);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923649586);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923649580);
				break;
			}
			return text;
		case 'י':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923650040);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923650024);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923649554);
				break;
			}
			return text;
		// 'ך' accepts variants 0 to 6. Variants 3 and 4 match U+05B8 variants 3 and 4, and
		// variants 5 and 6 match U+05B0 variants 3 and 4. Variants 0 to 2 are used only here.
		case 'ך':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923649862);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923649910);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923649893);
				break;
			case 3:
				text = ResourceStrings2.GetString(-923649930);
				break;
			case 4:
				text = ResourceStrings2.GetString(-923649983);
				break;
			case 5:
				text = ResourceStrings2.GetString(-923650010);
				break;
			case 6:
				text = ResourceStrings2.GetString(-923649998);
				break;
			}
			return text;
		case 'כ':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923649836);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923649884);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923649878);
				break;
			}
			return text;
		case 'ל':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923654322);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923654306);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923654366);
				break;
			case 3:
				text = ResourceStrings2.GetString(-923654352);
				break;
			case 4:
				text = ResourceStrings2.GetString(-923654385);
				break;
			case 5:
				text = ResourceStrings2.GetString(-923654376);
				break;
			case 6:
				text = ResourceStrings2.GetString(-923649797);
				break;
			}
			return text;
		case 'ם':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923654254);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923654302);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923654285);
				break;
			}
			return text;
		case 'מ':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923654228);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923654212);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923654270);
				break;
			}
			return text;
		case 'ן':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923654160);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923654208);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923654191);
				break;
			}
			return text;
		case 'נ':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923654646);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923654630);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923654176);
				break;
			}
			return text;
		case 'ס':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923654566);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923654614);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923654595);
				break;
			}
			return text;
		case 'ע':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923654538);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923654586);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923654581);
				break;
			}
			return text;
		case 'ף':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923654472);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923654520);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923654502);
				break;
			}
			return text;
		case 'פ':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923654489);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923457237);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923654473);
				break;
			}
			return text;
		case 'ץ':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923654417);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923654401);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923654450);
				break;
			}
			return text;
		case 'צ':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923654851);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923654899);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923654895);
				break;
			}
			return text;
		case 'ק':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923654953);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923655001);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923654995);
				break;
			case 3:
				text = ResourceStrings2.GetString(-923654983);
				break;
			case 4:
				text = ResourceStrings2.GetString(-923655009);
				break;
			case 5:
				text = ResourceStrings2.GetString(-923655061);
				break;
			case 6:
				text = ResourceStrings2.GetString(-923655103);
				break;
			case 7:
				text = ResourceStrings2.GetString(-923655087);
				break;
			case 8:
				text = ResourceStrings2.GetString(-923655134);
				break;
			case 9:
				text = ResourceStrings2.GetString(-923655107);
				break;
			case 10:
				text = ResourceStrings2.GetString(-923655154);
				break;
			case 11:
				text = ResourceStrings2.GetString(-923655143);
				break;
			case 12:
				text = ResourceStrings2.GetString(-923654678);
				break;
			case 13:
				text = ResourceStrings2.GetString(-923654715);
				break;
			case 14:
				text = ResourceStrings2.GetString(-923654699);
				break;
			case 15:
				text = ResourceStrings2.GetString(-923654737);
				break;
			case 16:
				text = ResourceStrings2.GetString(-923654721);
				break;
			case 17:
				text = ResourceStrings2.GetString(-923654775);
				break;
			case 18:
				text = ResourceStrings2.GetString(-923654758);
				break;
			case 19:
				text = ResourceStrings2.GetString(-923654795);
				break;
			case 20:
				text = ResourceStrings2.GetString(-923654842);
				break;
			case 21:
				text = ResourceStrings2.GetString(-923654831);
				break;
			case 22:
				text = ResourceStrings2.GetString(-923654878);
				break;
			}
			return text;
		case 'ר':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923655529);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923655577);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923655572);
				break;
			case 3:
				text = ResourceStrings2.GetString(-923655609);
				break;
			case 4:
				text = ResourceStrings2.GetString(-923655588);
				break;
			case 5:
				text = ResourceStrings2.GetString(-923655625);
				break;
			case 6:
				text = ResourceStrings2.GetString(-923655668);
				break;
			case 7:
				text = ResourceStrings2.GetString(-923655653);
				break;
			case 8:
				text = ResourceStrings2.GetString(-923655189);
				break;
			case 9:
				text = ResourceStrings2.GetString(-923655227);
				break;
			case 10:
				text = ResourceStrings2.GetString(-923655211);
				break;
			case 11:
				text = ResourceStrings2.GetString(-923655249);
				break;
			case 12:
				text = ResourceStrings2.GetString(-923655233);
				break;
			case 13:
				text = ResourceStrings2.GetString(-923655287);
				break;
			case 14:
				text = ResourceStrings2.GetString(-923655272);
				break;
			case 15:
				text = ResourceStrings2.GetString(-923655311);
				break;
			case 16:
				text = ResourceStrings2.GetString(-923655360);
				break;
			case 17:
				text = ResourceStrings2.GetString(-923655335);
				break;
			case 18:
				text = ResourceStrings2.GetString(-923655383);
				break;
			case 19:
				text = ResourceStrings2.GetString(-923655421);
				break;
			case 20:
				text = ResourceStrings2.GetString(-923655405);
				break;
			case 21:
				text = ResourceStrings2.GetString(-923654931);
				break;
			case 22:
				text = ResourceStrings2.GetString(-923654915);
				break;
			}
			return text;
		// 'ש' accepts only variants 0 to 2, and its keys are not shared. The precomposed forms
		// U+FB2A and U+FB2B have sections of their own with different keys.
		case 'ש':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923655517);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923655501);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923655496);
				break;
			}
			return text;
		case 'ת':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923655427);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923655475);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923655469);
				break;
			}
			return text;
		// The ligatures װ ױ ײ (U+05F0 to U+05F2) accept variants 0 and 1, and they are the last
		// Hebrew-block entries.
		case 'װ':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923655920);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923655456);
				break;
			}
			return text;
		case 'ױ':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923655885);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923655933);
				break;
			}
			return text;
		case 'ײ':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923655850);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923655898);
				break;
			}
			return text;
		// The Arabic sections begin with the punctuation marks U+060C, U+061B and U+061F, then the
		// letters from U+0621. Each punctuation mark accepts variants 0 and 1.
		case '\u060C':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923655832);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923655816);
				break;
			}
			return text;
		case '\u061B':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923655794);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923655778);
				break;
			}
			return text;
		case '\u061F':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923655773);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923655757);
				break;
			}
			return text;
		// U+0621 accepts variants 0 to 9. Variants 2 to 9, apart from 6, reuse the keys of the
		// Arabic mark sections: 2 matches U+064F variant 3, 3 matches U+064C variant 3, 4 matches
		// U+064E variant 3, 5 matches U+064B variant 2, 7 matches U+0650 variant 1, 8 matches
		// U+064D variant 1, and 9 matches U+0652 variant 1. Variant 6 (-923655736) is used only
		// here.
		case '\u0621':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923655702);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923655686);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923653540);
				break;
			case 3:
				text = ResourceStrings2.GetString(-923653307);
				break;
			case 4:
				text = ResourceStrings2.GetString(-923653138);
				break;
			case 5:
				text = ResourceStrings2.GetString(-923653370);
				break;
			case 6:
				text = ResourceStrings2.GetString(-923655736);
				break;
			case 7:
				text = ResourceStrings2.GetString(-923653441);
				break;
			case 8:
				text = ResourceStrings2.GetString(-923653161);
				break;
			case 9:
				text = ResourceStrings2.GetString(-923653882);
				break;
			}
			return text;
		case '\u0622':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923656187);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923656171);
				break;
			}
			return text;
		case '\u0623':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923656112);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923656160);
				break;
			}
			return text;
		case '\u0624':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923656086);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923656070);
				break;
			}
			return text;
		case '\u0625':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923656059);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923656043);
				break;
			}
			return text;
		case '\u0626':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923655969);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923656017);
				break;
			}
			return text;
		case '\u0627':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923655952);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923656000);
				break;
			}
			return text;
		case '\u0628':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923652336);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923655968);
				break;
			}
			return text;
		case '\u0629':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923652297);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923652345);
				break;
			}
			return text;
		case '\u062A':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923652265);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923652313);
				break;
			}
			return text;
		case '\u062B':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923652248);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923652232);
				break;
			}
			return text;
		case '\u062C':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923652215);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923652199);
				break;
			}
			return text;
		case '\u062D':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923652183);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923652167);
				break;
			}
			return text;
		case '\u062E':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923652150);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923652134);
				break;
			}
			return text;
		case '\u062F':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923652118);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923652102);
				break;
			}
			return text;
		case '\u0630':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923652597);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923652581);
				break;
			}
			return text;
		// Variant 2 of U+0631 passes -923656230. The same key is variant 2 of U+0644, variant 1 of
		// U+FEF3 and variant 1 of U+FE8E, making it the key reached from the most sections.
		case '\u0631':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923652565);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923652549);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923656230);
				break;
			}
			return text;
		// No section covers U+063B to U+063F, so those code points go to the default branch before
		// the U+0640 section.
		case '\u0632':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923652532);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923652516);
				break;
			}
			return text;
		case '\u0633':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923652499);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923652483);
				break;
			}
			return text;
		case '\u0634':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923652465);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923652449);
				break;
			}
			return text;
		case '\u0635':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923652433);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923652417);
				break;
			}
			return text;
		case '\u0636':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923652401);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923652385);
				break;
			}
			return text;
		case '\u0637':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923652369);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923652353);
				break;
			}
			return text;
		case '\u0638':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923652849);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923652833);
				break;
			}
			return text;
		case '\u0639':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923652817);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923652801);
				break;
			}
			return text;
		case '\u063A':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923652799);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923652783);
				break;
			}
			return text;
		// U+0640 accepts variants 0 to 3, and none of its keys is shared with another section.
		case '\u0640':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923652702);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923652686);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923652726);
				break;
			case 3:
				text = ResourceStrings2.GetString(-923652747);
				break;
			}
			return text;
		case '\u0641':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923652670);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923652654);
				break;
			}
			return text;
		case '\u0642':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923652638);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923652622);
				break;
			}
			return text;
		case '\u0643':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923653118);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923653102);
				break;
			}
			return text;
		// U+0644 accepts variants 0 to 2, and variant 2 is the shared key -923656230 also used by
		// U+0631.
		case '\u0644':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923653086);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923653070);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923656230);
				break;
			}
			return text;
		case '\u0645':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923653053);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923653037);
				break;
			}
			return text;
		case '\u0646':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923653020);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923653004);
				break;
			}
			return text;
		case '\u0647':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923652988);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923652972);
				break;
			}
			return text;
		case '\u0648':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923652956);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923652940);
				break;
			}
			return text;
		case '\u0649':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923652868);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923652916);
				break;
			}
			return text;
		// U+064A is the last two-variant Arabic letter. From U+064B the mark sections take three
		// or four variants.
		case '\u064A':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923653348);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923652884);
				break;
			}
			return text;
		// U+064B and U+064C to U+064F accept variants 0 to 3, while U+064D and U+0650 to U+0652
		// accept 0 to 2. U+064B variant 3 passes -923653430, the same key as U+0651 variant 2.
		// Several of these sections also lend keys to U+0621.
		case '\u064B':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923653285);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923653333);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923653370);
				break;
			case 3:
				text = ResourceStrings2.GetString(-923653430);
				break;
			}
			return text;
		case '\u064C':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923653243);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923653227);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923653270);
				break;
			case 3:
				text = ResourceStrings2.GetString(-923653307);
				break;
			}
			return text;
		case '\u064D':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923653177);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923653161);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923653206);
				break;
			}
			return text;
		case '\u064E':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923653579);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923653627);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923653613);
				break;
			case 3:
				text = ResourceStrings2.GetString(-923653138);
				break;
			}
			return text;
		case '\u064F':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923653533);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923653517);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923653567);
				break;
			case 3:
				text = ResourceStrings2.GetString(-923653540);
				break;
			}
			return text;
		// U+0650 variant 1 passes -923653441, the same key as U+0621 variant 7. Its variants 0 and
		// 2 are used only here.
		case '\u0650':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923653457);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923653441);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923653483);
				break;
			}
			return text;
		case '\u0651':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923653395);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923653379);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923653430);
				break;
			}
			return text;
		case '\u0652':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923653834);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923653882);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923653857);
				break;
			}
			return text;
		case '\u0660':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923653764);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923653812);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923653797);
				break;
			}
			return text;
		case '\u0661':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923653760);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923653744);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923653792);
				break;
			}
			return text;
		case '\u0662':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923653676);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923653724);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923653708);
				break;
			}
			return text;
		case '\u0663':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923654116);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923653652);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923653638);
				break;
			}
			return text;
		case '\u0664':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923654110);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923654094);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923654143);
				break;
			}
			return text;
		case '\u0665':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923654040);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923654024);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923654057);
				break;
			}
			return text;
		case '\u0666':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923653956);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923654004);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923653988);
				break;
			}
			return text;
		case '\u0667':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923653948);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923653932);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923653982);
				break;
			}
			return text;
		case '\u0668':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923658484);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923658468);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923653910);
				break;
			}
			return text;
		case '\u0669':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923658414);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923658462);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923658447);
				break;
			}
			return text;
		case '\u066A':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923658378);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923658426);
				break;
			}
			return text;
		case '\u066B':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923658319);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923658348);
				break;
			}
			return text;
		case '\u066C':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923658256);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923658287);
				break;
			}
			return text;
		case '\u066D':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923658704);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923658752);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923658267);
				break;
			}
			return text;
		// Only some letters from the extended Arabic range have sections: U+0679, U+067E, U+0686,
		// U+0688, U+0691, U+0698, U+06A4, U+06AF, U+06BA, U+06C1 and U+06D2, each with variants 0
		// and 1. Everything else from U+066E to U+06FF goes to the default branch.
		case '\u0679':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923658671);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923658719);
				break;
			}
			return text;
		case '\u067E':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923658639);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923658687);
				break;
			}
			return text;
		case '\u0686':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923658605);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923658653);
				break;
			}
			return text;
		case '\u0688':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923658572);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923658620);
				break;
			}
			return text;
		case '\u0691':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923658539);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923658587);
				break;
			}
			return text;
		case '\u0698':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923658507);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923658555);
				break;
			}
			return text;
		case '\u06A4':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923658987);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923658523);
				break;
			}
			return text;
		case '\u06AF':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923658955);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923659003);
				break;
			}
			return text;
		case '\u06BA':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923658932);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923658916);
				break;
			}
			return text;
		case '\u06C1':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923658905);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923658894);
				break;
			}
			return text;
		case '\u06D2':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923658819);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923658867);
				break;
			}
			return text;
		// U+200C (zero width non-joiner) is matched like any visible character. A caller that
		// strips it before calling never reaches these keys.
		case '\u200C':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923656666);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923656650);
				break;
			}
			return text;
		// The general punctuation entries U+2015, U+2017, U+201B and U+2025 accept variants 0 and
		// 1. Common dashes and quotes such as U+2013 and U+2019 are not listed and take the
		// default branch.
		case '\u2015':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923656582);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923656630);
				break;
			}
			return text;
		case '\u2017':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923656545);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923656594);
				break;
			}
			return text;
		case '\u201B':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923656533);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923656573);
				break;
			}
			return text;
		case '\u2025':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923529764);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923656482);
				break;
			}
			return text;
		// The symbol sections run from U+266B down to U+20A1 in descending code point order. They
		// cover miscellaneous symbols, geometric shapes, block elements, technical symbols,
		// mathematical operators, arrows, letterlike symbols and currency signs, each accepting
		// variants 0 and 1 unless noted below.
		case '\u266B':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923658108);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923658083);
				break;
			}
			return text;
		case '\u2665':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923450587);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923658136);
				break;
			}
			return text;
		case '\u2663':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923450544);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923658173);
				break;
			}
			return text;
		case '\u2660':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923450583);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923658145);
				break;
			}
			return text;
		case '\u2642':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923517790);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923658198);
				break;
			}
			return text;
		case '\u2640':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923517729);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923658177);
				break;
			}
			return text;
		case '\u263C':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923658237);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923658219);
				break;
			}
			return text;
		case '\u263B':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923658213);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923657740);
				break;
			}
			return text;
		case '\u263A':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923657791);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923657775);
				break;
			}
			return text;
		// Among the geometric shapes, only U+25A0, U+25A1, U+25AA to U+25AC, U+25B2, U+25BA,
		// U+25BC, U+25C4, U+25CB, U+25CF, U+25D8, U+25D9 and U+25E6 are listed. Other shapes, such
		// as U+25B3, take the default branch.
		case '\u25E6':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923657814);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923657799);
				break;
			}
			return text;
		case '\u25D9':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923657833);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923657881);
				break;
			}
			return text;
		case '\u25D8':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923657858);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923657910);
				break;
			}
			return text;
		case '\u25CF':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923657894);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923657939);
				break;
			}
			return text;
		case '\u25CB':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923330830);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923657925);
				break;
			}
			return text;
		case '\u25C4':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923657975);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923657494);
				break;
			}
			return text;
		case '\u25BC':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923657476);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923657508);
				break;
			}
			return text;
		case '\u25BA':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923657554);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923657586);
				break;
			}
			return text;
		case '\u25B2':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923657584);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923657614);
				break;
			}
			return text;
		case '\u25AC':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923657660);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923657633);
				break;
			}
			return text;
		case '\u25AB':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923657682);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923657679);
				break;
			}
			return text;
		case '\u25AA':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923657718);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923657699);
				break;
			}
			return text;
		case '\u25A1':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923657226);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923657223);
				break;
			}
			return text;
		case '\u25A0':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923657257);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923657307);
				break;
			}
			return text;
		case '\u2593':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923657291);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923657337);
				break;
			}
			return text;
		case '\u2592':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923657321);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923657317);
				break;
			}
			return text;
		case '\u2591':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923657367);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923657349);
				break;
			}
			return text;
		case '\u2321':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923657398);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923449595);
				break;
			}
			return text;
		case '\u2320':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923657435);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923449561);
				break;
			}
			return text;
		case '\u2310':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923657421);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923657462);
				break;
			}
			return text;
		// The mathematical operators listed here are U+2200, U+2203, U+2206, U+2207, U+2209,
		// U+221F, U+223C, U+2245, U+2282, U+2283, U+2286, U+2287, U+2295 and U+2297. Others, such
		// as U+2208 or U+2260, take the default branch.
		case '\u2297':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923450364);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923656986);
				break;
			}
			return text;
		case '\u2295':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923450337);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923656972);
				break;
			}
			return text;
		case '\u2287':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923449941);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923657021);
				break;
			}
			return text;
		case '\u2286':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923450013);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923656995);
				break;
			}
			return text;
		case '\u2283':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923449904);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923657047);
				break;
			}
			return text;
		case '\u2282':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923449962);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923657030);
				break;
			}
			return text;
		// U+2245 and U+223C are matched by code point only. The ASCII tilde '~' has no section, so
		// Repeat('~', 0) goes to the default branch rather than to the U+223C keys.
		case '\u2245':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923657075);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923450883);
				break;
			}
			return text;
		case '\u223C':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923450471);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923657116);
				break;
			}
			return text;
		case '\u221F':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923657104);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923657137);
				break;
			}
			return text;
		case '\u2209':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923450046);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923657122);
				break;
			}
			return text;
		case '\u2207':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923450031);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923657173);
				break;
			}
			return text;
		case '\u2206':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923448793);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923657153);
				break;
			}
			return text;
		case '\u2203':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923451391);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923657201);
				break;
			}
			return text;
		case '\u2200':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923435323);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923451343);
				break;
			}
			return text;
		// The arrow entries are U+21A8, U+21D0, U+21D2 and U+21D4. Single-line arrows such as
		// U+2192 are not listed, so only the double-line forms get keys here.
		case '\u21D4':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923449689);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923657187);
				break;
			}
			return text;
		case '\u21D2':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923449712);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923656726);
				break;
			}
			return text;
		case '\u21D0':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923449676);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923656762);
				break;
			}
			return text;
		case '\u21A8':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923656749);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923656800);
				break;
			}
			return text;
		// The ohm sign U+2126 is matched by its own code point. Greek capital omega U+03A9, which
		// looks the same, has no section and goes to the default branch. Likewise U+2206 is listed
		// but Greek capital delta U+0394 is not.
		case '\u2126':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923656774);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923450627);
				break;
			}
			return text;
		case '\u2116':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923656832);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923656816);
				break;
			}
			return text;
		case '\u2113':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923656861);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923656845);
				break;
			}
			return text;
		case '\u2105':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923656891);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923656875);
				break;
			}
			return text;
		case '\u20AC':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923454950);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923656872);
				break;
			}
			return text;
		case '\u20AA':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923656915);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923656899);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923656951);
				break;
			case 3:
				text = ResourceStrings2.GetString(-923656932);
				break;
			}
			return text;
		case '\u20A4':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923656471);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923656455);
				break;
			}
			return text;
		case '\u20A1':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923532850);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923656498);
				break;
			}
			return text;
		// The Arabic presentation forms from U+FE8E to U+FEF4 are listed individually, so only
		// these positional forms match. Several of them reuse keys: -923656448 is U+FEE4 variant
		// 0, U+FEDF variant 1 and U+FEA0 variant 1, and -923660063 is U+FEE4 variant 1, U+FEDF
		// variant 2 and U+FEA8 variant 1.
		case '\uFEF4':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923656691);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923656209);
				break;
			}
			return text;
		// U+FEF3 accepts variants 0 to 2, and its variant 1 is the shared key -923656230 also used
		// by U+0631, U+0644 and U+FE8E.
		case '\uFEF3':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923656199);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923656230);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923656272);
				break;
			}
			return text;
		case '\uFEEC':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923656311);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923656349);
				break;
			}
			return text;
		case '\uFEEA':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923656328);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923656355);
				break;
			}
			return text;
		case '\uFEE7':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923656349);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923656408);
				break;
			}
			return text;
		// U+FEE4 accepts variants 0 to 3. Variants 0 and 1 are the keys shared with U+FEDF and
		// U+FEA0 or U+FEA8, and variant 3 (-923660069) is shared with U+FB7C variant 1. Only
		// variant 2 is used only here.
		case '\uFEE4':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923656448);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923660063);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923660094);
				break;
			case 3:
				text = ResourceStrings2.GetString(-923660069);
				break;
			}
			return text;
		// U+FEDF accepts variants 0 to 2. Its variants 1 and 2 pass the same keys as U+FEE4
		// variants 0 and 1, shifted by one position.
		case '\uFEDF':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923660098);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923656448);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923660063);
				break;
			}
			return text;
		// U+FEA8 variant 1 and U+FEA0 variant 1 pass different shared keys: -923660063 and
		// -923656448 respectively. Both of those keys are also used by U+FEE4 and U+FEDF.
		case '\uFEA8':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923660137);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923660063);
				break;
			}
			return text;
		case '\uFEA0':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923660192);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923656448);
				break;
			}
			return text;
		// U+FE8E variant 1 is the fourth use of -923656230. Its variant 0 is used only here.
		case '\uFE8E':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923660167);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923656230);
				break;
			}
			return text;
		// U+FB7C is the only entry in this method between U+FB4C and U+FE8D. Its variant 1 shares
		// -923660069 with U+FEE4 variant 3.
		case '\uFB7C':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923660205);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923660069);
				break;
			}
			return text;
		// The Hebrew presentation forms from U+FB1F to U+FB4B mostly accept variants 0 and 1, some
		// 0 to 2 or 0 to 3. None of their keys is used by any other section, so a precomposed form
		// like U+FB4B and the base letter ו (U+05D5) passed separately reach entirely different
		// keys.
		case '\uFB4B':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923660246);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923660230);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923660277);
				break;
			}
			return text;
		case '\uFB4A':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923659802);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923659785);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923659833);
				break;
			}
			return text;
		case '\uFB49':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923659823);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923659872);
				break;
			}
			return text;
		case '\uFB47':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923659847);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923659895);
				break;
			}
			return text;
		case '\uFB46':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923659933);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923659919);
				break;
			}
			return text;
		case '\uFB44':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923659959);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923659942);
				break;
			}
			return text;
		case '\uFB41':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923659979);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923660030);
				break;
			}
			return text;
		case '\uFB40':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923660007);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923659543);
				break;
			}
			return text;
		case '\uFB3E':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923659581);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923659565);
				break;
			}
			return text;
		case '\uFB3C':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923659603);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923659589);
				break;
			}
			return text;
		case '\uFB3B':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923659629);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923659677);
				break;
			}
			return text;
		case '\uFB3A':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923659651);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923659704);
				break;
			}
			return text;
		case '\uFB39':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923659731);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923659715);
				break;
			}
			return text;
		case '\uFB38':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923659753);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923659289);
				break;
			}
			return text;
		case '\uFB36':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923659279);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923659313);
				break;
			}
			return text;
		case '\uFB35':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923659353);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923659337);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923659385);
				break;
			case 3:
				text = ResourceStrings2.GetString(-923659371);
				break;
			}
			return text;
		case '\uFB34':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923659409);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923659408);
				break;
			}
			return text;
		case '\uFB33':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923659445);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923659431);
				break;
			}
			return text;
		case '\uFB32':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923659471);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923659505);
				break;
			}
			return text;
		case '\uFB31':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923659033);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923659017);
				break;
			}
			return text;
		case '\uFB2D':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923659071);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923659046);
				break;
			}
			return text;
		case '\uFB2C':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923659075);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923659115);
				break;
			}
			return text;
		case '\uFB2B':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923659145);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923659193);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923659178);
				break;
			}
			return text;
		// U+FB2A and U+FB2B accept variants 0 to 2, unlike the two-variant forms U+FB2C and U+FB2D
		// next to them.
		case '\uFB2A':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923659217);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923659201);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923659251);
				break;
			}
			return text;
		case '\uFB1F':
			switch (b)
			{
			case 0:
				text = ResourceStrings2.GetString(-923658779);
				break;
			case 1:
				text = ResourceStrings2.GetString(-923658763);
				break;
			case 2:
				text = ResourceStrings2.GetString(-923658816);
				break;
			case 3:
				text = ResourceStrings2.GetString(-923658843);
				break;
			}
			return text;
		// Every character without a section ends here, and only a is passed on, so b has no
		// influence on this call. For example, Repeat('x', 0) and Repeat('x', 99) both make the
		// same call, Repeat('x'). The single argument binds to a one-parameter Repeat overload,
		// not to this two-parameter method, so this call does not re-enter the switch above.
		default:
			return Repeat(a);
		}
	}
}
