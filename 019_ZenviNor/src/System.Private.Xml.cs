/// <summary>
/// Builds and returns a new EscapedTextDecoder for a requested name by comparing that name against
/// a long, ordered chain of key strings, each fetched from ResourceStrings2.GetString by an
/// integer. A matching branch constructs the decoder with the key string as its name and picks one
/// of six ShapeDescriptor values. It then loads either an ordered string list through AddNames or a
/// list of integer and string pairs through AddPairs. Some branches also set a tag, an index,
/// minimum-value calls or a linked rule name. Branches are tried top to bottom and the first equal
/// key wins, and nothing is cached, so every call builds a fresh object. The only link between
/// branches is the final fallback, which calls CreateRule again with the key of one Numeric branch
/// near the top.
/// </summary>
internal sealed class RuleFactory
{
	/// <summary>
	/// The name is compared with C# string ==, which is ordinal and case-sensitive, against all 133
	/// branch keys in source order. GetString runs once for each comparison, so a name matched near
	/// the end costs well over a hundred lookups before its branch even starts. A name that matches
	/// no key falls through to the recursive call at the bottom, and so does a null name unless
	/// some key string is itself null. Provided GetString returns the same string each time for the
	/// same integer, that recursion ends one pass later at the Numeric branch keyed -923517607.
	/// </summary>
	public EscapedTextDecoder CreateRule(string name)
	{
		// A single local is reused by every branch. Each branch assigns a brand-new decoder to it
		// and returns before the next comparison, so no branch ever sees another branch's
		// settings.
		EscapedTextDecoder rule;
		// The first key gets a decoder built with string.Empty as its name and no shape, names,
		// tag or other settings, so it carries only what EscapedTextDecoder's constructor sets up.
		// This is the only branch that does not pass its own key string to the constructor. A
		// caller reading the name back therefore sees an empty string rather than the key it asked
		// for.
		if (name == ResourceStrings2.GetString(-923326288))
		{
			return new EscapedTextDecoder(string.Empty);
		}
		// The seven branches from here on each build a Cyclic decoder with exactly one entry and
		// an explicitly empty tag. They differ only in their key and in that single string. The
		// constructor repeats the same GetString call used in the comparison, so for these rules
		// the decoder's name always equals the requested name.
		if (name == ResourceStrings2.GetString(-923470147))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923470147));
			// In every branch that uses AddNames, SetShape is the call made just before the names
			// are added. A new branch that follows the same order stays consistent with the rest
			// of the chain.
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Cyclic);
			// A one-element array still goes through AddNames. The same call therefore handles
			// lists of one entry here and lists of up to sixty entries in the Numeric branches
			// below.
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923594816)
			});
			// The tag is set to string.Empty on purpose rather than left unset, which makes a
			// difference only if the constructor's default is something else. The Numeric branches
			// below make no SetTag call at all, so their tag comes from the constructor.
			rule.SetTag(string.Empty);
			return rule;
		}
		// This is the second Cyclic branch: one string and an empty tag. Each branch passes its
		// own freshly created array, so editing this list cannot change any other rule.
		if (name == ResourceStrings2.GetString(-923470205))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923470205));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Cyclic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923594796)
			});
			rule.SetTag(string.Empty);
			return rule;
		}
		// The third Cyclic branch is identical in structure, with only the key and the lone entry
		// changed. When copying this pattern, keep the explicit SetTag(string.Empty) so cyclic
		// rules stay consistent with one another.
		if (name == ResourceStrings2.GetString(-923330830))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923330830));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Cyclic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923594792)
			});
			rule.SetTag(string.Empty);
			return rule;
		}
		// The fourth Cyclic branch has one entry and an empty tag. If this key's string ever
		// equalled an earlier key's string, this branch could never be reached, because the chain
		// stops at the first equal key.
		if (name == ResourceStrings2.GetString(-923367644))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923367644));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Cyclic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923594836)
			});
			rule.SetTag(string.Empty);
			return rule;
		}
		// The fifth Cyclic branch is built like the others, with a single entry and an empty tag.
		// It returns at once, so no later key is fetched or compared once this one matches.
		if (name == ResourceStrings2.GetString(-923517612))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923517612));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Cyclic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923594832)
			});
			rule.SetTag(string.Empty);
			return rule;
		}
		// The sixth Cyclic branch again holds a lone entry and an empty tag. Its entry string is
		// not reused by any other branch in this method.
		if (name == ResourceStrings2.GetString(-923470185))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923470185));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Cyclic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923594876)
			});
			rule.SetTag(string.Empty);
			return rule;
		}
		// This is the last of the seven Cyclic branches. After it the chain moves to Numeric
		// rules, none of which set a tag, so a rule moved between these groups would change its
		// tag behaviour.
		if (name == ResourceStrings2.GetString(-923367603))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923367603));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Cyclic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923594872)
			});
			rule.SetTag(string.Empty);
			return rule;
		}
		// Numeric rules begin here. This one registers ten strings in array order and makes no
		// SetTag call, unlike the Cyclic rules above. The position of each string in the array is
		// its position in the rule, so reordering entries changes which slot each string fills.
		if (name == ResourceStrings2.GetString(-923470180))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923470180));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Numeric);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923594852),
				ResourceStrings2.GetString(-923594911),
				ResourceStrings2.GetString(-923594890),
				ResourceStrings2.GetString(-923594885),
				ResourceStrings2.GetString(-923594944),
				ResourceStrings2.GetString(-923594923),
				ResourceStrings2.GetString(-923594918),
				ResourceStrings2.GetString(-923594961),
				ResourceStrings2.GetString(-923594956),
				ResourceStrings2.GetString(-923594951)
			});
			return rule;
		}
		// This ten-entry Numeric rule has an array repeated entry for entry by the later branch
		// keyed -923470323. The two arrays are separate literals, so a change meant for both must
		// be made twice.
		if (name == ResourceStrings2.GetString(-923470231))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923470231));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Numeric);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923594994),
				ResourceStrings2.GetString(-923594989),
				ResourceStrings2.GetString(-923594984),
				ResourceStrings2.GetString(-923598611),
				ResourceStrings2.GetString(-923598606),
				ResourceStrings2.GetString(-923598649),
				ResourceStrings2.GetString(-923598644),
				ResourceStrings2.GetString(-923598639),
				ResourceStrings2.GetString(-923598682),
				ResourceStrings2.GetString(-923598677)
			});
			return rule;
		}
		// This Numeric rule has only two entries. They are the same two strings that open the
		// ten-entry list of the branch keyed -923517607, in the same order. That is the shortest
		// Numeric list in the method.
		if (name == ResourceStrings2.GetString(-923470213))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923470213));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Numeric);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923598672),
				ResourceStrings2.GetString(-923598714)
			});
			return rule;
		}
		// This is a ten-entry Numeric rule whose array reappears unchanged in the branch keyed
		// -923470005. As with the other duplicated lists, nothing ties the two copies together
		// except matching GetString integers.
		if (name == ResourceStrings2.GetString(-923470258))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923470258));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Numeric);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923598708),
				ResourceStrings2.GetString(-923598704),
				ResourceStrings2.GetString(-923598748),
				ResourceStrings2.GetString(-923598744),
				ResourceStrings2.GetString(-923598724),
				ResourceStrings2.GetString(-923598784),
				ResourceStrings2.GetString(-923598764),
				ResourceStrings2.GetString(-923598760),
				ResourceStrings2.GetString(-923598804),
				ResourceStrings2.GetString(-923598800)
			});
			return rule;
		}
		// This ten-entry Numeric rule's list is repeated exactly by the branch keyed -923469916.
		// Both branches produce decoders that differ only in the name passed to the constructor.
		if (name == ResourceStrings2.GetString(-923470256))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923470256));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Numeric);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923598844),
				ResourceStrings2.GetString(-923598840),
				ResourceStrings2.GetString(-923598820),
				ResourceStrings2.GetString(-923598368),
				ResourceStrings2.GetString(-923598348),
				ResourceStrings2.GetString(-923598344),
				ResourceStrings2.GetString(-923598388),
				ResourceStrings2.GetString(-923598384),
				ResourceStrings2.GetString(-923598428),
				ResourceStrings2.GetString(-923598424)
			});
			return rule;
		}
		// This ten-entry Numeric rule matters beyond itself. Its key string is passed to
		// SetNodeName by two Additive rules further down. Those rules also reuse these same ten
		// strings, in this order, for their values 0 through 9. Reordering this array therefore
		// breaks that position-for-value match.
		if (name == ResourceStrings2.GetString(-923470304))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923470304));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Numeric);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923598404),
				ResourceStrings2.GetString(-923598464),
				ResourceStrings2.GetString(-923598444),
				ResourceStrings2.GetString(-923598440),
				ResourceStrings2.GetString(-923598484),
				ResourceStrings2.GetString(-923598480),
				ResourceStrings2.GetString(-923598524),
				ResourceStrings2.GetString(-923598520),
				ResourceStrings2.GetString(-923598500),
				ResourceStrings2.GetString(-923598560)
			});
			return rule;
		}
		// This ten-entry Numeric rule is the fallback target: the final line of the method asks
		// for this key when nothing else matches. Its ten strings also open the longer Numeric
		// lists keyed -923469912, -923469987 and -923596577, and the first eight form the whole
		// list keyed -923470037.
		if (name == ResourceStrings2.GetString(-923517607))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923517607));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Numeric);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923598672),
				ResourceStrings2.GetString(-923598714),
				ResourceStrings2.GetString(-923598540),
				ResourceStrings2.GetString(-923598534),
				ResourceStrings2.GetString(-923598592),
				ResourceStrings2.GetString(-923598570),
				ResourceStrings2.GetString(-923598564),
				ResourceStrings2.GetString(-923598110),
				ResourceStrings2.GetString(-923598104),
				ResourceStrings2.GetString(-923598082)
			});
			return rule;
		}
		// This ten-entry Numeric rule's array is repeated verbatim by the branch keyed -923469975.
		// Editing one copy leaves the other as it was.
		if (name == ResourceStrings2.GetString(-923470274))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923470274));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Numeric);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923598140),
				ResourceStrings2.GetString(-923598135),
				ResourceStrings2.GetString(-923598114),
				ResourceStrings2.GetString(-923598173),
				ResourceStrings2.GetString(-923598168),
				ResourceStrings2.GetString(-923598147),
				ResourceStrings2.GetString(-923598206),
				ResourceStrings2.GetString(-923598185),
				ResourceStrings2.GetString(-923598180),
				ResourceStrings2.GetString(-923598239)
			});
			return rule;
		}
		// This ten-entry Numeric list is identical to the one for key -923470231. Only the
		// constructor name separates the two resulting decoders.
		if (name == ResourceStrings2.GetString(-923470323))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923470323));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Numeric);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923594994),
				ResourceStrings2.GetString(-923594989),
				ResourceStrings2.GetString(-923594984),
				ResourceStrings2.GetString(-923598611),
				ResourceStrings2.GetString(-923598606),
				ResourceStrings2.GetString(-923598649),
				ResourceStrings2.GetString(-923598644),
				ResourceStrings2.GetString(-923598639),
				ResourceStrings2.GetString(-923598682),
				ResourceStrings2.GetString(-923598677)
			});
			return rule;
		}
		// This ten-entry Numeric rule uses strings that appear in no other list in this method. It
		// follows the same pattern: SetShape, then AddNames, then return without a tag.
		if (name == ResourceStrings2.GetString(-923470312))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923470312));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Numeric);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923598218),
				ResourceStrings2.GetString(-923598214),
				ResourceStrings2.GetString(-923598258),
				ResourceStrings2.GetString(-923598254),
				ResourceStrings2.GetString(-923598298),
				ResourceStrings2.GetString(-923598294),
				ResourceStrings2.GetString(-923598274),
				ResourceStrings2.GetString(-923598334),
				ResourceStrings2.GetString(-923598314),
				ResourceStrings2.GetString(-923598310)
			});
			return rule;
		}
		// This is another ten-entry Numeric rule with its own set of strings and no tag call. It
		// has the same shape and list length as most of its neighbours.
		if (name == ResourceStrings2.GetString(-923469840))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923469840));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Numeric);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923597842),
				ResourceStrings2.GetString(-923597837),
				ResourceStrings2.GetString(-923597832),
				ResourceStrings2.GetString(-923597875),
				ResourceStrings2.GetString(-923597870),
				ResourceStrings2.GetString(-923597913),
				ResourceStrings2.GetString(-923597908),
				ResourceStrings2.GetString(-923597903),
				ResourceStrings2.GetString(-923597946),
				ResourceStrings2.GetString(-923597941)
			});
			return rule;
		}
		// This ten-entry Numeric rule has strings that no other branch shares. It is built and
		// returned without any further settings.
		if (name == ResourceStrings2.GetString(-923469887))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923469887));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Numeric);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923597936),
				ResourceStrings2.GetString(-923597979),
				ResourceStrings2.GetString(-923597974),
				ResourceStrings2.GetString(-923597953),
				ResourceStrings2.GetString(-923598012),
				ResourceStrings2.GetString(-923598007),
				ResourceStrings2.GetString(-923597986),
				ResourceStrings2.GetString(-923598045),
				ResourceStrings2.GetString(-923598040),
				ResourceStrings2.GetString(-923598019)
			});
			return rule;
		}
		// This ten-entry Numeric rule follows the same pattern. None of its entries are reused
		// elsewhere in this method, so editing it affects only this key.
		if (name == ResourceStrings2.GetString(-923469870))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923469870));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Numeric);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923598078),
				ResourceStrings2.GetString(-923598057),
				ResourceStrings2.GetString(-923598052),
				ResourceStrings2.GetString(-923597599),
				ResourceStrings2.GetString(-923597578),
				ResourceStrings2.GetString(-923597573),
				ResourceStrings2.GetString(-923597632),
				ResourceStrings2.GetString(-923597611),
				ResourceStrings2.GetString(-923597606),
				ResourceStrings2.GetString(-923597649)
			});
			return rule;
		}
		// This ten-entry Numeric rule has the same array, entry for entry, as the one keyed
		// -923470256.
		if (name == ResourceStrings2.GetString(-923469916))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923469916));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Numeric);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923598844),
				ResourceStrings2.GetString(-923598840),
				ResourceStrings2.GetString(-923598820),
				ResourceStrings2.GetString(-923598368),
				ResourceStrings2.GetString(-923598348),
				ResourceStrings2.GetString(-923598344),
				ResourceStrings2.GetString(-923598388),
				ResourceStrings2.GetString(-923598384),
				ResourceStrings2.GetString(-923598428),
				ResourceStrings2.GetString(-923598424)
			});
			return rule;
		}
		// This Numeric rule has sixteen entries. The first ten copy the list keyed -923517607. The
		// last six are the same six strings that open the Alphabetic and Symbolic lists keyed
		// -923517256, -923517190 and -923595583.
		if (name == ResourceStrings2.GetString(-923469912))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923469912));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Numeric);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923598672),
				ResourceStrings2.GetString(-923598714),
				ResourceStrings2.GetString(-923598540),
				ResourceStrings2.GetString(-923598534),
				ResourceStrings2.GetString(-923598592),
				ResourceStrings2.GetString(-923598570),
				ResourceStrings2.GetString(-923598564),
				ResourceStrings2.GetString(-923598110),
				ResourceStrings2.GetString(-923598104),
				ResourceStrings2.GetString(-923598082),
				ResourceStrings2.GetString(-923597644),
				ResourceStrings2.GetString(-923597638),
				ResourceStrings2.GetString(-923597696),
				ResourceStrings2.GetString(-923597674),
				ResourceStrings2.GetString(-923597668),
				ResourceStrings2.GetString(-923597726)
			});
			return rule;
		}
		// This ten-entry Numeric rule uses its own strings, with no tag set.
		if (name == ResourceStrings2.GetString(-923469952))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923469952));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Numeric);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923597720),
				ResourceStrings2.GetString(-923597699),
				ResourceStrings2.GetString(-923597758),
				ResourceStrings2.GetString(-923597737),
				ResourceStrings2.GetString(-923597732),
				ResourceStrings2.GetString(-923597791),
				ResourceStrings2.GetString(-923597770),
				ResourceStrings2.GetString(-923597765),
				ResourceStrings2.GetString(-923597824),
				ResourceStrings2.GetString(-923597803)
			});
			return rule;
		}
		// This is a ten-entry Numeric rule whose strings are unique to this branch. Like the other
		// Numeric rules, it leaves the tag at the constructor's value.
		if (name == ResourceStrings2.GetString(-923469930))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923469930));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Numeric);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923597798),
				ResourceStrings2.GetString(-923597330),
				ResourceStrings2.GetString(-923597326),
				ResourceStrings2.GetString(-923597370),
				ResourceStrings2.GetString(-923597366),
				ResourceStrings2.GetString(-923597346),
				ResourceStrings2.GetString(-923597406),
				ResourceStrings2.GetString(-923597386),
				ResourceStrings2.GetString(-923597382),
				ResourceStrings2.GetString(-923597426)
			});
			return rule;
		}
		// This ten-entry Numeric rule's strings are unique to it, and the build sequence is the
		// usual one.
		if (name == ResourceStrings2.GetString(-923469927))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923469927));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Numeric);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923597422),
				ResourceStrings2.GetString(-923597465),
				ResourceStrings2.GetString(-923597460),
				ResourceStrings2.GetString(-923597455),
				ResourceStrings2.GetString(-923597498),
				ResourceStrings2.GetString(-923597493),
				ResourceStrings2.GetString(-923597488),
				ResourceStrings2.GetString(-923597531),
				ResourceStrings2.GetString(-923597526),
				ResourceStrings2.GetString(-923597505)
			});
			return rule;
		}
		// This ten-entry Numeric list is identical to the one keyed -923470274. Keep the two in
		// step by hand if they are meant to match.
		if (name == ResourceStrings2.GetString(-923469975))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923469975));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Numeric);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923598140),
				ResourceStrings2.GetString(-923598135),
				ResourceStrings2.GetString(-923598114),
				ResourceStrings2.GetString(-923598173),
				ResourceStrings2.GetString(-923598168),
				ResourceStrings2.GetString(-923598147),
				ResourceStrings2.GetString(-923598206),
				ResourceStrings2.GetString(-923598185),
				ResourceStrings2.GetString(-923598180),
				ResourceStrings2.GetString(-923598239)
			});
			return rule;
		}
		// This ten-entry Numeric rule uses strings found nowhere else in this method.
		if (name == ResourceStrings2.GetString(-923469957))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923469957));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Numeric);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923597564),
				ResourceStrings2.GetString(-923597560),
				ResourceStrings2.GetString(-923597540),
				ResourceStrings2.GetString(-923597088),
				ResourceStrings2.GetString(-923597068),
				ResourceStrings2.GetString(-923597064),
				ResourceStrings2.GetString(-923597108),
				ResourceStrings2.GetString(-923597104),
				ResourceStrings2.GetString(-923597148),
				ResourceStrings2.GetString(-923597144)
			});
			return rule;
		}
		// This ten-entry Numeric list is identical to the one keyed -923470258, so a fix to either
		// list has to be copied to the other.
		if (name == ResourceStrings2.GetString(-923470005))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923470005));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Numeric);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923598708),
				ResourceStrings2.GetString(-923598704),
				ResourceStrings2.GetString(-923598748),
				ResourceStrings2.GetString(-923598744),
				ResourceStrings2.GetString(-923598724),
				ResourceStrings2.GetString(-923598784),
				ResourceStrings2.GetString(-923598764),
				ResourceStrings2.GetString(-923598760),
				ResourceStrings2.GetString(-923598804),
				ResourceStrings2.GetString(-923598800)
			});
			return rule;
		}
		// This is the longest list in the method, with sixty entries. It starts with the ten
		// strings keyed -923517607. Next come twenty-five strings that mostly follow the
		// Alphabetic list keyed -923517290, without its ninth and fifteenth entries and with one
		// extra at the end. The last twenty-five equal the list keyed -923517256 without its
		// twelfth entry.
		if (name == ResourceStrings2.GetString(-923469987))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923469987));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Numeric);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923598672),
				ResourceStrings2.GetString(-923598714),
				ResourceStrings2.GetString(-923598540),
				ResourceStrings2.GetString(-923598534),
				ResourceStrings2.GetString(-923598592),
				ResourceStrings2.GetString(-923598570),
				ResourceStrings2.GetString(-923598564),
				ResourceStrings2.GetString(-923598110),
				ResourceStrings2.GetString(-923598104),
				ResourceStrings2.GetString(-923598082),
				ResourceStrings2.GetString(-923597124),
				ResourceStrings2.GetString(-923597182),
				ResourceStrings2.GetString(-923597176),
				ResourceStrings2.GetString(-923597154),
				ResourceStrings2.GetString(-923597212),
				ResourceStrings2.GetString(-923597206),
				ResourceStrings2.GetString(-923597200),
				ResourceStrings2.GetString(-923597242),
				ResourceStrings2.GetString(-923597236),
				ResourceStrings2.GetString(-923597230),
				ResourceStrings2.GetString(-923597224),
				ResourceStrings2.GetString(-923597266),
				ResourceStrings2.GetString(-923597260),
				ResourceStrings2.GetString(-923597254),
				ResourceStrings2.GetString(-923597312),
				ResourceStrings2.GetString(-923597290),
				ResourceStrings2.GetString(-923597284),
				ResourceStrings2.GetString(-923596830),
				ResourceStrings2.GetString(-923596824),
				ResourceStrings2.GetString(-923596802),
				ResourceStrings2.GetString(-923596860),
				ResourceStrings2.GetString(-923596854),
				ResourceStrings2.GetString(-923596848),
				ResourceStrings2.GetString(-923596890),
				ResourceStrings2.GetString(-923596884),
				ResourceStrings2.GetString(-923597644),
				ResourceStrings2.GetString(-923597638),
				ResourceStrings2.GetString(-923597696),
				ResourceStrings2.GetString(-923597674),
				ResourceStrings2.GetString(-923597668),
				ResourceStrings2.GetString(-923597726),
				ResourceStrings2.GetString(-923596878),
				ResourceStrings2.GetString(-923596872),
				ResourceStrings2.GetString(-923596914),
				ResourceStrings2.GetString(-923596908),
				ResourceStrings2.GetString(-923596902),
				ResourceStrings2.GetString(-923596960),
				ResourceStrings2.GetString(-923596938),
				ResourceStrings2.GetString(-923596932),
				ResourceStrings2.GetString(-923596990),
				ResourceStrings2.GetString(-923596984),
				ResourceStrings2.GetString(-923596962),
				ResourceStrings2.GetString(-923597020),
				ResourceStrings2.GetString(-923597014),
				ResourceStrings2.GetString(-923597008),
				ResourceStrings2.GetString(-923597050),
				ResourceStrings2.GetString(-923597044),
				ResourceStrings2.GetString(-923597038),
				ResourceStrings2.GetString(-923597032),
				ResourceStrings2.GetString(-923592466)
			});
			return rule;
		}
		// This eight-entry Numeric rule is exactly the first eight strings of the list keyed
		// -923517607, in the same order. The remaining two entries of that list are left out.
		if (name == ResourceStrings2.GetString(-923470037))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923470037));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Numeric);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923598672),
				ResourceStrings2.GetString(-923598714),
				ResourceStrings2.GetString(-923598540),
				ResourceStrings2.GetString(-923598534),
				ResourceStrings2.GetString(-923598592),
				ResourceStrings2.GetString(-923598570),
				ResourceStrings2.GetString(-923598564),
				ResourceStrings2.GetString(-923598110)
			});
			return rule;
		}
		// This ten-entry Numeric rule has its own strings. It makes no other settings before
		// returning.
		if (name == ResourceStrings2.GetString(-923470017))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923470017));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Numeric);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923592460),
				ResourceStrings2.GetString(-923592455),
				ResourceStrings2.GetString(-923592498),
				ResourceStrings2.GetString(-923592493),
				ResourceStrings2.GetString(-923592488),
				ResourceStrings2.GetString(-923592531),
				ResourceStrings2.GetString(-923592526),
				ResourceStrings2.GetString(-923592569),
				ResourceStrings2.GetString(-923592564),
				ResourceStrings2.GetString(-923592559)
			});
			return rule;
		}
		// This is another ten-entry Numeric rule with unique strings and no tag.
		if (name == ResourceStrings2.GetString(-923470077))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923470077));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Numeric);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923592602),
				ResourceStrings2.GetString(-923592597),
				ResourceStrings2.GetString(-923592592),
				ResourceStrings2.GetString(-923592635),
				ResourceStrings2.GetString(-923592630),
				ResourceStrings2.GetString(-923592609),
				ResourceStrings2.GetString(-923592668),
				ResourceStrings2.GetString(-923592663),
				ResourceStrings2.GetString(-923592642),
				ResourceStrings2.GetString(-923592701)
			});
			return rule;
		}
		// This ten-entry Numeric rule's strings appear in no other list.
		if (name == ResourceStrings2.GetString(-923470059))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923470059));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Numeric);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923592696),
				ResourceStrings2.GetString(-923592676),
				ResourceStrings2.GetString(-923592222),
				ResourceStrings2.GetString(-923592216),
				ResourceStrings2.GetString(-923592194),
				ResourceStrings2.GetString(-923592254),
				ResourceStrings2.GetString(-923592234),
				ResourceStrings2.GetString(-923592230),
				ResourceStrings2.GetString(-923592274),
				ResourceStrings2.GetString(-923592270)
			});
			return rule;
		}
		// This ten-entry Numeric rule's strings are reused by the Additive rule keyed -923595153.
		// In that table, the weight n from 1 to 9 takes the entry at index n here, counting from
		// zero. That index-for-value link depends on the order of this array.
		if (name == ResourceStrings2.GetString(-923596575))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923596575));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Numeric);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923592314),
				ResourceStrings2.GetString(-923592309),
				ResourceStrings2.GetString(-923592304),
				ResourceStrings2.GetString(-923592347),
				ResourceStrings2.GetString(-923592342),
				ResourceStrings2.GetString(-923592321),
				ResourceStrings2.GetString(-923592380),
				ResourceStrings2.GetString(-923592375),
				ResourceStrings2.GetString(-923592354),
				ResourceStrings2.GetString(-923592413)
			});
			return rule;
		}
		// This ten-entry Numeric rule has unique strings and the usual shape and build order.
		if (name == ResourceStrings2.GetString(-923596555))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923596555));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Numeric);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923592408),
				ResourceStrings2.GetString(-923592387),
				ResourceStrings2.GetString(-923592446),
				ResourceStrings2.GetString(-923592425),
				ResourceStrings2.GetString(-923592420),
				ResourceStrings2.GetString(-923591967),
				ResourceStrings2.GetString(-923591946),
				ResourceStrings2.GetString(-923591941),
				ResourceStrings2.GetString(-923592000),
				ResourceStrings2.GetString(-923591979)
			});
			return rule;
		}
		// This ten-entry Numeric rule uses its own strings. It returns without a tag, like every
		// Numeric branch.
		if (name == ResourceStrings2.GetString(-923596552))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923596552));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Numeric);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923591974),
				ResourceStrings2.GetString(-923592017),
				ResourceStrings2.GetString(-923592012),
				ResourceStrings2.GetString(-923592007),
				ResourceStrings2.GetString(-923592050),
				ResourceStrings2.GetString(-923592045),
				ResourceStrings2.GetString(-923592040),
				ResourceStrings2.GetString(-923592083),
				ResourceStrings2.GetString(-923592078),
				ResourceStrings2.GetString(-923592121)
			});
			return rule;
		}
		// This is the last of the ten-entry Numeric rules with strings of their own. It returns
		// with no further settings.
		if (name == ResourceStrings2.GetString(-923596598))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923596598));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Numeric);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923592116),
				ResourceStrings2.GetString(-923592111),
				ResourceStrings2.GetString(-923592154),
				ResourceStrings2.GetString(-923592149),
				ResourceStrings2.GetString(-923592144),
				ResourceStrings2.GetString(-923592187),
				ResourceStrings2.GetString(-923592182),
				ResourceStrings2.GetString(-923592161),
				ResourceStrings2.GetString(-923591708),
				ResourceStrings2.GetString(-923591703)
			});
			return rule;
		}
		// This sixteen-entry Numeric rule is the ten strings keyed -923517607 followed by the
		// first six strings of the Alphabetic list keyed -923517290. It is the last Numeric branch
		// before the Alphabetic group.
		if (name == ResourceStrings2.GetString(-923596577))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923596577));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Numeric);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923598672),
				ResourceStrings2.GetString(-923598714),
				ResourceStrings2.GetString(-923598540),
				ResourceStrings2.GetString(-923598534),
				ResourceStrings2.GetString(-923598592),
				ResourceStrings2.GetString(-923598570),
				ResourceStrings2.GetString(-923598564),
				ResourceStrings2.GetString(-923598110),
				ResourceStrings2.GetString(-923598104),
				ResourceStrings2.GetString(-923598082),
				ResourceStrings2.GetString(-923597124),
				ResourceStrings2.GetString(-923597182),
				ResourceStrings2.GetString(-923597176),
				ResourceStrings2.GetString(-923597154),
				ResourceStrings2.GetString(-923597212),
				ResourceStrings2.GetString(-923597206)
			});
			return rule;
		}
		// Alphabetic rules start here. This one has nineteen entries and a tag of "/", built with
		// char.ToString. Most Alphabetic branches that use the "/" tag open with the same two
		// strings seen here, so they share many entries with one another.
		if (name == ResourceStrings2.GetString(-923596617))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923596617));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923591682),
				ResourceStrings2.GetString(-923591742),
				ResourceStrings2.GetString(-923591722),
				ResourceStrings2.GetString(-923591718),
				ResourceStrings2.GetString(-923591762),
				ResourceStrings2.GetString(-923591758),
				ResourceStrings2.GetString(-923591802),
				ResourceStrings2.GetString(-923591798),
				ResourceStrings2.GetString(-923591778),
				ResourceStrings2.GetString(-923591838),
				ResourceStrings2.GetString(-923591818),
				ResourceStrings2.GetString(-923591814),
				ResourceStrings2.GetString(-923591858),
				ResourceStrings2.GetString(-923591854),
				ResourceStrings2.GetString(-923591898),
				ResourceStrings2.GetString(-923591894),
				ResourceStrings2.GetString(-923591874),
				ResourceStrings2.GetString(-923591934),
				ResourceStrings2.GetString(-923591914)
			});
			// The tag comes from char.ToString, which gives a one-character string. Replacing the
			// char literal changes the tag for this rule only.
			rule.SetTag('/'.ToString());
			return rule;
		}
		// This Alphabetic rule has twenty-four entries and the "/" tag. It shares its first six
		// strings with the rule keyed -923596617 and mixes in strings used by several later "/"
		// rules.
		if (name == ResourceStrings2.GetString(-923596612))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923596612));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923591682),
				ResourceStrings2.GetString(-923591742),
				ResourceStrings2.GetString(-923591722),
				ResourceStrings2.GetString(-923591718),
				ResourceStrings2.GetString(-923591762),
				ResourceStrings2.GetString(-923591758),
				ResourceStrings2.GetString(-923591910),
				ResourceStrings2.GetString(-923591442),
				ResourceStrings2.GetString(-923591438),
				ResourceStrings2.GetString(-923591802),
				ResourceStrings2.GetString(-923591482),
				ResourceStrings2.GetString(-923591798),
				ResourceStrings2.GetString(-923591478),
				ResourceStrings2.GetString(-923591778),
				ResourceStrings2.GetString(-923591458),
				ResourceStrings2.GetString(-923591518),
				ResourceStrings2.GetString(-923591874),
				ResourceStrings2.GetString(-923591498),
				ResourceStrings2.GetString(-923591494),
				ResourceStrings2.GetString(-923591538),
				ResourceStrings2.GetString(-923591534),
				ResourceStrings2.GetString(-923591934),
				ResourceStrings2.GetString(-923591914),
				ResourceStrings2.GetString(-923591578)
			});
			rule.SetTag('/'.ToString());
			return rule;
		}
		// This Alphabetic rule has sixteen entries and the "/" tag. Most of its entries also
		// appear in the neighbouring "/" rules, only in different combinations.
		if (name == ResourceStrings2.GetString(-923596671))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923596671));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923591682),
				ResourceStrings2.GetString(-923591742),
				ResourceStrings2.GetString(-923591718),
				ResourceStrings2.GetString(-923591762),
				ResourceStrings2.GetString(-923591758),
				ResourceStrings2.GetString(-923591910),
				ResourceStrings2.GetString(-923591802),
				ResourceStrings2.GetString(-923591482),
				ResourceStrings2.GetString(-923591798),
				ResourceStrings2.GetString(-923591478),
				ResourceStrings2.GetString(-923591778),
				ResourceStrings2.GetString(-923591518),
				ResourceStrings2.GetString(-923591874),
				ResourceStrings2.GetString(-923591538),
				ResourceStrings2.GetString(-923591574),
				ResourceStrings2.GetString(-923591578)
			});
			rule.SetTag('/'.ToString());
			return rule;
		}
		// This Alphabetic rule has twenty-three entries and the "/" tag, drawn from the same pool
		// of strings as the other "/" rules. Order here is significant because AddNames receives
		// the array as written.
		if (name == ResourceStrings2.GetString(-923596649))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923596649));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923591682),
				ResourceStrings2.GetString(-923591742),
				ResourceStrings2.GetString(-923591722),
				ResourceStrings2.GetString(-923591718),
				ResourceStrings2.GetString(-923591758),
				ResourceStrings2.GetString(-923591910),
				ResourceStrings2.GetString(-923591762),
				ResourceStrings2.GetString(-923591442),
				ResourceStrings2.GetString(-923591438),
				ResourceStrings2.GetString(-923591802),
				ResourceStrings2.GetString(-923591798),
				ResourceStrings2.GetString(-923591778),
				ResourceStrings2.GetString(-923591518),
				ResourceStrings2.GetString(-923591874),
				ResourceStrings2.GetString(-923591498),
				ResourceStrings2.GetString(-923591494),
				ResourceStrings2.GetString(-923591538),
				ResourceStrings2.GetString(-923591914),
				ResourceStrings2.GetString(-923591478),
				ResourceStrings2.GetString(-923591458),
				ResourceStrings2.GetString(-923591934),
				ResourceStrings2.GetString(-923591534),
				ResourceStrings2.GetString(-923591578)
			});
			rule.SetTag('/'.ToString());
			return rule;
		}
		// This Alphabetic rule has twelve entries and uses the "、" character as its tag instead of
		// "/". Its strings are not shared with the "/" group.
		if (name == ResourceStrings2.GetString(-923596644))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923596644));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923591554),
				ResourceStrings2.GetString(-923591614),
				ResourceStrings2.GetString(-923591594),
				ResourceStrings2.GetString(-923591590),
				ResourceStrings2.GetString(-923591634),
				ResourceStrings2.GetString(-923591630),
				ResourceStrings2.GetString(-923591674),
				ResourceStrings2.GetString(-923591670),
				ResourceStrings2.GetString(-923591650),
				ResourceStrings2.GetString(-923591198),
				ResourceStrings2.GetString(-923591178),
				ResourceStrings2.GetString(-923591174)
			});
			// The tag here is built from a non-ASCII char literal. Saving this source file in an
			// encoding that cannot hold that character would change the tag.
			rule.SetTag('、'.ToString());
			return rule;
		}
		// This ten-entry Alphabetic rule also has the "、" tag and uses strings of its own.
		if (name == ResourceStrings2.GetString(-923596685))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923596685));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923591218),
				ResourceStrings2.GetString(-923591214),
				ResourceStrings2.GetString(-923591258),
				ResourceStrings2.GetString(-923591254),
				ResourceStrings2.GetString(-923591234),
				ResourceStrings2.GetString(-923591294),
				ResourceStrings2.GetString(-923591274),
				ResourceStrings2.GetString(-923591270),
				ResourceStrings2.GetString(-923591314),
				ResourceStrings2.GetString(-923591310)
			});
			rule.SetTag('、'.ToString());
			return rule;
		}
		// This Alphabetic rule has nineteen entries and the "/" tag, again drawn from the shared
		// "/" pool.
		if (name == ResourceStrings2.GetString(-923596725))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923596725));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923591682),
				ResourceStrings2.GetString(-923591742),
				ResourceStrings2.GetString(-923591718),
				ResourceStrings2.GetString(-923591762),
				ResourceStrings2.GetString(-923591758),
				ResourceStrings2.GetString(-923591910),
				ResourceStrings2.GetString(-923591442),
				ResourceStrings2.GetString(-923591802),
				ResourceStrings2.GetString(-923591798),
				ResourceStrings2.GetString(-923591478),
				ResourceStrings2.GetString(-923591778),
				ResourceStrings2.GetString(-923591458),
				ResourceStrings2.GetString(-923591518),
				ResourceStrings2.GetString(-923591874),
				ResourceStrings2.GetString(-923591494),
				ResourceStrings2.GetString(-923591538),
				ResourceStrings2.GetString(-923591934),
				ResourceStrings2.GetString(-923591574),
				ResourceStrings2.GetString(-923591914)
			});
			rule.SetTag('/'.ToString());
			return rule;
		}
		// This twenty-six-entry Alphabetic rule uses the "．" character as its tag. The rule keyed
		// -923596748 that follows has the same length and the same tag.
		if (name == ResourceStrings2.GetString(-923596720))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923596720));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923591354),
				ResourceStrings2.GetString(-923591350),
				ResourceStrings2.GetString(-923591330),
				ResourceStrings2.GetString(-923591390),
				ResourceStrings2.GetString(-923591370),
				ResourceStrings2.GetString(-923591366),
				ResourceStrings2.GetString(-923591410),
				ResourceStrings2.GetString(-923591406),
				ResourceStrings2.GetString(-923590938),
				ResourceStrings2.GetString(-923590934),
				ResourceStrings2.GetString(-923590914),
				ResourceStrings2.GetString(-923590974),
				ResourceStrings2.GetString(-923590954),
				ResourceStrings2.GetString(-923590950),
				ResourceStrings2.GetString(-923590994),
				ResourceStrings2.GetString(-923590990),
				ResourceStrings2.GetString(-923591034),
				ResourceStrings2.GetString(-923591030),
				ResourceStrings2.GetString(-923591010),
				ResourceStrings2.GetString(-923591070),
				ResourceStrings2.GetString(-923591050),
				ResourceStrings2.GetString(-923591046),
				ResourceStrings2.GetString(-923591090),
				ResourceStrings2.GetString(-923591086),
				ResourceStrings2.GetString(-923591130),
				ResourceStrings2.GetString(-923591126)
			});
			// This tag is a full-width char. It is a different character from the ASCII "." and
			// compares unequal to it.
			rule.SetTag('．'.ToString());
			return rule;
		}
		// This twenty-six-entry Alphabetic rule has the "．" tag and its own strings. Its last
		// entry comes from a different part of the resource range than the rest.
		if (name == ResourceStrings2.GetString(-923596748))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923596748));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923591106),
				ResourceStrings2.GetString(-923591166),
				ResourceStrings2.GetString(-923591146),
				ResourceStrings2.GetString(-923591142),
				ResourceStrings2.GetString(-923590674),
				ResourceStrings2.GetString(-923590670),
				ResourceStrings2.GetString(-923590714),
				ResourceStrings2.GetString(-923590710),
				ResourceStrings2.GetString(-923590690),
				ResourceStrings2.GetString(-923590750),
				ResourceStrings2.GetString(-923590730),
				ResourceStrings2.GetString(-923590726),
				ResourceStrings2.GetString(-923590770),
				ResourceStrings2.GetString(-923590766),
				ResourceStrings2.GetString(-923590810),
				ResourceStrings2.GetString(-923590806),
				ResourceStrings2.GetString(-923590786),
				ResourceStrings2.GetString(-923590846),
				ResourceStrings2.GetString(-923590826),
				ResourceStrings2.GetString(-923590822),
				ResourceStrings2.GetString(-923590866),
				ResourceStrings2.GetString(-923590862),
				ResourceStrings2.GetString(-923590906),
				ResourceStrings2.GetString(-923590902),
				ResourceStrings2.GetString(-923590882),
				ResourceStrings2.GetString(-923594526)
			});
			rule.SetTag('．'.ToString());
			return rule;
		}
		// This Alphabetic rule has nineteen entries and the "/" tag. It equals the list keyed
		// -923596320 with one extra string inserted before that list's last two entries.
		if (name == ResourceStrings2.GetString(-923596792))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923596792));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923591682),
				ResourceStrings2.GetString(-923591742),
				ResourceStrings2.GetString(-923591718),
				ResourceStrings2.GetString(-923591762),
				ResourceStrings2.GetString(-923591758),
				ResourceStrings2.GetString(-923591910),
				ResourceStrings2.GetString(-923591442),
				ResourceStrings2.GetString(-923591802),
				ResourceStrings2.GetString(-923591798),
				ResourceStrings2.GetString(-923591478),
				ResourceStrings2.GetString(-923591778),
				ResourceStrings2.GetString(-923591518),
				ResourceStrings2.GetString(-923591874),
				ResourceStrings2.GetString(-923591494),
				ResourceStrings2.GetString(-923591538),
				ResourceStrings2.GetString(-923591534),
				ResourceStrings2.GetString(-923591934),
				ResourceStrings2.GetString(-923591914),
				ResourceStrings2.GetString(-923591578)
			});
			rule.SetTag('/'.ToString());
			return rule;
		}
		// This Alphabetic rule has twenty entries in its array and the "/" tag, built from the
		// shared "/" pool.
		if (name == ResourceStrings2.GetString(-923596772))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923596772));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923591682),
				ResourceStrings2.GetString(-923591722),
				ResourceStrings2.GetString(-923591742),
				ResourceStrings2.GetString(-923591722),
				ResourceStrings2.GetString(-923591718),
				ResourceStrings2.GetString(-923591762),
				ResourceStrings2.GetString(-923591758),
				ResourceStrings2.GetString(-923591910),
				ResourceStrings2.GetString(-923591442),
				ResourceStrings2.GetString(-923591802),
				ResourceStrings2.GetString(-923591482),
				ResourceStrings2.GetString(-923591798),
				ResourceStrings2.GetString(-923591478),
				ResourceStrings2.GetString(-923591778),
				ResourceStrings2.GetString(-923591458),
				ResourceStrings2.GetString(-923591874),
				ResourceStrings2.GetString(-923591538),
				ResourceStrings2.GetString(-923591534),
				ResourceStrings2.GetString(-923591574),
				ResourceStrings2.GetString(-923591578)
			});
			rule.SetTag('/'.ToString());
			return rule;
		}
		// This eighteen-entry Alphabetic rule has the "/" tag. Its array is identical, entry for
		// entry, to the one keyed -923596443.
		if (name == ResourceStrings2.GetString(-923596320))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923596320));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923591682),
				ResourceStrings2.GetString(-923591742),
				ResourceStrings2.GetString(-923591718),
				ResourceStrings2.GetString(-923591762),
				ResourceStrings2.GetString(-923591758),
				ResourceStrings2.GetString(-923591910),
				ResourceStrings2.GetString(-923591442),
				ResourceStrings2.GetString(-923591802),
				ResourceStrings2.GetString(-923591798),
				ResourceStrings2.GetString(-923591478),
				ResourceStrings2.GetString(-923591778),
				ResourceStrings2.GetString(-923591518),
				ResourceStrings2.GetString(-923591874),
				ResourceStrings2.GetString(-923591494),
				ResourceStrings2.GetString(-923591538),
				ResourceStrings2.GetString(-923591534),
				ResourceStrings2.GetString(-923591914),
				ResourceStrings2.GetString(-923591578)
			});
			rule.SetTag('/'.ToString());
			return rule;
		}
		// This seventeen-entry Alphabetic rule with the "/" tag is the only "/" rule that does not
		// open with the usual first string. It starts instead with a string that other rules place
		// third.
		if (name == ResourceStrings2.GetString(-923596302))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923596302));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923591722),
				ResourceStrings2.GetString(-923591742),
				ResourceStrings2.GetString(-923591718),
				ResourceStrings2.GetString(-923591762),
				ResourceStrings2.GetString(-923591758),
				ResourceStrings2.GetString(-923591910),
				ResourceStrings2.GetString(-923591442),
				ResourceStrings2.GetString(-923591802),
				ResourceStrings2.GetString(-923591798),
				ResourceStrings2.GetString(-923591478),
				ResourceStrings2.GetString(-923591778),
				ResourceStrings2.GetString(-923591458),
				ResourceStrings2.GetString(-923591518),
				ResourceStrings2.GetString(-923591874),
				ResourceStrings2.GetString(-923591494),
				ResourceStrings2.GetString(-923591538),
				ResourceStrings2.GetString(-923591914)
			});
			rule.SetTag('/'.ToString());
			return rule;
		}
		// This thirty-three-entry Alphabetic rule makes no SetTag call, so its tag is left at the
		// constructor's value. Its strings are its own.
		if (name == ResourceStrings2.GetString(-923596347))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923596347));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923594506),
				ResourceStrings2.GetString(-923594501),
				ResourceStrings2.GetString(-923594560),
				ResourceStrings2.GetString(-923594539),
				ResourceStrings2.GetString(-923594534),
				ResourceStrings2.GetString(-923594577),
				ResourceStrings2.GetString(-923594572),
				ResourceStrings2.GetString(-923594567),
				ResourceStrings2.GetString(-923594610),
				ResourceStrings2.GetString(-923594605),
				ResourceStrings2.GetString(-923594600),
				ResourceStrings2.GetString(-923594643),
				ResourceStrings2.GetString(-923594638),
				ResourceStrings2.GetString(-923594681),
				ResourceStrings2.GetString(-923594676),
				ResourceStrings2.GetString(-923594671),
				ResourceStrings2.GetString(-923594714),
				ResourceStrings2.GetString(-923594709),
				ResourceStrings2.GetString(-923594704),
				ResourceStrings2.GetString(-923594747),
				ResourceStrings2.GetString(-923594742),
				ResourceStrings2.GetString(-923594721),
				ResourceStrings2.GetString(-923594268),
				ResourceStrings2.GetString(-923594263),
				ResourceStrings2.GetString(-923594242),
				ResourceStrings2.GetString(-923594301),
				ResourceStrings2.GetString(-923594296),
				ResourceStrings2.GetString(-923594275),
				ResourceStrings2.GetString(-923594334),
				ResourceStrings2.GetString(-923594313),
				ResourceStrings2.GetString(-923594308),
				ResourceStrings2.GetString(-923594367),
				ResourceStrings2.GetString(-923594346)
			});
			return rule;
		}
		// This forty-eight-entry Alphabetic rule has the "、" tag. The rule keyed -923596380 uses
		// forty-six of these same strings in a different order.
		if (name == ResourceStrings2.GetString(-923596343))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923596343));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923594341),
				ResourceStrings2.GetString(-923594385),
				ResourceStrings2.GetString(-923594381),
				ResourceStrings2.GetString(-923594425),
				ResourceStrings2.GetString(-923594421),
				ResourceStrings2.GetString(-923594401),
				ResourceStrings2.GetString(-923594461),
				ResourceStrings2.GetString(-923594441),
				ResourceStrings2.GetString(-923594437),
				ResourceStrings2.GetString(-923594481),
				ResourceStrings2.GetString(-923594477),
				ResourceStrings2.GetString(-923594009),
				ResourceStrings2.GetString(-923594005),
				ResourceStrings2.GetString(-923593985),
				ResourceStrings2.GetString(-923594045),
				ResourceStrings2.GetString(-923594025),
				ResourceStrings2.GetString(-923594021),
				ResourceStrings2.GetString(-923594065),
				ResourceStrings2.GetString(-923594061),
				ResourceStrings2.GetString(-923594105),
				ResourceStrings2.GetString(-923594101),
				ResourceStrings2.GetString(-923594081),
				ResourceStrings2.GetString(-923594141),
				ResourceStrings2.GetString(-923594121),
				ResourceStrings2.GetString(-923594117),
				ResourceStrings2.GetString(-923594161),
				ResourceStrings2.GetString(-923594157),
				ResourceStrings2.GetString(-923594201),
				ResourceStrings2.GetString(-923594197),
				ResourceStrings2.GetString(-923594177),
				ResourceStrings2.GetString(-923594237),
				ResourceStrings2.GetString(-923594217),
				ResourceStrings2.GetString(-923594213),
				ResourceStrings2.GetString(-923593745),
				ResourceStrings2.GetString(-923593741),
				ResourceStrings2.GetString(-923593785),
				ResourceStrings2.GetString(-923593781),
				ResourceStrings2.GetString(-923593761),
				ResourceStrings2.GetString(-923593821),
				ResourceStrings2.GetString(-923593801),
				ResourceStrings2.GetString(-923593797),
				ResourceStrings2.GetString(-923593841),
				ResourceStrings2.GetString(-923593837),
				ResourceStrings2.GetString(-923593881),
				ResourceStrings2.GetString(-923593877),
				ResourceStrings2.GetString(-923593857),
				ResourceStrings2.GetString(-923593917),
				ResourceStrings2.GetString(-923593897)
			});
			rule.SetTag('、'.ToString());
			return rule;
		}
		// This forty-six-entry Alphabetic rule has the "、" tag. Every entry also appears in the
		// list keyed -923596343, but the order is different and two of that list's strings are
		// absent. Because order is what AddNames receives, the two rules are distinct despite
		// sharing strings.
		if (name == ResourceStrings2.GetString(-923596380))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923596380));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923593785),
				ResourceStrings2.GetString(-923594341),
				ResourceStrings2.GetString(-923594121),
				ResourceStrings2.GetString(-923593745),
				ResourceStrings2.GetString(-923594157),
				ResourceStrings2.GetString(-923593985),
				ResourceStrings2.GetString(-923593761),
				ResourceStrings2.GetString(-923594201),
				ResourceStrings2.GetString(-923594237),
				ResourceStrings2.GetString(-923594213),
				ResourceStrings2.GetString(-923593781),
				ResourceStrings2.GetString(-923593841),
				ResourceStrings2.GetString(-923593917),
				ResourceStrings2.GetString(-923593857),
				ResourceStrings2.GetString(-923594065),
				ResourceStrings2.GetString(-923594025),
				ResourceStrings2.GetString(-923594441),
				ResourceStrings2.GetString(-923594061),
				ResourceStrings2.GetString(-923593741),
				ResourceStrings2.GetString(-923594461),
				ResourceStrings2.GetString(-923594101),
				ResourceStrings2.GetString(-923594425),
				ResourceStrings2.GetString(-923594481),
				ResourceStrings2.GetString(-923594105),
				ResourceStrings2.GetString(-923594161),
				ResourceStrings2.GetString(-923594381),
				ResourceStrings2.GetString(-923593881),
				ResourceStrings2.GetString(-923594217),
				ResourceStrings2.GetString(-923594401),
				ResourceStrings2.GetString(-923594421),
				ResourceStrings2.GetString(-923594177),
				ResourceStrings2.GetString(-923593797),
				ResourceStrings2.GetString(-923594141),
				ResourceStrings2.GetString(-923593801),
				ResourceStrings2.GetString(-923593877),
				ResourceStrings2.GetString(-923594197),
				ResourceStrings2.GetString(-923593821),
				ResourceStrings2.GetString(-923594045),
				ResourceStrings2.GetString(-923594081),
				ResourceStrings2.GetString(-923594437),
				ResourceStrings2.GetString(-923594477),
				ResourceStrings2.GetString(-923594021),
				ResourceStrings2.GetString(-923594385),
				ResourceStrings2.GetString(-923594005),
				ResourceStrings2.GetString(-923594009),
				ResourceStrings2.GetString(-923593897)
			});
			rule.SetTag('、'.ToString());
			return rule;
		}
		// This twenty-one-entry Alphabetic rule has the "/" tag. It includes two strings, at the
		// fifth and thirteenth positions, that few other "/" rules use.
		if (name == ResourceStrings2.GetString(-923596363))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923596363));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923591682),
				ResourceStrings2.GetString(-923591742),
				ResourceStrings2.GetString(-923591722),
				ResourceStrings2.GetString(-923591718),
				ResourceStrings2.GetString(-923593893),
				ResourceStrings2.GetString(-923591762),
				ResourceStrings2.GetString(-923591758),
				ResourceStrings2.GetString(-923591910),
				ResourceStrings2.GetString(-923591442),
				ResourceStrings2.GetString(-923591802),
				ResourceStrings2.GetString(-923591798),
				ResourceStrings2.GetString(-923591478),
				ResourceStrings2.GetString(-923593937),
				ResourceStrings2.GetString(-923591778),
				ResourceStrings2.GetString(-923591518),
				ResourceStrings2.GetString(-923591874),
				ResourceStrings2.GetString(-923591494),
				ResourceStrings2.GetString(-923591538),
				ResourceStrings2.GetString(-923591534),
				ResourceStrings2.GetString(-923591914),
				ResourceStrings2.GetString(-923591578)
			});
			rule.SetTag('/'.ToString());
			return rule;
		}
		// This forty-eight-entry Alphabetic rule has the "、" tag. The rule keyed -923596396 reuses
		// forty-six of these strings in a different order, ending with the same last entry.
		if (name == ResourceStrings2.GetString(-923596359))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923596359));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923593933),
				ResourceStrings2.GetString(-923593977),
				ResourceStrings2.GetString(-923593973),
				ResourceStrings2.GetString(-923593953),
				ResourceStrings2.GetString(-923593501),
				ResourceStrings2.GetString(-923593481),
				ResourceStrings2.GetString(-923593477),
				ResourceStrings2.GetString(-923593521),
				ResourceStrings2.GetString(-923593517),
				ResourceStrings2.GetString(-923593561),
				ResourceStrings2.GetString(-923593557),
				ResourceStrings2.GetString(-923593537),
				ResourceStrings2.GetString(-923593597),
				ResourceStrings2.GetString(-923593577),
				ResourceStrings2.GetString(-923593573),
				ResourceStrings2.GetString(-923593617),
				ResourceStrings2.GetString(-923593613),
				ResourceStrings2.GetString(-923593657),
				ResourceStrings2.GetString(-923593653),
				ResourceStrings2.GetString(-923593633),
				ResourceStrings2.GetString(-923593693),
				ResourceStrings2.GetString(-923593673),
				ResourceStrings2.GetString(-923593669),
				ResourceStrings2.GetString(-923593713),
				ResourceStrings2.GetString(-923593709),
				ResourceStrings2.GetString(-923593241),
				ResourceStrings2.GetString(-923593237),
				ResourceStrings2.GetString(-923593217),
				ResourceStrings2.GetString(-923593277),
				ResourceStrings2.GetString(-923593257),
				ResourceStrings2.GetString(-923593253),
				ResourceStrings2.GetString(-923593297),
				ResourceStrings2.GetString(-923593293),
				ResourceStrings2.GetString(-923593337),
				ResourceStrings2.GetString(-923593333),
				ResourceStrings2.GetString(-923593313),
				ResourceStrings2.GetString(-923593373),
				ResourceStrings2.GetString(-923593353),
				ResourceStrings2.GetString(-923593349),
				ResourceStrings2.GetString(-923593393),
				ResourceStrings2.GetString(-923593389),
				ResourceStrings2.GetString(-923593433),
				ResourceStrings2.GetString(-923593429),
				ResourceStrings2.GetString(-923593409),
				ResourceStrings2.GetString(-923593469),
				ResourceStrings2.GetString(-923593449),
				ResourceStrings2.GetString(-923593445),
				ResourceStrings2.GetString(-923592977)
			});
			rule.SetTag('、'.ToString());
			return rule;
		}
		// This forty-six-entry Alphabetic rule has the "、" tag. Every string here also appears in
		// the list keyed -923596359, reordered and with two of that list's entries left out.
		if (name == ResourceStrings2.GetString(-923596396))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923596396));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923593313),
				ResourceStrings2.GetString(-923593933),
				ResourceStrings2.GetString(-923593713),
				ResourceStrings2.GetString(-923593337),
				ResourceStrings2.GetString(-923593237),
				ResourceStrings2.GetString(-923593577),
				ResourceStrings2.GetString(-923593353),
				ResourceStrings2.GetString(-923593217),
				ResourceStrings2.GetString(-923593253),
				ResourceStrings2.GetString(-923593293),
				ResourceStrings2.GetString(-923593373),
				ResourceStrings2.GetString(-923593433),
				ResourceStrings2.GetString(-923593445),
				ResourceStrings2.GetString(-923593449),
				ResourceStrings2.GetString(-923593657),
				ResourceStrings2.GetString(-923593617),
				ResourceStrings2.GetString(-923593521),
				ResourceStrings2.GetString(-923593653),
				ResourceStrings2.GetString(-923593333),
				ResourceStrings2.GetString(-923593477),
				ResourceStrings2.GetString(-923593693),
				ResourceStrings2.GetString(-923593953),
				ResourceStrings2.GetString(-923593561),
				ResourceStrings2.GetString(-923593633),
				ResourceStrings2.GetString(-923593241),
				ResourceStrings2.GetString(-923593973),
				ResourceStrings2.GetString(-923593409),
				ResourceStrings2.GetString(-923593297),
				ResourceStrings2.GetString(-923593481),
				ResourceStrings2.GetString(-923593501),
				ResourceStrings2.GetString(-923593257),
				ResourceStrings2.GetString(-923593389),
				ResourceStrings2.GetString(-923593669),
				ResourceStrings2.GetString(-923593393),
				ResourceStrings2.GetString(-923593469),
				ResourceStrings2.GetString(-923593277),
				ResourceStrings2.GetString(-923593349),
				ResourceStrings2.GetString(-923593573),
				ResourceStrings2.GetString(-923593673),
				ResourceStrings2.GetString(-923593517),
				ResourceStrings2.GetString(-923593557),
				ResourceStrings2.GetString(-923593613),
				ResourceStrings2.GetString(-923593977),
				ResourceStrings2.GetString(-923593597),
				ResourceStrings2.GetString(-923593537),
				ResourceStrings2.GetString(-923592977)
			});
			rule.SetTag('、'.ToString());
			return rule;
		}
		// This eighteen-entry Alphabetic rule with the "/" tag is identical in content and order
		// to the list keyed -923596320.
		if (name == ResourceStrings2.GetString(-923596443))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923596443));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923591682),
				ResourceStrings2.GetString(-923591742),
				ResourceStrings2.GetString(-923591718),
				ResourceStrings2.GetString(-923591762),
				ResourceStrings2.GetString(-923591758),
				ResourceStrings2.GetString(-923591910),
				ResourceStrings2.GetString(-923591442),
				ResourceStrings2.GetString(-923591802),
				ResourceStrings2.GetString(-923591798),
				ResourceStrings2.GetString(-923591478),
				ResourceStrings2.GetString(-923591778),
				ResourceStrings2.GetString(-923591518),
				ResourceStrings2.GetString(-923591874),
				ResourceStrings2.GetString(-923591494),
				ResourceStrings2.GetString(-923591538),
				ResourceStrings2.GetString(-923591534),
				ResourceStrings2.GetString(-923591914),
				ResourceStrings2.GetString(-923591578)
			});
			rule.SetTag('/'.ToString());
			return rule;
		}
		// This eighteen-entry Alphabetic rule has the "/" tag. It ends one string earlier than the
		// previous rule but adds a string after its eighth entry.
		if (name == ResourceStrings2.GetString(-923596440))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923596440));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923591682),
				ResourceStrings2.GetString(-923591742),
				ResourceStrings2.GetString(-923591718),
				ResourceStrings2.GetString(-923591762),
				ResourceStrings2.GetString(-923591758),
				ResourceStrings2.GetString(-923591910),
				ResourceStrings2.GetString(-923591442),
				ResourceStrings2.GetString(-923591802),
				ResourceStrings2.GetString(-923591482),
				ResourceStrings2.GetString(-923591798),
				ResourceStrings2.GetString(-923591478),
				ResourceStrings2.GetString(-923591778),
				ResourceStrings2.GetString(-923591518),
				ResourceStrings2.GetString(-923591874),
				ResourceStrings2.GetString(-923591494),
				ResourceStrings2.GetString(-923591538),
				ResourceStrings2.GetString(-923591534),
				ResourceStrings2.GetString(-923591914)
			});
			rule.SetTag('/'.ToString());
			return rule;
		}
		// This fifteen-entry Alphabetic rule has the "/" tag and is one of the shorter "/" lists.
		if (name == ResourceStrings2.GetString(-923596422))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923596422));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923591682),
				ResourceStrings2.GetString(-923591742),
				ResourceStrings2.GetString(-923591718),
				ResourceStrings2.GetString(-923591762),
				ResourceStrings2.GetString(-923591758),
				ResourceStrings2.GetString(-923591910),
				ResourceStrings2.GetString(-923591442),
				ResourceStrings2.GetString(-923591802),
				ResourceStrings2.GetString(-923591798),
				ResourceStrings2.GetString(-923591478),
				ResourceStrings2.GetString(-923591778),
				ResourceStrings2.GetString(-923591458),
				ResourceStrings2.GetString(-923591518),
				ResourceStrings2.GetString(-923591914),
				ResourceStrings2.GetString(-923591578)
			});
			rule.SetTag('/'.ToString());
			return rule;
		}
		// This fourteen-entry Alphabetic rule has no SetTag call and uses strings unique to it.
		if (name == ResourceStrings2.GetString(-923596466))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923596466));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923592973),
				ResourceStrings2.GetString(-923593017),
				ResourceStrings2.GetString(-923593013),
				ResourceStrings2.GetString(-923592993),
				ResourceStrings2.GetString(-923593053),
				ResourceStrings2.GetString(-923593033),
				ResourceStrings2.GetString(-923593029),
				ResourceStrings2.GetString(-923593073),
				ResourceStrings2.GetString(-923593069),
				ResourceStrings2.GetString(-923593113),
				ResourceStrings2.GetString(-923593109),
				ResourceStrings2.GetString(-923593089),
				ResourceStrings2.GetString(-923593149),
				ResourceStrings2.GetString(-923593129)
			});
			return rule;
		}
		// This fourteen-entry Alphabetic rule has no tag call. Its strings do not overlap with the
		// previous rule's, although the two lists have the same length.
		if (name == ResourceStrings2.GetString(-923596505))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923596505));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923593125),
				ResourceStrings2.GetString(-923593169),
				ResourceStrings2.GetString(-923593165),
				ResourceStrings2.GetString(-923593209),
				ResourceStrings2.GetString(-923593205),
				ResourceStrings2.GetString(-923593185),
				ResourceStrings2.GetString(-923592733),
				ResourceStrings2.GetString(-923592713),
				ResourceStrings2.GetString(-923592709),
				ResourceStrings2.GetString(-923592753),
				ResourceStrings2.GetString(-923592749),
				ResourceStrings2.GetString(-923592793),
				ResourceStrings2.GetString(-923592789),
				ResourceStrings2.GetString(-923592769)
			});
			return rule;
		}
		// This thirteen-entry Alphabetic rule has the "/" tag and is the shortest "/" list in the
		// method.
		if (name == ResourceStrings2.GetString(-923596495))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923596495));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923591682),
				ResourceStrings2.GetString(-923591742),
				ResourceStrings2.GetString(-923591718),
				ResourceStrings2.GetString(-923591762),
				ResourceStrings2.GetString(-923591758),
				ResourceStrings2.GetString(-923591910),
				ResourceStrings2.GetString(-923591802),
				ResourceStrings2.GetString(-923591798),
				ResourceStrings2.GetString(-923591478),
				ResourceStrings2.GetString(-923591778),
				ResourceStrings2.GetString(-923591458),
				ResourceStrings2.GetString(-923591518),
				ResourceStrings2.GetString(-923591874)
			});
			rule.SetTag('/'.ToString());
			return rule;
		}
		// This twenty-six-entry Alphabetic rule has no tag. The same array appears in the
		// Alphabetic rule keyed -923517190 and the Symbolic rule keyed -923595583, so the three
		// rules differ only in name and shape. Its strings also supply the Additive tables keyed
		// -923595102 and -923517696.
		if (name == ResourceStrings2.GetString(-923517256))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923517256));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923597644),
				ResourceStrings2.GetString(-923597638),
				ResourceStrings2.GetString(-923597696),
				ResourceStrings2.GetString(-923597674),
				ResourceStrings2.GetString(-923597668),
				ResourceStrings2.GetString(-923597726),
				ResourceStrings2.GetString(-923596878),
				ResourceStrings2.GetString(-923596872),
				ResourceStrings2.GetString(-923596914),
				ResourceStrings2.GetString(-923596908),
				ResourceStrings2.GetString(-923596902),
				ResourceStrings2.GetString(-923592829),
				ResourceStrings2.GetString(-923596960),
				ResourceStrings2.GetString(-923596938),
				ResourceStrings2.GetString(-923596932),
				ResourceStrings2.GetString(-923596990),
				ResourceStrings2.GetString(-923596984),
				ResourceStrings2.GetString(-923596962),
				ResourceStrings2.GetString(-923597020),
				ResourceStrings2.GetString(-923597014),
				ResourceStrings2.GetString(-923597008),
				ResourceStrings2.GetString(-923597050),
				ResourceStrings2.GetString(-923597044),
				ResourceStrings2.GetString(-923597038),
				ResourceStrings2.GetString(-923597032),
				ResourceStrings2.GetString(-923592466)
			});
			return rule;
		}
		// This thirty-two-entry Alphabetic rule uses ")" as its tag. The ")" rules that follow all
		// open with the same four strings, and the later tagless group starting at key -923595791
		// has list lengths matching this group one for one.
		if (name == ResourceStrings2.GetString(-923596540))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923596540));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923592823),
				ResourceStrings2.GetString(-923592802),
				ResourceStrings2.GetString(-923592861),
				ResourceStrings2.GetString(-923592856),
				ResourceStrings2.GetString(-923592835),
				ResourceStrings2.GetString(-923592894),
				ResourceStrings2.GetString(-923592873),
				ResourceStrings2.GetString(-923592868),
				ResourceStrings2.GetString(-923592927),
				ResourceStrings2.GetString(-923592906),
				ResourceStrings2.GetString(-923592901),
				ResourceStrings2.GetString(-923592960),
				ResourceStrings2.GetString(-923592939),
				ResourceStrings2.GetString(-923592934),
				ResourceStrings2.GetString(-923588369),
				ResourceStrings2.GetString(-923588364),
				ResourceStrings2.GetString(-923588359),
				ResourceStrings2.GetString(-923588402),
				ResourceStrings2.GetString(-923588397),
				ResourceStrings2.GetString(-923588392),
				ResourceStrings2.GetString(-923588435),
				ResourceStrings2.GetString(-923588430),
				ResourceStrings2.GetString(-923588473),
				ResourceStrings2.GetString(-923588468),
				ResourceStrings2.GetString(-923588463),
				ResourceStrings2.GetString(-923588506),
				ResourceStrings2.GetString(-923588501),
				ResourceStrings2.GetString(-923588496),
				ResourceStrings2.GetString(-923588539),
				ResourceStrings2.GetString(-923588534),
				ResourceStrings2.GetString(-923588513),
				ResourceStrings2.GetString(-923588572)
			});
			rule.SetTag(')'.ToString());
			return rule;
		}
		// This thirty-entry Alphabetic rule has the ")" tag. It keeps most of the previous list
		// but drops some entries and adds a few others.
		if (name == ResourceStrings2.GetString(-923596516))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923596516));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923592823),
				ResourceStrings2.GetString(-923592802),
				ResourceStrings2.GetString(-923592861),
				ResourceStrings2.GetString(-923592856),
				ResourceStrings2.GetString(-923592835),
				ResourceStrings2.GetString(-923592894),
				ResourceStrings2.GetString(-923592868),
				ResourceStrings2.GetString(-923592927),
				ResourceStrings2.GetString(-923588567),
				ResourceStrings2.GetString(-923592901),
				ResourceStrings2.GetString(-923592960),
				ResourceStrings2.GetString(-923592939),
				ResourceStrings2.GetString(-923592934),
				ResourceStrings2.GetString(-923588369),
				ResourceStrings2.GetString(-923588364),
				ResourceStrings2.GetString(-923588359),
				ResourceStrings2.GetString(-923588402),
				ResourceStrings2.GetString(-923588397),
				ResourceStrings2.GetString(-923588392),
				ResourceStrings2.GetString(-923588435),
				ResourceStrings2.GetString(-923588473),
				ResourceStrings2.GetString(-923588468),
				ResourceStrings2.GetString(-923588463),
				ResourceStrings2.GetString(-923588506),
				ResourceStrings2.GetString(-923588501),
				ResourceStrings2.GetString(-923588546),
				ResourceStrings2.GetString(-923588605),
				ResourceStrings2.GetString(-923588539),
				ResourceStrings2.GetString(-923588513),
				ResourceStrings2.GetString(-923588572)
			});
			rule.SetTag(')'.ToString());
			return rule;
		}
		// This twenty-four-entry Alphabetic rule has no tag. Twenty-three of its strings, all but
		// the fifth, are reused in order by the Additive rule keyed -923594756 for its weights 2
		// to 800. Reordering this array breaks that match.
		if (name == ResourceStrings2.GetString(-923517204))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923517204));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923588600),
				ResourceStrings2.GetString(-923588579),
				ResourceStrings2.GetString(-923588126),
				ResourceStrings2.GetString(-923588105),
				ResourceStrings2.GetString(-923588100),
				ResourceStrings2.GetString(-923588159),
				ResourceStrings2.GetString(-923588138),
				ResourceStrings2.GetString(-923588133),
				ResourceStrings2.GetString(-923588192),
				ResourceStrings2.GetString(-923588171),
				ResourceStrings2.GetString(-923588166),
				ResourceStrings2.GetString(-923588209),
				ResourceStrings2.GetString(-923588204),
				ResourceStrings2.GetString(-923588199),
				ResourceStrings2.GetString(-923588242),
				ResourceStrings2.GetString(-923588237),
				ResourceStrings2.GetString(-923588232),
				ResourceStrings2.GetString(-923588275),
				ResourceStrings2.GetString(-923588270),
				ResourceStrings2.GetString(-923588313),
				ResourceStrings2.GetString(-923588308),
				ResourceStrings2.GetString(-923588303),
				ResourceStrings2.GetString(-923588346),
				ResourceStrings2.GetString(-923588341)
			});
			return rule;
		}
		// This twenty-six-entry Alphabetic rule has no tag and the same array as the one keyed
		// -923517256.
		if (name == ResourceStrings2.GetString(-923517190))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923517190));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923597644),
				ResourceStrings2.GetString(-923597638),
				ResourceStrings2.GetString(-923597696),
				ResourceStrings2.GetString(-923597674),
				ResourceStrings2.GetString(-923597668),
				ResourceStrings2.GetString(-923597726),
				ResourceStrings2.GetString(-923596878),
				ResourceStrings2.GetString(-923596872),
				ResourceStrings2.GetString(-923596914),
				ResourceStrings2.GetString(-923596908),
				ResourceStrings2.GetString(-923596902),
				ResourceStrings2.GetString(-923592829),
				ResourceStrings2.GetString(-923596960),
				ResourceStrings2.GetString(-923596938),
				ResourceStrings2.GetString(-923596932),
				ResourceStrings2.GetString(-923596990),
				ResourceStrings2.GetString(-923596984),
				ResourceStrings2.GetString(-923596962),
				ResourceStrings2.GetString(-923597020),
				ResourceStrings2.GetString(-923597014),
				ResourceStrings2.GetString(-923597008),
				ResourceStrings2.GetString(-923597050),
				ResourceStrings2.GetString(-923597044),
				ResourceStrings2.GetString(-923597038),
				ResourceStrings2.GetString(-923597032),
				ResourceStrings2.GetString(-923592466)
			});
			return rule;
		}
		// This thirty-one-entry Alphabetic rule has the ")" tag. It extends the shared ")" pool
		// with several strings placed between the common ones.
		if (name == ResourceStrings2.GetString(-923596042))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923596042));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923592823),
				ResourceStrings2.GetString(-923592802),
				ResourceStrings2.GetString(-923592861),
				ResourceStrings2.GetString(-923592856),
				ResourceStrings2.GetString(-923592835),
				ResourceStrings2.GetString(-923588336),
				ResourceStrings2.GetString(-923592894),
				ResourceStrings2.GetString(-923592868),
				ResourceStrings2.GetString(-923592927),
				ResourceStrings2.GetString(-923587867),
				ResourceStrings2.GetString(-923588567),
				ResourceStrings2.GetString(-923587862),
				ResourceStrings2.GetString(-923592960),
				ResourceStrings2.GetString(-923592939),
				ResourceStrings2.GetString(-923587841),
				ResourceStrings2.GetString(-923592934),
				ResourceStrings2.GetString(-923588369),
				ResourceStrings2.GetString(-923587900),
				ResourceStrings2.GetString(-923588364),
				ResourceStrings2.GetString(-923588359),
				ResourceStrings2.GetString(-923588402),
				ResourceStrings2.GetString(-923588397),
				ResourceStrings2.GetString(-923588392),
				ResourceStrings2.GetString(-923587895),
				ResourceStrings2.GetString(-923588435),
				ResourceStrings2.GetString(-923588473),
				ResourceStrings2.GetString(-923588468),
				ResourceStrings2.GetString(-923588463),
				ResourceStrings2.GetString(-923588506),
				ResourceStrings2.GetString(-923587874),
				ResourceStrings2.GetString(-923588501)
			});
			rule.SetTag(')'.ToString());
			return rule;
		}
		// This thirty-seven-entry Alphabetic rule has no tag. It contains the full list keyed
		// -923517256, in order, with eleven more strings placed among and after those entries.
		if (name == ResourceStrings2.GetString(-923596081))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923596081));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923597644),
				ResourceStrings2.GetString(-923587933),
				ResourceStrings2.GetString(-923597638),
				ResourceStrings2.GetString(-923597696),
				ResourceStrings2.GetString(-923597674),
				ResourceStrings2.GetString(-923597668),
				ResourceStrings2.GetString(-923587914),
				ResourceStrings2.GetString(-923597726),
				ResourceStrings2.GetString(-923596878),
				ResourceStrings2.GetString(-923596872),
				ResourceStrings2.GetString(-923596914),
				ResourceStrings2.GetString(-923587911),
				ResourceStrings2.GetString(-923596908),
				ResourceStrings2.GetString(-923596902),
				ResourceStrings2.GetString(-923592829),
				ResourceStrings2.GetString(-923596960),
				ResourceStrings2.GetString(-923596938),
				ResourceStrings2.GetString(-923596932),
				ResourceStrings2.GetString(-923587956),
				ResourceStrings2.GetString(-923596990),
				ResourceStrings2.GetString(-923596984),
				ResourceStrings2.GetString(-923596962),
				ResourceStrings2.GetString(-923597020),
				ResourceStrings2.GetString(-923597014),
				ResourceStrings2.GetString(-923597008),
				ResourceStrings2.GetString(-923587937),
				ResourceStrings2.GetString(-923597050),
				ResourceStrings2.GetString(-923597044),
				ResourceStrings2.GetString(-923597038),
				ResourceStrings2.GetString(-923597032),
				ResourceStrings2.GetString(-923592466),
				ResourceStrings2.GetString(-923587998),
				ResourceStrings2.GetString(-923587979),
				ResourceStrings2.GetString(-923587976),
				ResourceStrings2.GetString(-923588021),
				ResourceStrings2.GetString(-923588002),
				ResourceStrings2.GetString(-923588063)
			});
			return rule;
		}
		// This twenty-eight-entry Alphabetic rule has the ")" tag and draws all of its strings
		// from the shared ")" pool.
		if (name == ResourceStrings2.GetString(-923596121))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923596121));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923592823),
				ResourceStrings2.GetString(-923592802),
				ResourceStrings2.GetString(-923592861),
				ResourceStrings2.GetString(-923592856),
				ResourceStrings2.GetString(-923592835),
				ResourceStrings2.GetString(-923592894),
				ResourceStrings2.GetString(-923592868),
				ResourceStrings2.GetString(-923592927),
				ResourceStrings2.GetString(-923588567),
				ResourceStrings2.GetString(-923592960),
				ResourceStrings2.GetString(-923592939),
				ResourceStrings2.GetString(-923592934),
				ResourceStrings2.GetString(-923588369),
				ResourceStrings2.GetString(-923588364),
				ResourceStrings2.GetString(-923588359),
				ResourceStrings2.GetString(-923588402),
				ResourceStrings2.GetString(-923588397),
				ResourceStrings2.GetString(-923588392),
				ResourceStrings2.GetString(-923588435),
				ResourceStrings2.GetString(-923588473),
				ResourceStrings2.GetString(-923588468),
				ResourceStrings2.GetString(-923588463),
				ResourceStrings2.GetString(-923588506),
				ResourceStrings2.GetString(-923588501),
				ResourceStrings2.GetString(-923588546),
				ResourceStrings2.GetString(-923588534),
				ResourceStrings2.GetString(-923588513),
				ResourceStrings2.GetString(-923588572)
			});
			rule.SetTag(')'.ToString());
			return rule;
		}
		// This thirty-three-entry Alphabetic rule has the ")" tag. It is the fullest ")" list made
		// only of strings from that pool.
		if (name == ResourceStrings2.GetString(-923596109))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923596109));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923592823),
				ResourceStrings2.GetString(-923592802),
				ResourceStrings2.GetString(-923592861),
				ResourceStrings2.GetString(-923592856),
				ResourceStrings2.GetString(-923592835),
				ResourceStrings2.GetString(-923592894),
				ResourceStrings2.GetString(-923592873),
				ResourceStrings2.GetString(-923592868),
				ResourceStrings2.GetString(-923592927),
				ResourceStrings2.GetString(-923588567),
				ResourceStrings2.GetString(-923592901),
				ResourceStrings2.GetString(-923592960),
				ResourceStrings2.GetString(-923592939),
				ResourceStrings2.GetString(-923592934),
				ResourceStrings2.GetString(-923588369),
				ResourceStrings2.GetString(-923588364),
				ResourceStrings2.GetString(-923588359),
				ResourceStrings2.GetString(-923588402),
				ResourceStrings2.GetString(-923588397),
				ResourceStrings2.GetString(-923588392),
				ResourceStrings2.GetString(-923588435),
				ResourceStrings2.GetString(-923588473),
				ResourceStrings2.GetString(-923588468),
				ResourceStrings2.GetString(-923588463),
				ResourceStrings2.GetString(-923588506),
				ResourceStrings2.GetString(-923588501),
				ResourceStrings2.GetString(-923588546),
				ResourceStrings2.GetString(-923588605),
				ResourceStrings2.GetString(-923588496),
				ResourceStrings2.GetString(-923588539),
				ResourceStrings2.GetString(-923588534),
				ResourceStrings2.GetString(-923588513),
				ResourceStrings2.GetString(-923588572)
			});
			rule.SetTag(')'.ToString());
			return rule;
		}
		// This thirty-entry Alphabetic rule has the ")" tag. It shares several insertions with the
		// rule keyed -923596042 but has two strings of its own.
		if (name == ResourceStrings2.GetString(-923596150))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923596150));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923592823),
				ResourceStrings2.GetString(-923592802),
				ResourceStrings2.GetString(-923592861),
				ResourceStrings2.GetString(-923592856),
				ResourceStrings2.GetString(-923592835),
				ResourceStrings2.GetString(-923588044),
				ResourceStrings2.GetString(-923592894),
				ResourceStrings2.GetString(-923592868),
				ResourceStrings2.GetString(-923592927),
				ResourceStrings2.GetString(-923588567),
				ResourceStrings2.GetString(-923587862),
				ResourceStrings2.GetString(-923592960),
				ResourceStrings2.GetString(-923592939),
				ResourceStrings2.GetString(-923587841),
				ResourceStrings2.GetString(-923592934),
				ResourceStrings2.GetString(-923588369),
				ResourceStrings2.GetString(-923587900),
				ResourceStrings2.GetString(-923588364),
				ResourceStrings2.GetString(-923588359),
				ResourceStrings2.GetString(-923588402),
				ResourceStrings2.GetString(-923588397),
				ResourceStrings2.GetString(-923588392),
				ResourceStrings2.GetString(-923588039),
				ResourceStrings2.GetString(-923588435),
				ResourceStrings2.GetString(-923588473),
				ResourceStrings2.GetString(-923588468),
				ResourceStrings2.GetString(-923588463),
				ResourceStrings2.GetString(-923588506),
				ResourceStrings2.GetString(-923587874),
				ResourceStrings2.GetString(-923588501)
			});
			rule.SetTag(')'.ToString());
			return rule;
		}
		// This twenty-eight-entry Alphabetic rule has the ")" tag and includes one string, at the
		// seventh position, used by only one other ")" rule.
		if (name == ResourceStrings2.GetString(-923596177))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923596177));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923592823),
				ResourceStrings2.GetString(-923592802),
				ResourceStrings2.GetString(-923592861),
				ResourceStrings2.GetString(-923592856),
				ResourceStrings2.GetString(-923592835),
				ResourceStrings2.GetString(-923592894),
				ResourceStrings2.GetString(-923588082),
				ResourceStrings2.GetString(-923592868),
				ResourceStrings2.GetString(-923592927),
				ResourceStrings2.GetString(-923588567),
				ResourceStrings2.GetString(-923592906),
				ResourceStrings2.GetString(-923592960),
				ResourceStrings2.GetString(-923592939),
				ResourceStrings2.GetString(-923592934),
				ResourceStrings2.GetString(-923588369),
				ResourceStrings2.GetString(-923588364),
				ResourceStrings2.GetString(-923588359),
				ResourceStrings2.GetString(-923588402),
				ResourceStrings2.GetString(-923588397),
				ResourceStrings2.GetString(-923588392),
				ResourceStrings2.GetString(-923588435),
				ResourceStrings2.GetString(-923588473),
				ResourceStrings2.GetString(-923588468),
				ResourceStrings2.GetString(-923588463),
				ResourceStrings2.GetString(-923588506),
				ResourceStrings2.GetString(-923588501),
				ResourceStrings2.GetString(-923588513),
				ResourceStrings2.GetString(-923588572)
			});
			rule.SetTag(')'.ToString());
			return rule;
		}
		// This thirty-three-entry Alphabetic rule has the ")" tag. It is the last ")" rule and
		// includes the two strings also added by the rule keyed -923596177.
		if (name == ResourceStrings2.GetString(-923596167))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923596167));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923592823),
				ResourceStrings2.GetString(-923592802),
				ResourceStrings2.GetString(-923592861),
				ResourceStrings2.GetString(-923592856),
				ResourceStrings2.GetString(-923588077),
				ResourceStrings2.GetString(-923592835),
				ResourceStrings2.GetString(-923592894),
				ResourceStrings2.GetString(-923588082),
				ResourceStrings2.GetString(-923592868),
				ResourceStrings2.GetString(-923592927),
				ResourceStrings2.GetString(-923588567),
				ResourceStrings2.GetString(-923592906),
				ResourceStrings2.GetString(-923588072),
				ResourceStrings2.GetString(-923592901),
				ResourceStrings2.GetString(-923592960),
				ResourceStrings2.GetString(-923592939),
				ResourceStrings2.GetString(-923592934),
				ResourceStrings2.GetString(-923588369),
				ResourceStrings2.GetString(-923588364),
				ResourceStrings2.GetString(-923588359),
				ResourceStrings2.GetString(-923588402),
				ResourceStrings2.GetString(-923588397),
				ResourceStrings2.GetString(-923588392),
				ResourceStrings2.GetString(-923588435),
				ResourceStrings2.GetString(-923588473),
				ResourceStrings2.GetString(-923588468),
				ResourceStrings2.GetString(-923588463),
				ResourceStrings2.GetString(-923588506),
				ResourceStrings2.GetString(-923588501),
				ResourceStrings2.GetString(-923588546),
				ResourceStrings2.GetString(-923588539),
				ResourceStrings2.GetString(-923588513),
				ResourceStrings2.GetString(-923588572)
			});
			rule.SetTag(')'.ToString());
			return rule;
		}
		// This twenty-entry Alphabetic rule has the "/" tag and ends with two shared strings in
		// the opposite order from most "/" rules.
		if (name == ResourceStrings2.GetString(-923596194))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923596194));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923591682),
				ResourceStrings2.GetString(-923591742),
				ResourceStrings2.GetString(-923591718),
				ResourceStrings2.GetString(-923591762),
				ResourceStrings2.GetString(-923591758),
				ResourceStrings2.GetString(-923591910),
				ResourceStrings2.GetString(-923591442),
				ResourceStrings2.GetString(-923591802),
				ResourceStrings2.GetString(-923591798),
				ResourceStrings2.GetString(-923591478),
				ResourceStrings2.GetString(-923593937),
				ResourceStrings2.GetString(-923591778),
				ResourceStrings2.GetString(-923591458),
				ResourceStrings2.GetString(-923591518),
				ResourceStrings2.GetString(-923591874),
				ResourceStrings2.GetString(-923591494),
				ResourceStrings2.GetString(-923591538),
				ResourceStrings2.GetString(-923591534),
				ResourceStrings2.GetString(-923591578),
				ResourceStrings2.GetString(-923591574)
			});
			rule.SetTag('/'.ToString());
			return rule;
		}
		// This twenty-five-entry Alphabetic rule has the "/" tag. Its array is identical to the
		// one keyed -923596228.
		if (name == ResourceStrings2.GetString(-923596253))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923596253));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923591682),
				ResourceStrings2.GetString(-923591742),
				ResourceStrings2.GetString(-923591718),
				ResourceStrings2.GetString(-923591762),
				ResourceStrings2.GetString(-923591758),
				ResourceStrings2.GetString(-923591910),
				ResourceStrings2.GetString(-923591442),
				ResourceStrings2.GetString(-923591802),
				ResourceStrings2.GetString(-923591798),
				ResourceStrings2.GetString(-923591478),
				ResourceStrings2.GetString(-923591778),
				ResourceStrings2.GetString(-923591458),
				ResourceStrings2.GetString(-923591838),
				ResourceStrings2.GetString(-923591818),
				ResourceStrings2.GetString(-923591814),
				ResourceStrings2.GetString(-923591854),
				ResourceStrings2.GetString(-923591898),
				ResourceStrings2.GetString(-923591894),
				ResourceStrings2.GetString(-923591518),
				ResourceStrings2.GetString(-923591874),
				ResourceStrings2.GetString(-923591494),
				ResourceStrings2.GetString(-923591538),
				ResourceStrings2.GetString(-923591534),
				ResourceStrings2.GetString(-923591934),
				ResourceStrings2.GetString(-923591914)
			});
			rule.SetTag('/'.ToString());
			return rule;
		}
		// This sixteen-entry Alphabetic rule has the "/" tag. It leaves out several strings that
		// most "/" lists contain.
		if (name == ResourceStrings2.GetString(-923596233))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923596233));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923591682),
				ResourceStrings2.GetString(-923591742),
				ResourceStrings2.GetString(-923591722),
				ResourceStrings2.GetString(-923591718),
				ResourceStrings2.GetString(-923591762),
				ResourceStrings2.GetString(-923591758),
				ResourceStrings2.GetString(-923591442),
				ResourceStrings2.GetString(-923591802),
				ResourceStrings2.GetString(-923591798),
				ResourceStrings2.GetString(-923591778),
				ResourceStrings2.GetString(-923591874),
				ResourceStrings2.GetString(-923591494),
				ResourceStrings2.GetString(-923591538),
				ResourceStrings2.GetString(-923591534),
				ResourceStrings2.GetString(-923591934),
				ResourceStrings2.GetString(-923591914)
			});
			rule.SetTag('/'.ToString());
			return rule;
		}
		// This twenty-five-entry Alphabetic rule has the "/" tag and repeats exactly the list
		// keyed -923596253.
		if (name == ResourceStrings2.GetString(-923596228))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923596228));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923591682),
				ResourceStrings2.GetString(-923591742),
				ResourceStrings2.GetString(-923591718),
				ResourceStrings2.GetString(-923591762),
				ResourceStrings2.GetString(-923591758),
				ResourceStrings2.GetString(-923591910),
				ResourceStrings2.GetString(-923591442),
				ResourceStrings2.GetString(-923591802),
				ResourceStrings2.GetString(-923591798),
				ResourceStrings2.GetString(-923591478),
				ResourceStrings2.GetString(-923591778),
				ResourceStrings2.GetString(-923591458),
				ResourceStrings2.GetString(-923591838),
				ResourceStrings2.GetString(-923591818),
				ResourceStrings2.GetString(-923591814),
				ResourceStrings2.GetString(-923591854),
				ResourceStrings2.GetString(-923591898),
				ResourceStrings2.GetString(-923591894),
				ResourceStrings2.GetString(-923591518),
				ResourceStrings2.GetString(-923591874),
				ResourceStrings2.GetString(-923591494),
				ResourceStrings2.GetString(-923591538),
				ResourceStrings2.GetString(-923591534),
				ResourceStrings2.GetString(-923591934),
				ResourceStrings2.GetString(-923591914)
			});
			rule.SetTag('/'.ToString());
			return rule;
		}
		// This eighteen-entry Alphabetic rule has the "/" tag. It matches the list keyed
		// -923596320 except that one string near the end is swapped for another.
		if (name == ResourceStrings2.GetString(-923596273))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923596273));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923591682),
				ResourceStrings2.GetString(-923591742),
				ResourceStrings2.GetString(-923591718),
				ResourceStrings2.GetString(-923591762),
				ResourceStrings2.GetString(-923591758),
				ResourceStrings2.GetString(-923591910),
				ResourceStrings2.GetString(-923591442),
				ResourceStrings2.GetString(-923591802),
				ResourceStrings2.GetString(-923591798),
				ResourceStrings2.GetString(-923591478),
				ResourceStrings2.GetString(-923591778),
				ResourceStrings2.GetString(-923591458),
				ResourceStrings2.GetString(-923591518),
				ResourceStrings2.GetString(-923591874),
				ResourceStrings2.GetString(-923591494),
				ResourceStrings2.GetString(-923591538),
				ResourceStrings2.GetString(-923591534),
				ResourceStrings2.GetString(-923591914)
			});
			rule.SetTag('/'.ToString());
			return rule;
		}
		// This forty-one-entry Alphabetic rule has no tag. All of its strings are unique to this
		// branch, which makes it one of the longest standalone lists.
		if (name == ResourceStrings2.GetString(-923596269))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923596269));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923587603),
				ResourceStrings2.GetString(-923587598),
				ResourceStrings2.GetString(-923587641),
				ResourceStrings2.GetString(-923587636),
				ResourceStrings2.GetString(-923587631),
				ResourceStrings2.GetString(-923587674),
				ResourceStrings2.GetString(-923587669),
				ResourceStrings2.GetString(-923587664),
				ResourceStrings2.GetString(-923587707),
				ResourceStrings2.GetString(-923587702),
				ResourceStrings2.GetString(-923587681),
				ResourceStrings2.GetString(-923587740),
				ResourceStrings2.GetString(-923587735),
				ResourceStrings2.GetString(-923587714),
				ResourceStrings2.GetString(-923587773),
				ResourceStrings2.GetString(-923587768),
				ResourceStrings2.GetString(-923587747),
				ResourceStrings2.GetString(-923587806),
				ResourceStrings2.GetString(-923587785),
				ResourceStrings2.GetString(-923587780),
				ResourceStrings2.GetString(-923587839),
				ResourceStrings2.GetString(-923587818),
				ResourceStrings2.GetString(-923587813),
				ResourceStrings2.GetString(-923587360),
				ResourceStrings2.GetString(-923587339),
				ResourceStrings2.GetString(-923587334),
				ResourceStrings2.GetString(-923587377),
				ResourceStrings2.GetString(-923587372),
				ResourceStrings2.GetString(-923587367),
				ResourceStrings2.GetString(-923587410),
				ResourceStrings2.GetString(-923587405),
				ResourceStrings2.GetString(-923587400),
				ResourceStrings2.GetString(-923587443),
				ResourceStrings2.GetString(-923587438),
				ResourceStrings2.GetString(-923587481),
				ResourceStrings2.GetString(-923587476),
				ResourceStrings2.GetString(-923587471),
				ResourceStrings2.GetString(-923587514),
				ResourceStrings2.GetString(-923587509),
				ResourceStrings2.GetString(-923587504),
				ResourceStrings2.GetString(-923587547)
			});
			return rule;
		}
		// This twenty-seven-entry Alphabetic rule has the "/" tag. It includes one string not
		// found in any other "/" list.
		if (name == ResourceStrings2.GetString(-923595795))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923595795));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923591682),
				ResourceStrings2.GetString(-923591742),
				ResourceStrings2.GetString(-923591722),
				ResourceStrings2.GetString(-923591718),
				ResourceStrings2.GetString(-923591762),
				ResourceStrings2.GetString(-923591758),
				ResourceStrings2.GetString(-923591910),
				ResourceStrings2.GetString(-923591442),
				ResourceStrings2.GetString(-923591802),
				ResourceStrings2.GetString(-923591798),
				ResourceStrings2.GetString(-923591478),
				ResourceStrings2.GetString(-923591778),
				ResourceStrings2.GetString(-923591838),
				ResourceStrings2.GetString(-923591818),
				ResourceStrings2.GetString(-923591814),
				ResourceStrings2.GetString(-923591858),
				ResourceStrings2.GetString(-923587542),
				ResourceStrings2.GetString(-923591854),
				ResourceStrings2.GetString(-923591898),
				ResourceStrings2.GetString(-923591518),
				ResourceStrings2.GetString(-923591874),
				ResourceStrings2.GetString(-923591494),
				ResourceStrings2.GetString(-923591538),
				ResourceStrings2.GetString(-923591534),
				ResourceStrings2.GetString(-923591934),
				ResourceStrings2.GetString(-923591914),
				ResourceStrings2.GetString(-923591578)
			});
			rule.SetTag('/'.ToString());
			return rule;
		}
		// This twenty-six-entry Alphabetic rule has no tag. The same array appears in the rules
		// keyed -923517240 and -923595610, and seven of its strings supply the weights of the
		// Additive rules keyed -923595061 and -923517666.
		if (name == ResourceStrings2.GetString(-923517290))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923517290));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923597124),
				ResourceStrings2.GetString(-923597182),
				ResourceStrings2.GetString(-923597176),
				ResourceStrings2.GetString(-923597154),
				ResourceStrings2.GetString(-923597212),
				ResourceStrings2.GetString(-923597206),
				ResourceStrings2.GetString(-923597200),
				ResourceStrings2.GetString(-923597242),
				ResourceStrings2.GetString(-923587522),
				ResourceStrings2.GetString(-923597236),
				ResourceStrings2.GetString(-923597230),
				ResourceStrings2.GetString(-923597224),
				ResourceStrings2.GetString(-923597266),
				ResourceStrings2.GetString(-923597260),
				ResourceStrings2.GetString(-923587580),
				ResourceStrings2.GetString(-923597254),
				ResourceStrings2.GetString(-923597312),
				ResourceStrings2.GetString(-923597290),
				ResourceStrings2.GetString(-923597284),
				ResourceStrings2.GetString(-923596830),
				ResourceStrings2.GetString(-923596824),
				ResourceStrings2.GetString(-923596802),
				ResourceStrings2.GetString(-923596860),
				ResourceStrings2.GetString(-923596854),
				ResourceStrings2.GetString(-923596848),
				ResourceStrings2.GetString(-923596890)
			});
			return rule;
		}
		// This thirty-two-entry Alphabetic rule has no tag. It opens the group whose lists all
		// start with the same four strings, and whose lengths match the ")" group above one for
		// one.
		if (name == ResourceStrings2.GetString(-923595791))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923595791));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923587574),
				ResourceStrings2.GetString(-923587553),
				ResourceStrings2.GetString(-923587100),
				ResourceStrings2.GetString(-923587095),
				ResourceStrings2.GetString(-923587074),
				ResourceStrings2.GetString(-923587133),
				ResourceStrings2.GetString(-923587128),
				ResourceStrings2.GetString(-923587107),
				ResourceStrings2.GetString(-923587166),
				ResourceStrings2.GetString(-923587145),
				ResourceStrings2.GetString(-923587140),
				ResourceStrings2.GetString(-923587199),
				ResourceStrings2.GetString(-923587178),
				ResourceStrings2.GetString(-923587173),
				ResourceStrings2.GetString(-923587232),
				ResourceStrings2.GetString(-923587211),
				ResourceStrings2.GetString(-923587206),
				ResourceStrings2.GetString(-923587249),
				ResourceStrings2.GetString(-923587244),
				ResourceStrings2.GetString(-923587239),
				ResourceStrings2.GetString(-923587282),
				ResourceStrings2.GetString(-923587277),
				ResourceStrings2.GetString(-923587272),
				ResourceStrings2.GetString(-923587315),
				ResourceStrings2.GetString(-923587310),
				ResourceStrings2.GetString(-923586841),
				ResourceStrings2.GetString(-923586836),
				ResourceStrings2.GetString(-923586831),
				ResourceStrings2.GetString(-923586874),
				ResourceStrings2.GetString(-923586869),
				ResourceStrings2.GetString(-923586864),
				ResourceStrings2.GetString(-923586907)
			});
			return rule;
		}
		// This thirty-entry Alphabetic rule has no tag and is drawn from the pool of the previous
		// rule, with a few substitutions.
		if (name == ResourceStrings2.GetString(-923595831))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923595831));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923587574),
				ResourceStrings2.GetString(-923587553),
				ResourceStrings2.GetString(-923587100),
				ResourceStrings2.GetString(-923587095),
				ResourceStrings2.GetString(-923587074),
				ResourceStrings2.GetString(-923587133),
				ResourceStrings2.GetString(-923587107),
				ResourceStrings2.GetString(-923587166),
				ResourceStrings2.GetString(-923586902),
				ResourceStrings2.GetString(-923587140),
				ResourceStrings2.GetString(-923587199),
				ResourceStrings2.GetString(-923587178),
				ResourceStrings2.GetString(-923587173),
				ResourceStrings2.GetString(-923587232),
				ResourceStrings2.GetString(-923587211),
				ResourceStrings2.GetString(-923587206),
				ResourceStrings2.GetString(-923587249),
				ResourceStrings2.GetString(-923587244),
				ResourceStrings2.GetString(-923587239),
				ResourceStrings2.GetString(-923587282),
				ResourceStrings2.GetString(-923587272),
				ResourceStrings2.GetString(-923587315),
				ResourceStrings2.GetString(-923587310),
				ResourceStrings2.GetString(-923586841),
				ResourceStrings2.GetString(-923586836),
				ResourceStrings2.GetString(-923586881),
				ResourceStrings2.GetString(-923586940),
				ResourceStrings2.GetString(-923586874),
				ResourceStrings2.GetString(-923586864),
				ResourceStrings2.GetString(-923586907)
			});
			return rule;
		}
		// This twenty-six-entry Alphabetic rule has no tag and the same array as the one keyed
		// -923517290.
		if (name == ResourceStrings2.GetString(-923517240))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923517240));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923597124),
				ResourceStrings2.GetString(-923597182),
				ResourceStrings2.GetString(-923597176),
				ResourceStrings2.GetString(-923597154),
				ResourceStrings2.GetString(-923597212),
				ResourceStrings2.GetString(-923597206),
				ResourceStrings2.GetString(-923597200),
				ResourceStrings2.GetString(-923597242),
				ResourceStrings2.GetString(-923587522),
				ResourceStrings2.GetString(-923597236),
				ResourceStrings2.GetString(-923597230),
				ResourceStrings2.GetString(-923597224),
				ResourceStrings2.GetString(-923597266),
				ResourceStrings2.GetString(-923597260),
				ResourceStrings2.GetString(-923587580),
				ResourceStrings2.GetString(-923597254),
				ResourceStrings2.GetString(-923597312),
				ResourceStrings2.GetString(-923597290),
				ResourceStrings2.GetString(-923597284),
				ResourceStrings2.GetString(-923596830),
				ResourceStrings2.GetString(-923596824),
				ResourceStrings2.GetString(-923596802),
				ResourceStrings2.GetString(-923596860),
				ResourceStrings2.GetString(-923596854),
				ResourceStrings2.GetString(-923596848),
				ResourceStrings2.GetString(-923596890)
			});
			return rule;
		}
		// This thirty-one-entry Alphabetic rule has no tag. It adds several strings that only the
		// rule keyed -923595961 shares.
		if (name == ResourceStrings2.GetString(-923595869))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923595869));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923587574),
				ResourceStrings2.GetString(-923587553),
				ResourceStrings2.GetString(-923587100),
				ResourceStrings2.GetString(-923587095),
				ResourceStrings2.GetString(-923587074),
				ResourceStrings2.GetString(-923586935),
				ResourceStrings2.GetString(-923587133),
				ResourceStrings2.GetString(-923587107),
				ResourceStrings2.GetString(-923587166),
				ResourceStrings2.GetString(-923586914),
				ResourceStrings2.GetString(-923586902),
				ResourceStrings2.GetString(-923586973),
				ResourceStrings2.GetString(-923587199),
				ResourceStrings2.GetString(-923587178),
				ResourceStrings2.GetString(-923586968),
				ResourceStrings2.GetString(-923587173),
				ResourceStrings2.GetString(-923587232),
				ResourceStrings2.GetString(-923586947),
				ResourceStrings2.GetString(-923587211),
				ResourceStrings2.GetString(-923587206),
				ResourceStrings2.GetString(-923587249),
				ResourceStrings2.GetString(-923587244),
				ResourceStrings2.GetString(-923587239),
				ResourceStrings2.GetString(-923587006),
				ResourceStrings2.GetString(-923587282),
				ResourceStrings2.GetString(-923587272),
				ResourceStrings2.GetString(-923587315),
				ResourceStrings2.GetString(-923587310),
				ResourceStrings2.GetString(-923586841),
				ResourceStrings2.GetString(-923586985),
				ResourceStrings2.GetString(-923586836)
			});
			return rule;
		}
		// This thirty-seven-entry Alphabetic rule has no tag. It contains the whole list keyed
		// -923517290 in order, with eleven more strings spread among and after those entries.
		if (name == ResourceStrings2.GetString(-923595844))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923595844));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923597124),
				ResourceStrings2.GetString(-923586980),
				ResourceStrings2.GetString(-923597182),
				ResourceStrings2.GetString(-923597176),
				ResourceStrings2.GetString(-923597154),
				ResourceStrings2.GetString(-923597212),
				ResourceStrings2.GetString(-923587025),
				ResourceStrings2.GetString(-923597206),
				ResourceStrings2.GetString(-923597200),
				ResourceStrings2.GetString(-923597242),
				ResourceStrings2.GetString(-923587522),
				ResourceStrings2.GetString(-923587022),
				ResourceStrings2.GetString(-923597236),
				ResourceStrings2.GetString(-923597230),
				ResourceStrings2.GetString(-923597224),
				ResourceStrings2.GetString(-923597266),
				ResourceStrings2.GetString(-923597260),
				ResourceStrings2.GetString(-923587580),
				ResourceStrings2.GetString(-923587067),
				ResourceStrings2.GetString(-923597254),
				ResourceStrings2.GetString(-923597312),
				ResourceStrings2.GetString(-923597290),
				ResourceStrings2.GetString(-923597284),
				ResourceStrings2.GetString(-923596830),
				ResourceStrings2.GetString(-923596824),
				ResourceStrings2.GetString(-923587064),
				ResourceStrings2.GetString(-923596802),
				ResourceStrings2.GetString(-923596860),
				ResourceStrings2.GetString(-923596854),
				ResourceStrings2.GetString(-923596848),
				ResourceStrings2.GetString(-923596890),
				ResourceStrings2.GetString(-923587045),
				ResourceStrings2.GetString(-923586578),
				ResourceStrings2.GetString(-923586575),
				ResourceStrings2.GetString(-923586620),
				ResourceStrings2.GetString(-923586601),
				ResourceStrings2.GetString(-923586598)
			});
			return rule;
		}
		// This twenty-eight-entry Alphabetic rule has no tag and uses the shared pool of its
		// group.
		if (name == ResourceStrings2.GetString(-923595884))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923595884));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923587574),
				ResourceStrings2.GetString(-923587553),
				ResourceStrings2.GetString(-923587100),
				ResourceStrings2.GetString(-923587095),
				ResourceStrings2.GetString(-923587074),
				ResourceStrings2.GetString(-923587133),
				ResourceStrings2.GetString(-923587107),
				ResourceStrings2.GetString(-923587166),
				ResourceStrings2.GetString(-923586902),
				ResourceStrings2.GetString(-923587199),
				ResourceStrings2.GetString(-923587178),
				ResourceStrings2.GetString(-923587173),
				ResourceStrings2.GetString(-923587232),
				ResourceStrings2.GetString(-923587211),
				ResourceStrings2.GetString(-923587206),
				ResourceStrings2.GetString(-923587249),
				ResourceStrings2.GetString(-923587244),
				ResourceStrings2.GetString(-923587239),
				ResourceStrings2.GetString(-923587282),
				ResourceStrings2.GetString(-923587272),
				ResourceStrings2.GetString(-923587315),
				ResourceStrings2.GetString(-923587310),
				ResourceStrings2.GetString(-923586841),
				ResourceStrings2.GetString(-923586836),
				ResourceStrings2.GetString(-923586881),
				ResourceStrings2.GetString(-923586869),
				ResourceStrings2.GetString(-923586864),
				ResourceStrings2.GetString(-923586907)
			});
			return rule;
		}
		// This thirty-three-entry Alphabetic rule has no tag. It is the fullest list in its group
		// made only from that group's common strings.
		if (name == ResourceStrings2.GetString(-923595936))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923595936));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923587574),
				ResourceStrings2.GetString(-923587553),
				ResourceStrings2.GetString(-923587100),
				ResourceStrings2.GetString(-923587095),
				ResourceStrings2.GetString(-923587074),
				ResourceStrings2.GetString(-923587133),
				ResourceStrings2.GetString(-923587128),
				ResourceStrings2.GetString(-923587107),
				ResourceStrings2.GetString(-923587166),
				ResourceStrings2.GetString(-923586902),
				ResourceStrings2.GetString(-923587140),
				ResourceStrings2.GetString(-923587199),
				ResourceStrings2.GetString(-923587178),
				ResourceStrings2.GetString(-923587173),
				ResourceStrings2.GetString(-923587232),
				ResourceStrings2.GetString(-923587211),
				ResourceStrings2.GetString(-923587206),
				ResourceStrings2.GetString(-923587249),
				ResourceStrings2.GetString(-923587244),
				ResourceStrings2.GetString(-923587239),
				ResourceStrings2.GetString(-923587282),
				ResourceStrings2.GetString(-923587272),
				ResourceStrings2.GetString(-923587315),
				ResourceStrings2.GetString(-923587310),
				ResourceStrings2.GetString(-923586841),
				ResourceStrings2.GetString(-923586836),
				ResourceStrings2.GetString(-923586881),
				ResourceStrings2.GetString(-923586940),
				ResourceStrings2.GetString(-923586831),
				ResourceStrings2.GetString(-923586874),
				ResourceStrings2.GetString(-923586869),
				ResourceStrings2.GetString(-923586864),
				ResourceStrings2.GetString(-923586907)
			});
			return rule;
		}
		// This thirty-entry Alphabetic rule has no tag. It shares the insertions of the rule keyed
		// -923595869 and has two strings of its own.
		if (name == ResourceStrings2.GetString(-923595961))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923595961));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923587574),
				ResourceStrings2.GetString(-923587553),
				ResourceStrings2.GetString(-923587100),
				ResourceStrings2.GetString(-923587095),
				ResourceStrings2.GetString(-923587074),
				ResourceStrings2.GetString(-923586643),
				ResourceStrings2.GetString(-923587133),
				ResourceStrings2.GetString(-923587107),
				ResourceStrings2.GetString(-923587166),
				ResourceStrings2.GetString(-923586902),
				ResourceStrings2.GetString(-923586973),
				ResourceStrings2.GetString(-923587199),
				ResourceStrings2.GetString(-923587178),
				ResourceStrings2.GetString(-923586968),
				ResourceStrings2.GetString(-923587173),
				ResourceStrings2.GetString(-923587232),
				ResourceStrings2.GetString(-923586947),
				ResourceStrings2.GetString(-923587211),
				ResourceStrings2.GetString(-923587206),
				ResourceStrings2.GetString(-923587249),
				ResourceStrings2.GetString(-923587244),
				ResourceStrings2.GetString(-923587239),
				ResourceStrings2.GetString(-923586638),
				ResourceStrings2.GetString(-923587282),
				ResourceStrings2.GetString(-923587272),
				ResourceStrings2.GetString(-923587315),
				ResourceStrings2.GetString(-923587310),
				ResourceStrings2.GetString(-923586841),
				ResourceStrings2.GetString(-923586985),
				ResourceStrings2.GetString(-923586836)
			});
			return rule;
		}
		// This twenty-eight-entry Alphabetic rule has no tag and includes one string used by only
		// one other rule in the group.
		if (name == ResourceStrings2.GetString(-923595940))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923595940));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923587574),
				ResourceStrings2.GetString(-923587553),
				ResourceStrings2.GetString(-923587100),
				ResourceStrings2.GetString(-923587095),
				ResourceStrings2.GetString(-923587074),
				ResourceStrings2.GetString(-923587133),
				ResourceStrings2.GetString(-923586681),
				ResourceStrings2.GetString(-923587107),
				ResourceStrings2.GetString(-923587166),
				ResourceStrings2.GetString(-923586902),
				ResourceStrings2.GetString(-923587145),
				ResourceStrings2.GetString(-923587199),
				ResourceStrings2.GetString(-923587178),
				ResourceStrings2.GetString(-923587173),
				ResourceStrings2.GetString(-923587232),
				ResourceStrings2.GetString(-923587211),
				ResourceStrings2.GetString(-923587206),
				ResourceStrings2.GetString(-923587249),
				ResourceStrings2.GetString(-923587244),
				ResourceStrings2.GetString(-923587239),
				ResourceStrings2.GetString(-923587282),
				ResourceStrings2.GetString(-923587272),
				ResourceStrings2.GetString(-923587315),
				ResourceStrings2.GetString(-923587310),
				ResourceStrings2.GetString(-923586841),
				ResourceStrings2.GetString(-923586836),
				ResourceStrings2.GetString(-923586864),
				ResourceStrings2.GetString(-923586907)
			});
			return rule;
		}
		// This thirty-three-entry Alphabetic rule has no tag. It is the last of its group and
		// includes the two strings also added by the rule keyed -923595940.
		if (name == ResourceStrings2.GetString(-923595978))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923595978));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923587574),
				ResourceStrings2.GetString(-923587553),
				ResourceStrings2.GetString(-923587100),
				ResourceStrings2.GetString(-923587095),
				ResourceStrings2.GetString(-923586676),
				ResourceStrings2.GetString(-923587074),
				ResourceStrings2.GetString(-923587133),
				ResourceStrings2.GetString(-923586681),
				ResourceStrings2.GetString(-923587107),
				ResourceStrings2.GetString(-923587166),
				ResourceStrings2.GetString(-923586902),
				ResourceStrings2.GetString(-923587145),
				ResourceStrings2.GetString(-923586671),
				ResourceStrings2.GetString(-923587140),
				ResourceStrings2.GetString(-923587199),
				ResourceStrings2.GetString(-923587178),
				ResourceStrings2.GetString(-923587173),
				ResourceStrings2.GetString(-923587232),
				ResourceStrings2.GetString(-923587211),
				ResourceStrings2.GetString(-923587206),
				ResourceStrings2.GetString(-923587249),
				ResourceStrings2.GetString(-923587244),
				ResourceStrings2.GetString(-923587239),
				ResourceStrings2.GetString(-923587282),
				ResourceStrings2.GetString(-923587272),
				ResourceStrings2.GetString(-923587315),
				ResourceStrings2.GetString(-923587310),
				ResourceStrings2.GetString(-923586841),
				ResourceStrings2.GetString(-923586836),
				ResourceStrings2.GetString(-923586881),
				ResourceStrings2.GetString(-923586874),
				ResourceStrings2.GetString(-923586864),
				ResourceStrings2.GetString(-923586907)
			});
			return rule;
		}
		// This twenty-one-entry Alphabetic rule has the "/" tag, built from the shared "/" pool.
		if (name == ResourceStrings2.GetString(-923596021))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923596021));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923591682),
				ResourceStrings2.GetString(-923591742),
				ResourceStrings2.GetString(-923591718),
				ResourceStrings2.GetString(-923591762),
				ResourceStrings2.GetString(-923591758),
				ResourceStrings2.GetString(-923591910),
				ResourceStrings2.GetString(-923591442),
				ResourceStrings2.GetString(-923591802),
				ResourceStrings2.GetString(-923591798),
				ResourceStrings2.GetString(-923591478),
				ResourceStrings2.GetString(-923591778),
				ResourceStrings2.GetString(-923591458),
				ResourceStrings2.GetString(-923591758),
				ResourceStrings2.GetString(-923591874),
				ResourceStrings2.GetString(-923591494),
				ResourceStrings2.GetString(-923591538),
				ResourceStrings2.GetString(-923591534),
				ResourceStrings2.GetString(-923591934),
				ResourceStrings2.GetString(-923591574),
				ResourceStrings2.GetString(-923591914),
				ResourceStrings2.GetString(-923591578)
			});
			rule.SetTag('/'.ToString());
			return rule;
		}
		// This twenty-one-entry Alphabetic rule has the "/" tag. It is the last Alphabetic branch
		// before the Symbolic group.
		if (name == ResourceStrings2.GetString(-923596003))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923596003));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Alphabetic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923591682),
				ResourceStrings2.GetString(-923591742),
				ResourceStrings2.GetString(-923591718),
				ResourceStrings2.GetString(-923591762),
				ResourceStrings2.GetString(-923591758),
				ResourceStrings2.GetString(-923591910),
				ResourceStrings2.GetString(-923591442),
				ResourceStrings2.GetString(-923591802),
				ResourceStrings2.GetString(-923591482),
				ResourceStrings2.GetString(-923591798),
				ResourceStrings2.GetString(-923591478),
				ResourceStrings2.GetString(-923591778),
				ResourceStrings2.GetString(-923591458),
				ResourceStrings2.GetString(-923591518),
				ResourceStrings2.GetString(-923591874),
				ResourceStrings2.GetString(-923591498),
				ResourceStrings2.GetString(-923591494),
				ResourceStrings2.GetString(-923591538),
				ResourceStrings2.GetString(-923591534),
				ResourceStrings2.GetString(-923591914),
				ResourceStrings2.GetString(-923591578)
			});
			rule.SetTag('/'.ToString());
			return rule;
		}
		// Symbolic rules begin here. This one has a single entry and an explicitly empty tag, the
		// same layout as the Cyclic rules but with a different shape value.
		if (name == ResourceStrings2.GetString(-923595551))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923595551));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Symbolic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923586714)
			});
			rule.SetTag(string.Empty);
			return rule;
		}
		// This four-entry Symbolic rule has an empty tag. Its first string is the lone entry of
		// the previous Symbolic rule, followed by three more.
		if (name == ResourceStrings2.GetString(-923595535))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923595535));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Symbolic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923586714),
				ResourceStrings2.GetString(-923586708),
				ResourceStrings2.GetString(-923586704),
				ResourceStrings2.GetString(-923586748)
			});
			rule.SetTag(string.Empty);
			return rule;
		}
		// This twenty-six-entry Symbolic rule has no tag. Its array is identical to the Alphabetic
		// lists keyed -923517256 and -923517190, so only the shape and name tell these decoders
		// apart.
		if (name == ResourceStrings2.GetString(-923595583))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923595583));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Symbolic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923597644),
				ResourceStrings2.GetString(-923597638),
				ResourceStrings2.GetString(-923597696),
				ResourceStrings2.GetString(-923597674),
				ResourceStrings2.GetString(-923597668),
				ResourceStrings2.GetString(-923597726),
				ResourceStrings2.GetString(-923596878),
				ResourceStrings2.GetString(-923596872),
				ResourceStrings2.GetString(-923596914),
				ResourceStrings2.GetString(-923596908),
				ResourceStrings2.GetString(-923596902),
				ResourceStrings2.GetString(-923592829),
				ResourceStrings2.GetString(-923596960),
				ResourceStrings2.GetString(-923596938),
				ResourceStrings2.GetString(-923596932),
				ResourceStrings2.GetString(-923596990),
				ResourceStrings2.GetString(-923596984),
				ResourceStrings2.GetString(-923596962),
				ResourceStrings2.GetString(-923597020),
				ResourceStrings2.GetString(-923597014),
				ResourceStrings2.GetString(-923597008),
				ResourceStrings2.GetString(-923597050),
				ResourceStrings2.GetString(-923597044),
				ResourceStrings2.GetString(-923597038),
				ResourceStrings2.GetString(-923597032),
				ResourceStrings2.GetString(-923592466)
			});
			return rule;
		}
		// This twenty-six-entry Symbolic rule has no tag and the same array as the Alphabetic
		// lists keyed -923517290 and -923517240.
		if (name == ResourceStrings2.GetString(-923595610))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923595610));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Symbolic);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923597124),
				ResourceStrings2.GetString(-923597182),
				ResourceStrings2.GetString(-923597176),
				ResourceStrings2.GetString(-923597154),
				ResourceStrings2.GetString(-923597212),
				ResourceStrings2.GetString(-923597206),
				ResourceStrings2.GetString(-923597200),
				ResourceStrings2.GetString(-923597242),
				ResourceStrings2.GetString(-923587522),
				ResourceStrings2.GetString(-923597236),
				ResourceStrings2.GetString(-923597230),
				ResourceStrings2.GetString(-923597224),
				ResourceStrings2.GetString(-923597266),
				ResourceStrings2.GetString(-923597260),
				ResourceStrings2.GetString(-923587580),
				ResourceStrings2.GetString(-923597254),
				ResourceStrings2.GetString(-923597312),
				ResourceStrings2.GetString(-923597290),
				ResourceStrings2.GetString(-923597284),
				ResourceStrings2.GetString(-923596830),
				ResourceStrings2.GetString(-923596824),
				ResourceStrings2.GetString(-923596802),
				ResourceStrings2.GetString(-923596860),
				ResourceStrings2.GetString(-923596854),
				ResourceStrings2.GetString(-923596848),
				ResourceStrings2.GetString(-923596890)
			});
			return rule;
		}
		// Fixed rules begin here. This one holds fifty-one entries, sets an empty tag and is one
		// of only two branches that call SetIndex, here with 0. The SetTag and SetIndex calls come
		// after AddNames, so they act on a decoder that already holds its list.
		if (name == ResourceStrings2.GetString(-923595589))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923595589));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Fixed);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923586744),
				ResourceStrings2.GetString(-923586724),
				ResourceStrings2.GetString(-923586784),
				ResourceStrings2.GetString(-923586764),
				ResourceStrings2.GetString(-923586760),
				ResourceStrings2.GetString(-923586804),
				ResourceStrings2.GetString(-923586800),
				ResourceStrings2.GetString(-923590428),
				ResourceStrings2.GetString(-923590424),
				ResourceStrings2.GetString(-923590404),
				ResourceStrings2.GetString(-923590464),
				ResourceStrings2.GetString(-923590444),
				ResourceStrings2.GetString(-923590440),
				ResourceStrings2.GetString(-923590484),
				ResourceStrings2.GetString(-923590480),
				ResourceStrings2.GetString(-923590524),
				ResourceStrings2.GetString(-923590520),
				ResourceStrings2.GetString(-923590500),
				ResourceStrings2.GetString(-923590560),
				ResourceStrings2.GetString(-923590540),
				ResourceStrings2.GetString(-923590536),
				ResourceStrings2.GetString(-923590580),
				ResourceStrings2.GetString(-923590576),
				ResourceStrings2.GetString(-923590620),
				ResourceStrings2.GetString(-923590616),
				ResourceStrings2.GetString(-923590596),
				ResourceStrings2.GetString(-923590656),
				ResourceStrings2.GetString(-923590636),
				ResourceStrings2.GetString(-923590632),
				ResourceStrings2.GetString(-923590164),
				ResourceStrings2.GetString(-923590160),
				ResourceStrings2.GetString(-923590204),
				ResourceStrings2.GetString(-923590200),
				ResourceStrings2.GetString(-923590180),
				ResourceStrings2.GetString(-923590240),
				ResourceStrings2.GetString(-923590220),
				ResourceStrings2.GetString(-923590216),
				ResourceStrings2.GetString(-923590260),
				ResourceStrings2.GetString(-923590256),
				ResourceStrings2.GetString(-923590300),
				ResourceStrings2.GetString(-923590296),
				ResourceStrings2.GetString(-923590276),
				ResourceStrings2.GetString(-923590336),
				ResourceStrings2.GetString(-923590316),
				ResourceStrings2.GetString(-923590312),
				ResourceStrings2.GetString(-923590356),
				ResourceStrings2.GetString(-923590352),
				ResourceStrings2.GetString(-923590396),
				ResourceStrings2.GetString(-923590392),
				ResourceStrings2.GetString(-923590372),
				ResourceStrings2.GetString(-923589920)
			});
			rule.SetTag(string.Empty);
			rule.SetIndex(0);
			return rule;
		}
		// This twenty-six-entry Fixed rule has an empty tag and makes no SetIndex call, so its
		// index stays at the constructor's value.
		if (name == ResourceStrings2.GetString(-923595627))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923595627));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Fixed);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923589900),
				ResourceStrings2.GetString(-923589896),
				ResourceStrings2.GetString(-923589940),
				ResourceStrings2.GetString(-923589936),
				ResourceStrings2.GetString(-923589980),
				ResourceStrings2.GetString(-923589976),
				ResourceStrings2.GetString(-923589956),
				ResourceStrings2.GetString(-923590016),
				ResourceStrings2.GetString(-923589996),
				ResourceStrings2.GetString(-923589992),
				ResourceStrings2.GetString(-923590036),
				ResourceStrings2.GetString(-923590032),
				ResourceStrings2.GetString(-923590076),
				ResourceStrings2.GetString(-923590072),
				ResourceStrings2.GetString(-923590052),
				ResourceStrings2.GetString(-923590112),
				ResourceStrings2.GetString(-923590092),
				ResourceStrings2.GetString(-923590088),
				ResourceStrings2.GetString(-923590132),
				ResourceStrings2.GetString(-923590128),
				ResourceStrings2.GetString(-923589660),
				ResourceStrings2.GetString(-923589656),
				ResourceStrings2.GetString(-923589636),
				ResourceStrings2.GetString(-923589696),
				ResourceStrings2.GetString(-923589676),
				ResourceStrings2.GetString(-923589672)
			});
			rule.SetTag(string.Empty);
			return rule;
		}
		// This is a twenty-six-entry Fixed rule with its own strings and an empty tag. It has the
		// same length as the previous rule, but the two lists share no strings.
		if (name == ResourceStrings2.GetString(-923595669))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923595669));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Fixed);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923589716),
				ResourceStrings2.GetString(-923589712),
				ResourceStrings2.GetString(-923589756),
				ResourceStrings2.GetString(-923589752),
				ResourceStrings2.GetString(-923589732),
				ResourceStrings2.GetString(-923589792),
				ResourceStrings2.GetString(-923589772),
				ResourceStrings2.GetString(-923589768),
				ResourceStrings2.GetString(-923589812),
				ResourceStrings2.GetString(-923589808),
				ResourceStrings2.GetString(-923589852),
				ResourceStrings2.GetString(-923589848),
				ResourceStrings2.GetString(-923589828),
				ResourceStrings2.GetString(-923589888),
				ResourceStrings2.GetString(-923589868),
				ResourceStrings2.GetString(-923589864),
				ResourceStrings2.GetString(-923589396),
				ResourceStrings2.GetString(-923589392),
				ResourceStrings2.GetString(-923589436),
				ResourceStrings2.GetString(-923589432),
				ResourceStrings2.GetString(-923589412),
				ResourceStrings2.GetString(-923589472),
				ResourceStrings2.GetString(-923589452),
				ResourceStrings2.GetString(-923589448),
				ResourceStrings2.GetString(-923589492),
				ResourceStrings2.GetString(-923589488)
			});
			rule.SetTag(string.Empty);
			return rule;
		}
		// This fourteen-entry Fixed rule has an empty tag and no SetIndex call.
		if (name == ResourceStrings2.GetString(-923595711))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923595711));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Fixed);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923589532),
				ResourceStrings2.GetString(-923589528),
				ResourceStrings2.GetString(-923589508),
				ResourceStrings2.GetString(-923589568),
				ResourceStrings2.GetString(-923589548),
				ResourceStrings2.GetString(-923589544),
				ResourceStrings2.GetString(-923589588),
				ResourceStrings2.GetString(-923589584),
				ResourceStrings2.GetString(-923589628),
				ResourceStrings2.GetString(-923589624),
				ResourceStrings2.GetString(-923589604),
				ResourceStrings2.GetString(-923589152),
				ResourceStrings2.GetString(-923589132),
				ResourceStrings2.GetString(-923589128)
			});
			rule.SetTag(string.Empty);
			return rule;
		}
		// This fourteen-entry Fixed rule has an empty tag and strings distinct from the previous
		// one.
		if (name == ResourceStrings2.GetString(-923595743))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923595743));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Fixed);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923589172),
				ResourceStrings2.GetString(-923589168),
				ResourceStrings2.GetString(-923589212),
				ResourceStrings2.GetString(-923589208),
				ResourceStrings2.GetString(-923589188),
				ResourceStrings2.GetString(-923589248),
				ResourceStrings2.GetString(-923589228),
				ResourceStrings2.GetString(-923589224),
				ResourceStrings2.GetString(-923589268),
				ResourceStrings2.GetString(-923589264),
				ResourceStrings2.GetString(-923589308),
				ResourceStrings2.GetString(-923589304),
				ResourceStrings2.GetString(-923589284),
				ResourceStrings2.GetString(-923589344)
			});
			rule.SetTag(string.Empty);
			return rule;
		}
		// This nineteen-entry Fixed rule calls SetIndex with -9 and makes no SetTag call. It is
		// the only rule with a negative index and the only Fixed rule that leaves the tag
		// untouched.
		if (name == ResourceStrings2.GetString(-923517653))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923517653));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Fixed);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923589324),
				ResourceStrings2.GetString(-923589372),
				ResourceStrings2.GetString(-923589356),
				ResourceStrings2.GetString(-923588892),
				ResourceStrings2.GetString(-923588876),
				ResourceStrings2.GetString(-923588924),
				ResourceStrings2.GetString(-923588908),
				ResourceStrings2.GetString(-923588956),
				ResourceStrings2.GetString(-923588940),
				ResourceStrings2.GetString(-923588988),
				ResourceStrings2.GetString(-923588969),
				ResourceStrings2.GetString(-923588966),
				ResourceStrings2.GetString(-923589011),
				ResourceStrings2.GetString(-923589008),
				ResourceStrings2.GetString(-923589053),
				ResourceStrings2.GetString(-923589034),
				ResourceStrings2.GetString(-923589031),
				ResourceStrings2.GetString(-923589076),
				ResourceStrings2.GetString(-923589057)
			});
			rule.SetIndex(-9);
			return rule;
		}
		// This twenty-entry Fixed rule has an empty tag and unique strings.
		if (name == ResourceStrings2.GetString(-923595774))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923595774));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Fixed);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923589118),
				ResourceStrings2.GetString(-923589098),
				ResourceStrings2.GetString(-923589094),
				ResourceStrings2.GetString(-923588626),
				ResourceStrings2.GetString(-923588622),
				ResourceStrings2.GetString(-923588666),
				ResourceStrings2.GetString(-923588662),
				ResourceStrings2.GetString(-923588642),
				ResourceStrings2.GetString(-923588702),
				ResourceStrings2.GetString(-923588682),
				ResourceStrings2.GetString(-923588678),
				ResourceStrings2.GetString(-923588722),
				ResourceStrings2.GetString(-923588718),
				ResourceStrings2.GetString(-923588762),
				ResourceStrings2.GetString(-923588758),
				ResourceStrings2.GetString(-923588738),
				ResourceStrings2.GetString(-923588798),
				ResourceStrings2.GetString(-923588778),
				ResourceStrings2.GetString(-923588774),
				ResourceStrings2.GetString(-923588818)
			});
			rule.SetTag(string.Empty);
			return rule;
		}
		// This ten-entry Fixed rule, with an empty tag, is the shortest Fixed list.
		if (name == ResourceStrings2.GetString(-923595747))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923595747));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Fixed);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923588814),
				ResourceStrings2.GetString(-923588858),
				ResourceStrings2.GetString(-923588854),
				ResourceStrings2.GetString(-923588834),
				ResourceStrings2.GetString(-923584286),
				ResourceStrings2.GetString(-923584266),
				ResourceStrings2.GetString(-923584262),
				ResourceStrings2.GetString(-923584306),
				ResourceStrings2.GetString(-923584302),
				ResourceStrings2.GetString(-923584346)
			});
			rule.SetTag(string.Empty);
			return rule;
		}
		// This twenty-entry Fixed rule has an empty tag and strings not shared with the other
		// twenty-entry Fixed lists.
		if (name == ResourceStrings2.GetString(-923595280))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923595280));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Fixed);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923584342),
				ResourceStrings2.GetString(-923584322),
				ResourceStrings2.GetString(-923584382),
				ResourceStrings2.GetString(-923584362),
				ResourceStrings2.GetString(-923584358),
				ResourceStrings2.GetString(-923584402),
				ResourceStrings2.GetString(-923584398),
				ResourceStrings2.GetString(-923584442),
				ResourceStrings2.GetString(-923584438),
				ResourceStrings2.GetString(-923584418),
				ResourceStrings2.GetString(-923584478),
				ResourceStrings2.GetString(-923584458),
				ResourceStrings2.GetString(-923584454),
				ResourceStrings2.GetString(-923584498),
				ResourceStrings2.GetString(-923584494),
				ResourceStrings2.GetString(-923584026),
				ResourceStrings2.GetString(-923584022),
				ResourceStrings2.GetString(-923584002),
				ResourceStrings2.GetString(-923584062),
				ResourceStrings2.GetString(-923584042)
			});
			rule.SetTag(string.Empty);
			return rule;
		}
		// This twelve-entry Fixed rule has an empty tag.
		if (name == ResourceStrings2.GetString(-923595309))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923595309));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Fixed);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923584038),
				ResourceStrings2.GetString(-923584082),
				ResourceStrings2.GetString(-923584078),
				ResourceStrings2.GetString(-923584122),
				ResourceStrings2.GetString(-923584118),
				ResourceStrings2.GetString(-923584098),
				ResourceStrings2.GetString(-923584158),
				ResourceStrings2.GetString(-923584138),
				ResourceStrings2.GetString(-923584134),
				ResourceStrings2.GetString(-923584178),
				ResourceStrings2.GetString(-923584174),
				ResourceStrings2.GetString(-923584218)
			});
			rule.SetTag(string.Empty);
			return rule;
		}
		// This twelve-entry Fixed rule has an empty tag and its own strings, distinct from the
		// previous rule's.
		if (name == ResourceStrings2.GetString(-923595337))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923595337));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Fixed);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923584214),
				ResourceStrings2.GetString(-923584194),
				ResourceStrings2.GetString(-923584254),
				ResourceStrings2.GetString(-923584234),
				ResourceStrings2.GetString(-923584230),
				ResourceStrings2.GetString(-923583762),
				ResourceStrings2.GetString(-923583758),
				ResourceStrings2.GetString(-923583802),
				ResourceStrings2.GetString(-923583798),
				ResourceStrings2.GetString(-923583778),
				ResourceStrings2.GetString(-923583838),
				ResourceStrings2.GetString(-923583818)
			});
			rule.SetTag(string.Empty);
			return rule;
		}
		// This twenty-entry Fixed rule has an empty tag.
		if (name == ResourceStrings2.GetString(-923595381))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923595381));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Fixed);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923583814),
				ResourceStrings2.GetString(-923583858),
				ResourceStrings2.GetString(-923583854),
				ResourceStrings2.GetString(-923583898),
				ResourceStrings2.GetString(-923583894),
				ResourceStrings2.GetString(-923583874),
				ResourceStrings2.GetString(-923583934),
				ResourceStrings2.GetString(-923583914),
				ResourceStrings2.GetString(-923583910),
				ResourceStrings2.GetString(-923583954),
				ResourceStrings2.GetString(-923583950),
				ResourceStrings2.GetString(-923583994),
				ResourceStrings2.GetString(-923583990),
				ResourceStrings2.GetString(-923583970),
				ResourceStrings2.GetString(-923583518),
				ResourceStrings2.GetString(-923583498),
				ResourceStrings2.GetString(-923583494),
				ResourceStrings2.GetString(-923583538),
				ResourceStrings2.GetString(-923583534),
				ResourceStrings2.GetString(-923583578)
			});
			rule.SetTag(string.Empty);
			return rule;
		}
		// This twenty-six-entry Fixed rule has an empty tag and unique strings.
		if (name == ResourceStrings2.GetString(-923595409))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923595409));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Fixed);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923583574),
				ResourceStrings2.GetString(-923583554),
				ResourceStrings2.GetString(-923583614),
				ResourceStrings2.GetString(-923583594),
				ResourceStrings2.GetString(-923583590),
				ResourceStrings2.GetString(-923583634),
				ResourceStrings2.GetString(-923583630),
				ResourceStrings2.GetString(-923583674),
				ResourceStrings2.GetString(-923583670),
				ResourceStrings2.GetString(-923583650),
				ResourceStrings2.GetString(-923583710),
				ResourceStrings2.GetString(-923583690),
				ResourceStrings2.GetString(-923583686),
				ResourceStrings2.GetString(-923583730),
				ResourceStrings2.GetString(-923583726),
				ResourceStrings2.GetString(-923583258),
				ResourceStrings2.GetString(-923583254),
				ResourceStrings2.GetString(-923583234),
				ResourceStrings2.GetString(-923583294),
				ResourceStrings2.GetString(-923583274),
				ResourceStrings2.GetString(-923583270),
				ResourceStrings2.GetString(-923583314),
				ResourceStrings2.GetString(-923583310),
				ResourceStrings2.GetString(-923583354),
				ResourceStrings2.GetString(-923583350),
				ResourceStrings2.GetString(-923583330)
			});
			rule.SetTag(string.Empty);
			return rule;
		}
		// This fourteen-entry Fixed rule has an empty tag.
		if (name == ResourceStrings2.GetString(-923595441))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923595441));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Fixed);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923583390),
				ResourceStrings2.GetString(-923583370),
				ResourceStrings2.GetString(-923583366),
				ResourceStrings2.GetString(-923583410),
				ResourceStrings2.GetString(-923583406),
				ResourceStrings2.GetString(-923583450),
				ResourceStrings2.GetString(-923583446),
				ResourceStrings2.GetString(-923583426),
				ResourceStrings2.GetString(-923583486),
				ResourceStrings2.GetString(-923583466),
				ResourceStrings2.GetString(-923583462),
				ResourceStrings2.GetString(-923582994),
				ResourceStrings2.GetString(-923582990),
				ResourceStrings2.GetString(-923583034)
			});
			rule.SetTag(string.Empty);
			return rule;
		}
		// This thirteen-entry Fixed rule has an empty tag.
		if (name == ResourceStrings2.GetString(-923595479))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923595479));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Fixed);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923583030),
				ResourceStrings2.GetString(-923583010),
				ResourceStrings2.GetString(-923583070),
				ResourceStrings2.GetString(-923583050),
				ResourceStrings2.GetString(-923583046),
				ResourceStrings2.GetString(-923583090),
				ResourceStrings2.GetString(-923583086),
				ResourceStrings2.GetString(-923583130),
				ResourceStrings2.GetString(-923583126),
				ResourceStrings2.GetString(-923583106),
				ResourceStrings2.GetString(-923583166),
				ResourceStrings2.GetString(-923583146),
				ResourceStrings2.GetString(-923583142)
			});
			rule.SetTag(string.Empty);
			return rule;
		}
		// This twenty-eight-entry Fixed rule makes no SetTag call. The rule keyed -923595039
		// contains all twenty-eight of these strings in a different order, plus four more.
		if (name == ResourceStrings2.GetString(-923595499))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923595499));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Fixed);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923583186),
				ResourceStrings2.GetString(-923583181),
				ResourceStrings2.GetString(-923583176),
				ResourceStrings2.GetString(-923583219),
				ResourceStrings2.GetString(-923583214),
				ResourceStrings2.GetString(-923582750),
				ResourceStrings2.GetString(-923582729),
				ResourceStrings2.GetString(-923582724),
				ResourceStrings2.GetString(-923582783),
				ResourceStrings2.GetString(-923582762),
				ResourceStrings2.GetString(-923582757),
				ResourceStrings2.GetString(-923582816),
				ResourceStrings2.GetString(-923582795),
				ResourceStrings2.GetString(-923582790),
				ResourceStrings2.GetString(-923582833),
				ResourceStrings2.GetString(-923582828),
				ResourceStrings2.GetString(-923582823),
				ResourceStrings2.GetString(-923582866),
				ResourceStrings2.GetString(-923582861),
				ResourceStrings2.GetString(-923582856),
				ResourceStrings2.GetString(-923582899),
				ResourceStrings2.GetString(-923582894),
				ResourceStrings2.GetString(-923582937),
				ResourceStrings2.GetString(-923582932),
				ResourceStrings2.GetString(-923582927),
				ResourceStrings2.GetString(-923582970),
				ResourceStrings2.GetString(-923582965),
				ResourceStrings2.GetString(-923582960)
			});
			return rule;
		}
		// This thirty-two-entry Fixed rule has no tag call. Every string of the list keyed
		// -923595499 appears here, reordered, along with four extra strings, so the two rules map
		// positions to strings differently.
		if (name == ResourceStrings2.GetString(-923595039))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923595039));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Fixed);
			rule.AddNames(new string[]
			{
				ResourceStrings2.GetString(-923583186),
				ResourceStrings2.GetString(-923583181),
				ResourceStrings2.GetString(-923582491),
				ResourceStrings2.GetString(-923582894),
				ResourceStrings2.GetString(-923582937),
				ResourceStrings2.GetString(-923583176),
				ResourceStrings2.GetString(-923582486),
				ResourceStrings2.GetString(-923582724),
				ResourceStrings2.GetString(-923582932),
				ResourceStrings2.GetString(-923583219),
				ResourceStrings2.GetString(-923582927),
				ResourceStrings2.GetString(-923582856),
				ResourceStrings2.GetString(-923582729),
				ResourceStrings2.GetString(-923582465),
				ResourceStrings2.GetString(-923582833),
				ResourceStrings2.GetString(-923582899),
				ResourceStrings2.GetString(-923582866),
				ResourceStrings2.GetString(-923582970),
				ResourceStrings2.GetString(-923582783),
				ResourceStrings2.GetString(-923582965),
				ResourceStrings2.GetString(-923582828),
				ResourceStrings2.GetString(-923582960),
				ResourceStrings2.GetString(-923582823),
				ResourceStrings2.GetString(-923582861),
				ResourceStrings2.GetString(-923582757),
				ResourceStrings2.GetString(-923582524),
				ResourceStrings2.GetString(-923582816),
				ResourceStrings2.GetString(-923582795),
				ResourceStrings2.GetString(-923582790),
				ResourceStrings2.GetString(-923582750),
				ResourceStrings2.GetString(-923583214),
				ResourceStrings2.GetString(-923582762)
			});
			return rule;
		}
		// Additive rules begin here. Values and strings alternate in one object array, with each
		// int boxed before its string, and the weights are listed from largest to smallest. There
		// are twenty-seven pairs from 400 down to 1. Entries exist for 15 through 19 and for 10,
		// but none for 11 to 14, so 14 can only be made from this table as 10 + 4, while 17 has an
		// entry of its own. For example, 387 is 300 + 80 + 7.
		if (name == ResourceStrings2.GetString(-923595016))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923595016));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Additive);
			rule.SetMinValue(1f);
			rule.SetMinValue(float.PositiveInfinity);
			// The array must keep an even length with each int directly before its string, because
			// AddPairs receives a flat object[] with no type checking at compile time. A missing
			// string would shift every later pair by one position.
			rule.AddPairs(new object[]
			{
				400, ResourceStrings2.GetString(-923582519),
				300, ResourceStrings2.GetString(-923582498),
				200, ResourceStrings2.GetString(-923582557),
				100, ResourceStrings2.GetString(-923582552),
				90, ResourceStrings2.GetString(-923582531),
				80, ResourceStrings2.GetString(-923582590),
				70, ResourceStrings2.GetString(-923582569),
				60, ResourceStrings2.GetString(-923582564),
				50, ResourceStrings2.GetString(-923582623),
				40, ResourceStrings2.GetString(-923582602),
				30, ResourceStrings2.GetString(-923582597),
				20, ResourceStrings2.GetString(-923582656),
				19, ResourceStrings2.GetString(-923582635),
				18, ResourceStrings2.GetString(-923582682),
				17, ResourceStrings2.GetString(-923582665),
				16, ResourceStrings2.GetString(-923582664),
				15, ResourceStrings2.GetString(-923582711),
				10, ResourceStrings2.GetString(-923582694),
				9, ResourceStrings2.GetString(-923586321),
				8, ResourceStrings2.GetString(-923586316),
				7, ResourceStrings2.GetString(-923586311),
				6, ResourceStrings2.GetString(-923586354),
				5, ResourceStrings2.GetString(-923586349),
				4, ResourceStrings2.GetString(-923586344),
				3, ResourceStrings2.GetString(-923586387),
				2, ResourceStrings2.GetString(-923586382),
				1, ResourceStrings2.GetString(-923586425)
			});
			return rule;
		}
		// This table has seven weights: 1000, 500, 100, 50, 10, 5 and 1. Each string also appears
		// in the Alphabetic list keyed -923517290. With no combined weights such as 900 or 4, 1994
		// has to be built by repeating entries: 1000 + 500 + 100×4 + 50 + 10×4 + 1×4.
		if (name == ResourceStrings2.GetString(-923595061))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923595061));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Additive);
			rule.SetMinValue(1f);
			rule.SetMinValue(4999f);
			rule.AddPairs(new object[]
			{
				1000, ResourceStrings2.GetString(-923597266),
				500, ResourceStrings2.GetString(-923597154),
				100, ResourceStrings2.GetString(-923597176),
				50, ResourceStrings2.GetString(-923597224),
				10, ResourceStrings2.GetString(-923596854),
				5, ResourceStrings2.GetString(-923596802),
				1, ResourceStrings2.GetString(-923587522)
			});
			return rule;
		}
		// This table has the same seven weights as the previous one. Its strings come from the
		// list keyed -923517256. As an example, 2024 uses 1000 twice, 10 twice and 1 four times.
		if (name == ResourceStrings2.GetString(-923595102))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923595102));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Additive);
			rule.SetMinValue(1f);
			rule.SetMinValue(4999f);
			rule.AddPairs(new object[]
			{
				1000, ResourceStrings2.GetString(-923596960),
				500, ResourceStrings2.GetString(-923597674),
				100, ResourceStrings2.GetString(-923597696),
				50, ResourceStrings2.GetString(-923592829),
				10, ResourceStrings2.GetString(-923597038),
				5, ResourceStrings2.GetString(-923597050),
				1, ResourceStrings2.GetString(-923596914)
			});
			return rule;
		}
		// This table has thirteen weights. It adds 900, 400, 90, 40, 9 and 4, with strings of
		// their own, to the seven weights of the table keyed -923595061, whose strings it reuses.
		// With these combined weights, 1994 needs only one entry each: 1000 + 900 + 90 + 4.
		if (name == ResourceStrings2.GetString(-923517666))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923517666));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Additive);
			rule.SetMinValue(1f);
			rule.SetMinValue(4999f);
			rule.AddPairs(new object[]
			{
				1000, ResourceStrings2.GetString(-923597266),
				900, ResourceStrings2.GetString(-923586420),
				500, ResourceStrings2.GetString(-923597154),
				400, ResourceStrings2.GetString(-923586401),
				100, ResourceStrings2.GetString(-923597176),
				90, ResourceStrings2.GetString(-923586462),
				50, ResourceStrings2.GetString(-923597224),
				40, ResourceStrings2.GetString(-923586443),
				10, ResourceStrings2.GetString(-923596854),
				9, ResourceStrings2.GetString(-923586440),
				5, ResourceStrings2.GetString(-923596802),
				4, ResourceStrings2.GetString(-923586485),
				1, ResourceStrings2.GetString(-923587522)
			});
			return rule;
		}
		// This thirteen-weight table mirrors the one keyed -923517666. It reuses the seven strings
		// of the table keyed -923595102 and adds its own strings for 900, 400, 90, 40, 9 and 4.
		// For example, 49 becomes 40 + 9 instead of 10×4 + 5 + 1×4.
		if (name == ResourceStrings2.GetString(-923517696))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923517696));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Additive);
			rule.SetMinValue(1f);
			rule.SetMinValue(4999f);
			rule.AddPairs(new object[]
			{
				1000, ResourceStrings2.GetString(-923596960),
				900, ResourceStrings2.GetString(-923586466),
				500, ResourceStrings2.GetString(-923597674),
				400, ResourceStrings2.GetString(-923586527),
				100, ResourceStrings2.GetString(-923597696),
				90, ResourceStrings2.GetString(-923586508),
				50, ResourceStrings2.GetString(-923592829),
				40, ResourceStrings2.GetString(-923586553),
				10, ResourceStrings2.GetString(-923597038),
				9, ResourceStrings2.GetString(-923586550),
				5, ResourceStrings2.GetString(-923597050),
				4, ResourceStrings2.GetString(-923586531),
				1, ResourceStrings2.GetString(-923596914)
			});
			return rule;
		}
		// This table has thirty-six pairs, one for each nonzero digit in each of four decimal
		// places. Any value from 1 to 9999 can therefore be written with at most one entry per
		// place. For example, 4096 is 4000 + 90 + 6, with the hundreds place skipped because no
		// entry stands for a zero there.
		if (name == ResourceStrings2.GetString(-923595079))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923595079));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Additive);
			rule.SetMinValue(1f);
			rule.SetMinValue(9999f);
			rule.AddPairs(new object[]
			{
				9000, ResourceStrings2.GetString(-923586080),
				8000, ResourceStrings2.GetString(-923586059),
				7000, ResourceStrings2.GetString(-923586054),
				6000, ResourceStrings2.GetString(-923586097),
				5000, ResourceStrings2.GetString(-923586092),
				4000, ResourceStrings2.GetString(-923586087),
				3000, ResourceStrings2.GetString(-923586130),
				2000, ResourceStrings2.GetString(-923586125),
				1000, ResourceStrings2.GetString(-923586120),
				900, ResourceStrings2.GetString(-923586163),
				800, ResourceStrings2.GetString(-923586158),
				700, ResourceStrings2.GetString(-923586201),
				600, ResourceStrings2.GetString(-923586196),
				500, ResourceStrings2.GetString(-923586191),
				400, ResourceStrings2.GetString(-923586234),
				300, ResourceStrings2.GetString(-923586229),
				200, ResourceStrings2.GetString(-923586224),
				100, ResourceStrings2.GetString(-923586267),
				90, ResourceStrings2.GetString(-923586262),
				80, ResourceStrings2.GetString(-923586241),
				70, ResourceStrings2.GetString(-923586300),
				60, ResourceStrings2.GetString(-923586295),
				50, ResourceStrings2.GetString(-923586274),
				40, ResourceStrings2.GetString(-923585821),
				30, ResourceStrings2.GetString(-923585816),
				20, ResourceStrings2.GetString(-923585795),
				10, ResourceStrings2.GetString(-923585854),
				9, ResourceStrings2.GetString(-923585833),
				8, ResourceStrings2.GetString(-923585828),
				7, ResourceStrings2.GetString(-923585887),
				6, ResourceStrings2.GetString(-923585866),
				5, ResourceStrings2.GetString(-923585861),
				4, ResourceStrings2.GetString(-923585920),
				3, ResourceStrings2.GetString(-923585899),
				2, ResourceStrings2.GetString(-923585894),
				1, ResourceStrings2.GetString(-923585937)
			});
			return rule;
		}
		// This thirty-six-pair table uses the same weights as the previous one but different
		// strings. For example, 606 becomes 600 + 6.
		if (name == ResourceStrings2.GetString(-923595116))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923595116));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Additive);
			rule.SetMinValue(1f);
			rule.SetMinValue(9999f);
			rule.AddPairs(new object[]
			{
				9000, ResourceStrings2.GetString(-923585932),
				8000, ResourceStrings2.GetString(-923585927),
				7000, ResourceStrings2.GetString(-923585970),
				6000, ResourceStrings2.GetString(-923585965),
				5000, ResourceStrings2.GetString(-923585960),
				4000, ResourceStrings2.GetString(-923586003),
				3000, ResourceStrings2.GetString(-923585998),
				2000, ResourceStrings2.GetString(-923586041),
				1000, ResourceStrings2.GetString(-923586036),
				900, ResourceStrings2.GetString(-923586031),
				800, ResourceStrings2.GetString(-923585562),
				700, ResourceStrings2.GetString(-923585557),
				600, ResourceStrings2.GetString(-923585552),
				500, ResourceStrings2.GetString(-923585595),
				400, ResourceStrings2.GetString(-923585590),
				300, ResourceStrings2.GetString(-923585569),
				200, ResourceStrings2.GetString(-923585628),
				100, ResourceStrings2.GetString(-923585623),
				90, ResourceStrings2.GetString(-923585602),
				80, ResourceStrings2.GetString(-923585661),
				70, ResourceStrings2.GetString(-923585656),
				60, ResourceStrings2.GetString(-923585635),
				50, ResourceStrings2.GetString(-923585694),
				40, ResourceStrings2.GetString(-923585673),
				30, ResourceStrings2.GetString(-923585668),
				20, ResourceStrings2.GetString(-923585727),
				10, ResourceStrings2.GetString(-923585706),
				9, ResourceStrings2.GetString(-923585701),
				8, ResourceStrings2.GetString(-923585760),
				7, ResourceStrings2.GetString(-923585739),
				6, ResourceStrings2.GetString(-923585734),
				5, ResourceStrings2.GetString(-923585777),
				4, ResourceStrings2.GetString(-923585772),
				3, ResourceStrings2.GetString(-923585767),
				2, ResourceStrings2.GetString(-923585298),
				1, ResourceStrings2.GetString(-923585293)
			});
			return rule;
		}
		// This thirty-six-pair table is identical, value for value and string for string, to the
		// one keyed -923595116. The arrays are separate literals, so changing one does not change
		// the other.
		if (name == ResourceStrings2.GetString(-923517274))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923517274));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Additive);
			rule.SetMinValue(1f);
			rule.SetMinValue(9999f);
			rule.AddPairs(new object[]
			{
				9000, ResourceStrings2.GetString(-923585932),
				8000, ResourceStrings2.GetString(-923585927),
				7000, ResourceStrings2.GetString(-923585970),
				6000, ResourceStrings2.GetString(-923585965),
				5000, ResourceStrings2.GetString(-923585960),
				4000, ResourceStrings2.GetString(-923586003),
				3000, ResourceStrings2.GetString(-923585998),
				2000, ResourceStrings2.GetString(-923586041),
				1000, ResourceStrings2.GetString(-923586036),
				900, ResourceStrings2.GetString(-923586031),
				800, ResourceStrings2.GetString(-923585562),
				700, ResourceStrings2.GetString(-923585557),
				600, ResourceStrings2.GetString(-923585552),
				500, ResourceStrings2.GetString(-923585595),
				400, ResourceStrings2.GetString(-923585590),
				300, ResourceStrings2.GetString(-923585569),
				200, ResourceStrings2.GetString(-923585628),
				100, ResourceStrings2.GetString(-923585623),
				90, ResourceStrings2.GetString(-923585602),
				80, ResourceStrings2.GetString(-923585661),
				70, ResourceStrings2.GetString(-923585656),
				60, ResourceStrings2.GetString(-923585635),
				50, ResourceStrings2.GetString(-923585694),
				40, ResourceStrings2.GetString(-923585673),
				30, ResourceStrings2.GetString(-923585668),
				20, ResourceStrings2.GetString(-923585727),
				10, ResourceStrings2.GetString(-923585706),
				9, ResourceStrings2.GetString(-923585701),
				8, ResourceStrings2.GetString(-923585760),
				7, ResourceStrings2.GetString(-923585739),
				6, ResourceStrings2.GetString(-923585734),
				5, ResourceStrings2.GetString(-923585777),
				4, ResourceStrings2.GetString(-923585772),
				3, ResourceStrings2.GetString(-923585767),
				2, ResourceStrings2.GetString(-923585298),
				1, ResourceStrings2.GetString(-923585293)
			});
			return rule;
		}
		// This table puts a single 10000 weight above the usual 9000-to-1 set, giving thirty-seven
		// pairs. For example, 12345 splits as 10000 + 2000 + 300 + 40 + 5.
		if (name == ResourceStrings2.GetString(-923517257))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923517257));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Additive);
			rule.SetMinValue(1f);
			rule.SetMinValue(19999f);
			rule.AddPairs(new object[]
			{
				10000, ResourceStrings2.GetString(-923585288),
				9000, ResourceStrings2.GetString(-923585332),
				8000, ResourceStrings2.GetString(-923585328),
				7000, ResourceStrings2.GetString(-923585372),
				6000, ResourceStrings2.GetString(-923585368),
				5000, ResourceStrings2.GetString(-923585348),
				4000, ResourceStrings2.GetString(-923585408),
				3000, ResourceStrings2.GetString(-923585388),
				2000, ResourceStrings2.GetString(-923585384),
				1000, ResourceStrings2.GetString(-923585428),
				900, ResourceStrings2.GetString(-923585424),
				800, ResourceStrings2.GetString(-923585468),
				700, ResourceStrings2.GetString(-923585464),
				600, ResourceStrings2.GetString(-923585444),
				500, ResourceStrings2.GetString(-923585504),
				400, ResourceStrings2.GetString(-923585484),
				300, ResourceStrings2.GetString(-923585480),
				200, ResourceStrings2.GetString(-923585524),
				100, ResourceStrings2.GetString(-923585520),
				90, ResourceStrings2.GetString(-923585052),
				80, ResourceStrings2.GetString(-923585048),
				70, ResourceStrings2.GetString(-923585028),
				60, ResourceStrings2.GetString(-923585088),
				50, ResourceStrings2.GetString(-923585068),
				40, ResourceStrings2.GetString(-923585064),
				30, ResourceStrings2.GetString(-923585108),
				20, ResourceStrings2.GetString(-923585104),
				10, ResourceStrings2.GetString(-923585148),
				9, ResourceStrings2.GetString(-923585144),
				8, ResourceStrings2.GetString(-923585124),
				7, ResourceStrings2.GetString(-923585184),
				6, ResourceStrings2.GetString(-923585164),
				5, ResourceStrings2.GetString(-923585160),
				4, ResourceStrings2.GetString(-923585204),
				3, ResourceStrings2.GetString(-923585200),
				2, ResourceStrings2.GetString(-923585244),
				1, ResourceStrings2.GetString(-923585240)
			});
			return rule;
		}
		// This table has thirty-six pairs. For each weight n from 1 to 9, the string is entry n,
		// counting from zero, of the Numeric list keyed -923596575. The weights from 10 upward use
		// strings of their own.
		if (name == ResourceStrings2.GetString(-923595153))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923595153));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Additive);
			rule.SetMinValue(1f);
			rule.SetMinValue(9999f);
			rule.AddPairs(new object[]
			{
				9000, ResourceStrings2.GetString(-923585220),
				8000, ResourceStrings2.GetString(-923585267),
				7000, ResourceStrings2.GetString(-923585250),
				6000, ResourceStrings2.GetString(-923584785),
				5000, ResourceStrings2.GetString(-923584784),
				4000, ResourceStrings2.GetString(-923584831),
				3000, ResourceStrings2.GetString(-923584814),
				2000, ResourceStrings2.GetString(-923584861),
				1000, ResourceStrings2.GetString(-923584844),
				900, ResourceStrings2.GetString(-923584839),
				800, ResourceStrings2.GetString(-923584886),
				700, ResourceStrings2.GetString(-923584869),
				600, ResourceStrings2.GetString(-923584916),
				500, ResourceStrings2.GetString(-923584899),
				400, ResourceStrings2.GetString(-923584946),
				300, ResourceStrings2.GetString(-923584929),
				200, ResourceStrings2.GetString(-923584992),
				100, ResourceStrings2.GetString(-923584975),
				90, ResourceStrings2.GetString(-923585018),
				80, ResourceStrings2.GetString(-923585001),
				70, ResourceStrings2.GetString(-923585000),
				60, ResourceStrings2.GetString(-923584535),
				50, ResourceStrings2.GetString(-923584518),
				40, ResourceStrings2.GetString(-923584565),
				30, ResourceStrings2.GetString(-923584548),
				20, ResourceStrings2.GetString(-923584595),
				10, ResourceStrings2.GetString(-923584578),
				9, ResourceStrings2.GetString(-923592413),
				8, ResourceStrings2.GetString(-923592354),
				7, ResourceStrings2.GetString(-923592375),
				6, ResourceStrings2.GetString(-923592380),
				5, ResourceStrings2.GetString(-923592321),
				4, ResourceStrings2.GetString(-923592342),
				3, ResourceStrings2.GetString(-923592347),
				2, ResourceStrings2.GetString(-923592304),
				1, ResourceStrings2.GetString(-923592309)
			});
			return rule;
		}
		// This table sets the "、" tag before adding pairs and includes a pair for 0, making
		// thirty-seven pairs. For each weight from 0 to 9, the string is the entry at that index
		// in the Numeric list keyed -923470304, so 0 takes that list's first string and 9 its
		// tenth. A value such as 705 becomes 700 + 5.
		if (name == ResourceStrings2.GetString(-923595141))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923595141));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Additive);
			rule.SetTag('、'.ToString());
			rule.SetMinValue(0f);
			rule.SetMinValue(9999f);
			rule.AddPairs(new object[]
			{
				9000, ResourceStrings2.GetString(-923584637),
				8000, ResourceStrings2.GetString(-923584622),
				7000, ResourceStrings2.GetString(-923584671),
				6000, ResourceStrings2.GetString(-923584656),
				5000, ResourceStrings2.GetString(-923584689),
				4000, ResourceStrings2.GetString(-923584674),
				3000, ResourceStrings2.GetString(-923584723),
				2000, ResourceStrings2.GetString(-923584708),
				1000, ResourceStrings2.GetString(-923584757),
				900, ResourceStrings2.GetString(-923584737),
				800, ResourceStrings2.GetString(-923580178),
				700, ResourceStrings2.GetString(-923580163),
				600, ResourceStrings2.GetString(-923580212),
				500, ResourceStrings2.GetString(-923580197),
				400, ResourceStrings2.GetString(-923580246),
				300, ResourceStrings2.GetString(-923580231),
				200, ResourceStrings2.GetString(-923580280),
				100, ResourceStrings2.GetString(-923580313),
				90, ResourceStrings2.GetString(-923580309),
				80, ResourceStrings2.GetString(-923580294),
				70, ResourceStrings2.GetString(-923580343),
				60, ResourceStrings2.GetString(-923580328),
				50, ResourceStrings2.GetString(-923580361),
				40, ResourceStrings2.GetString(-923580410),
				30, ResourceStrings2.GetString(-923580395),
				20, ResourceStrings2.GetString(-923579932),
				10, ResourceStrings2.GetString(-923579917),
				9, ResourceStrings2.GetString(-923598560),
				8, ResourceStrings2.GetString(-923598500),
				7, ResourceStrings2.GetString(-923598520),
				6, ResourceStrings2.GetString(-923598524),
				5, ResourceStrings2.GetString(-923598480),
				4, ResourceStrings2.GetString(-923598484),
				3, ResourceStrings2.GetString(-923598440),
				2, ResourceStrings2.GetString(-923598444),
				1, ResourceStrings2.GetString(-923598464),
				0, ResourceStrings2.GetString(-923598404)
			});
			// SetNodeName links this rule to the Numeric rule keyed -923470304, whose strings fill
			// this table's 0-to-9 entries. The link is only a string, not a reference, so it stays
			// correct only while both places use the same GetString integer.
			rule.SetNodeName(ResourceStrings2.GetString(-923470304));
			return rule;
		}
		// This thirty-seven-pair table has the "、" tag and a 0 entry. It shares its 900, 800, 700,
		// 600 and 400 strings, and its 9, 8, 7, 6 and 4 strings, with the table keyed -923595141.
		// The other weights, including 0, use different strings.
		if (name == ResourceStrings2.GetString(-923595181))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923595181));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Additive);
			rule.SetTag('、'.ToString());
			rule.SetMinValue(0f);
			rule.SetMinValue(9999f);
			rule.AddPairs(new object[]
			{
				9000, ResourceStrings2.GetString(-923579961),
				8000, ResourceStrings2.GetString(-923579946),
				7000, ResourceStrings2.GetString(-923579995),
				6000, ResourceStrings2.GetString(-923579980),
				5000, ResourceStrings2.GetString(-923580029),
				4000, ResourceStrings2.GetString(-923580014),
				3000, ResourceStrings2.GetString(-923580063),
				2000, ResourceStrings2.GetString(-923580048),
				1000, ResourceStrings2.GetString(-923580081),
				900, ResourceStrings2.GetString(-923584737),
				800, ResourceStrings2.GetString(-923580178),
				700, ResourceStrings2.GetString(-923580163),
				600, ResourceStrings2.GetString(-923580212),
				500, ResourceStrings2.GetString(-923580066),
				400, ResourceStrings2.GetString(-923580246),
				300, ResourceStrings2.GetString(-923580115),
				200, ResourceStrings2.GetString(-923580100),
				100, ResourceStrings2.GetString(-923580149),
				90, ResourceStrings2.GetString(-923580134),
				80, ResourceStrings2.GetString(-923579671),
				70, ResourceStrings2.GetString(-923579656),
				60, ResourceStrings2.GetString(-923579689),
				50, ResourceStrings2.GetString(-923579738),
				40, ResourceStrings2.GetString(-923579723),
				30, ResourceStrings2.GetString(-923579772),
				20, ResourceStrings2.GetString(-923579757),
				10, ResourceStrings2.GetString(-923579806),
				9, ResourceStrings2.GetString(-923598560),
				8, ResourceStrings2.GetString(-923598500),
				7, ResourceStrings2.GetString(-923598520),
				6, ResourceStrings2.GetString(-923598524),
				5, ResourceStrings2.GetString(-923579791),
				4, ResourceStrings2.GetString(-923598484),
				3, ResourceStrings2.GetString(-923579835),
				2, ResourceStrings2.GetString(-923579831),
				1, ResourceStrings2.GetString(-923579811),
				0, ResourceStrings2.GetString(-923579871)
			});
			// This rule links to the same Numeric rule by name as the table keyed -923595141, even
			// though its own 0, 1, 2, 3 and 5 strings are not taken from that rule's list.
			rule.SetNodeName(ResourceStrings2.GetString(-923470304));
			return rule;
		}
		// This thirty-seven-pair table has the "、" tag and a 0 entry but no SetNodeName call.
		// Nearly all its strings are its own. The exception is the weight 4, whose string also
		// appears in the Alphabetic list keyed -923596505.
		if (name == ResourceStrings2.GetString(-923595219))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923595219));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Additive);
			rule.SetTag('、'.ToString());
			rule.SetMinValue(0f);
			rule.SetMinValue(9999f);
			rule.AddPairs(new object[]
			{
				9000, ResourceStrings2.GetString(-923579851),
				8000, ResourceStrings2.GetString(-923579900),
				7000, ResourceStrings2.GetString(-923579885),
				6000, ResourceStrings2.GetString(-923579422),
				5000, ResourceStrings2.GetString(-923579407),
				4000, ResourceStrings2.GetString(-923579456),
				3000, ResourceStrings2.GetString(-923579425),
				2000, ResourceStrings2.GetString(-923579474),
				1000, ResourceStrings2.GetString(-923579459),
				900, ResourceStrings2.GetString(-923579508),
				800, ResourceStrings2.GetString(-923579493),
				700, ResourceStrings2.GetString(-923579542),
				600, ResourceStrings2.GetString(-923579527),
				500, ResourceStrings2.GetString(-923579576),
				400, ResourceStrings2.GetString(-923579609),
				300, ResourceStrings2.GetString(-923579594),
				200, ResourceStrings2.GetString(-923579643),
				100, ResourceStrings2.GetString(-923579628),
				90, ResourceStrings2.GetString(-923579165),
				80, ResourceStrings2.GetString(-923579150),
				70, ResourceStrings2.GetString(-923579199),
				60, ResourceStrings2.GetString(-923579184),
				50, ResourceStrings2.GetString(-923579217),
				40, ResourceStrings2.GetString(-923579202),
				30, ResourceStrings2.GetString(-923579251),
				20, ResourceStrings2.GetString(-923579236),
				10, ResourceStrings2.GetString(-923579285),
				9, ResourceStrings2.GetString(-923579270),
				8, ResourceStrings2.GetString(-923579314),
				7, ResourceStrings2.GetString(-923579310),
				6, ResourceStrings2.GetString(-923579354),
				5, ResourceStrings2.GetString(-923579350),
				4, ResourceStrings2.GetString(-923592733),
				3, ResourceStrings2.GetString(-923579330),
				2, ResourceStrings2.GetString(-923579390),
				1, ResourceStrings2.GetString(-923579370),
				0, ResourceStrings2.GetString(-923579366)
			});
			return rule;
		}
		// This table matches the one keyed -923595141 pair for pair except at 0, which uses the
		// string from the table keyed -923595181. It also makes no SetNodeName call.
		if (name == ResourceStrings2.GetString(-923595262))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923595262));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Additive);
			rule.SetTag('、'.ToString());
			rule.SetMinValue(0f);
			rule.SetMinValue(9999f);
			rule.AddPairs(new object[]
			{
				9000, ResourceStrings2.GetString(-923584637),
				8000, ResourceStrings2.GetString(-923584622),
				7000, ResourceStrings2.GetString(-923584671),
				6000, ResourceStrings2.GetString(-923584656),
				5000, ResourceStrings2.GetString(-923584689),
				4000, ResourceStrings2.GetString(-923584674),
				3000, ResourceStrings2.GetString(-923584723),
				2000, ResourceStrings2.GetString(-923584708),
				1000, ResourceStrings2.GetString(-923584757),
				900, ResourceStrings2.GetString(-923584737),
				800, ResourceStrings2.GetString(-923580178),
				700, ResourceStrings2.GetString(-923580163),
				600, ResourceStrings2.GetString(-923580212),
				500, ResourceStrings2.GetString(-923580197),
				400, ResourceStrings2.GetString(-923580246),
				300, ResourceStrings2.GetString(-923580231),
				200, ResourceStrings2.GetString(-923580280),
				100, ResourceStrings2.GetString(-923580313),
				90, ResourceStrings2.GetString(-923580309),
				80, ResourceStrings2.GetString(-923580294),
				70, ResourceStrings2.GetString(-923580343),
				60, ResourceStrings2.GetString(-923580328),
				50, ResourceStrings2.GetString(-923580361),
				40, ResourceStrings2.GetString(-923580410),
				30, ResourceStrings2.GetString(-923580395),
				20, ResourceStrings2.GetString(-923579932),
				10, ResourceStrings2.GetString(-923579917),
				9, ResourceStrings2.GetString(-923598560),
				8, ResourceStrings2.GetString(-923598500),
				7, ResourceStrings2.GetString(-923598520),
				6, ResourceStrings2.GetString(-923598524),
				5, ResourceStrings2.GetString(-923598480),
				4, ResourceStrings2.GetString(-923598484),
				3, ResourceStrings2.GetString(-923598440),
				2, ResourceStrings2.GetString(-923598444),
				1, ResourceStrings2.GetString(-923598464),
				0, ResourceStrings2.GetString(-923579871)
			});
			return rule;
		}
		// This thirty-seven-pair table has the "、" tag. Its 900-to-400 and 9-to-4 entries match
		// the table keyed -923595141, its 0 entry matches the table keyed -923595181, and its
		// remaining strings are its own. It has no SetNodeName call.
		if (name == ResourceStrings2.GetString(-923594778))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923594778));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Additive);
			rule.SetTag('、'.ToString());
			rule.SetMinValue(0f);
			rule.SetMinValue(9999f);
			rule.AddPairs(new object[]
			{
				9000, ResourceStrings2.GetString(-923578898),
				8000, ResourceStrings2.GetString(-923578883),
				7000, ResourceStrings2.GetString(-923578932),
				6000, ResourceStrings2.GetString(-923578917),
				5000, ResourceStrings2.GetString(-923578966),
				4000, ResourceStrings2.GetString(-923578951),
				3000, ResourceStrings2.GetString(-923579000),
				2000, ResourceStrings2.GetString(-923579033),
				1000, ResourceStrings2.GetString(-923579018),
				900, ResourceStrings2.GetString(-923584737),
				800, ResourceStrings2.GetString(-923580178),
				700, ResourceStrings2.GetString(-923580163),
				600, ResourceStrings2.GetString(-923580212),
				500, ResourceStrings2.GetString(-923580197),
				400, ResourceStrings2.GetString(-923580246),
				300, ResourceStrings2.GetString(-923579067),
				200, ResourceStrings2.GetString(-923579052),
				100, ResourceStrings2.GetString(-923579101),
				90, ResourceStrings2.GetString(-923580134),
				80, ResourceStrings2.GetString(-923579671),
				70, ResourceStrings2.GetString(-923579656),
				60, ResourceStrings2.GetString(-923579689),
				50, ResourceStrings2.GetString(-923579086),
				40, ResourceStrings2.GetString(-923579723),
				30, ResourceStrings2.GetString(-923579135),
				20, ResourceStrings2.GetString(-923579120),
				10, ResourceStrings2.GetString(-923578641),
				9, ResourceStrings2.GetString(-923598560),
				8, ResourceStrings2.GetString(-923598500),
				7, ResourceStrings2.GetString(-923598520),
				6, ResourceStrings2.GetString(-923598524),
				5, ResourceStrings2.GetString(-923598480),
				4, ResourceStrings2.GetString(-923598484),
				3, ResourceStrings2.GetString(-923578626),
				2, ResourceStrings2.GetString(-923578686),
				1, ResourceStrings2.GetString(-923578666),
				0, ResourceStrings2.GetString(-923579871)
			});
			return rule;
		}
		// This table has twenty-seven pairs, from 900 down to 1, so any value from 1 to 999 fits
		// with one entry per place. For example, 999 is 900 + 90 + 9. The strings for 2 to 5, 7 to
		// 80 and 100 to 800 are, in order, every entry of the Alphabetic list keyed -923517204
		// except its fifth. The weights 1, 6, 90 and 900 have strings of their own.
		if (name == ResourceStrings2.GetString(-923594756))
		{
			rule = new EscapedTextDecoder(ResourceStrings2.GetString(-923594756));
			rule.SetShape(EscapedTextDecoder.ShapeDescriptor.Additive);
			rule.SetMinValue(1f);
			rule.SetMinValue(999f);
			rule.AddPairs(new object[]
			{
				900, ResourceStrings2.GetString(-923578662),
				800, ResourceStrings2.GetString(-923588341),
				700, ResourceStrings2.GetString(-923588346),
				600, ResourceStrings2.GetString(-923588303),
				500, ResourceStrings2.GetString(-923588308),
				400, ResourceStrings2.GetString(-923588313),
				300, ResourceStrings2.GetString(-923588270),
				200, ResourceStrings2.GetString(-923588275),
				100, ResourceStrings2.GetString(-923588232),
				90, ResourceStrings2.GetString(-923578705),
				80, ResourceStrings2.GetString(-923588237),
				70, ResourceStrings2.GetString(-923588242),
				60, ResourceStrings2.GetString(-923588199),
				50, ResourceStrings2.GetString(-923588204),
				40, ResourceStrings2.GetString(-923588209),
				30, ResourceStrings2.GetString(-923588166),
				20, ResourceStrings2.GetString(-923588171),
				10, ResourceStrings2.GetString(-923588192),
				9, ResourceStrings2.GetString(-923588133),
				8, ResourceStrings2.GetString(-923588138),
				7, ResourceStrings2.GetString(-923588159),
				6, ResourceStrings2.GetString(-923578700),
				5, ResourceStrings2.GetString(-923588105),
				4, ResourceStrings2.GetString(-923588126),
				3, ResourceStrings2.GetString(-923588579),
				2, ResourceStrings2.GetString(-923588600),
				1, ResourceStrings2.GetString(-923578747)
			});
			return rule;
		}
		// When no key matches, the method does not return null or throw. It recurses once with the
		// key of the ten-entry Numeric rule keyed -923517607, which matches on the second pass.
		// The returned decoder is named with that key, not with the name the caller passed.
		return this.CreateRule(ResourceStrings2.GetString(-923517607));
	}
}
