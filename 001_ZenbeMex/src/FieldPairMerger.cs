/// <summary>
/// Reads a named record whose arguments fall into three groups of four column values, and can
/// collapse four equal entries into one attribute. Match works on a copy of the argument list. In
/// each group the head matcher takes the first run of arguments it accepts and removes them, and
/// the other three columns are filled only from that run. A group with no head match falls back to
/// default entries. Parsing returns null when the list is empty or when arguments remain after all
/// three groups.
/// </summary>
internal sealed class FieldPairMerger : NamedRecordReaderBase
{
	private ArgumentSpec[] patterns;

	internal FieldPairMerger()
		: base(StringTable.GetString(1247103472), false)
	{
	}

	internal override void Collapse(FieldCollection fields)
	{
		PropertyEntry first, second, third, fourth;
		first = fields[StringTable.GetString(1247102981)];
		second = fields[StringTable.GetString(1247618185)];
		third = fields[StringTable.GetString(1247618254)];
		fourth = fields[StringTable.GetString(1247105012)];
		// Collapsing happens only when all four entries exist and are equal. All four names are
		// recorded, and one attribute under the record's name takes the first entry's value and
		// flags.
		if (first != null && first.Equals(second) && first.Equals(third) && first.Equals(fourth))
		{
			fields.AddName(first.GetName());
			fields.AddName(second.GetName());
			fields.AddName(third.GetName());
			fields.AddName(fourth.GetName());
			fields.Set(new ClassAttribute(GetRecordName(), first.GetValue(), first.GetFlags()));
		}
	}

	protected override ArgumentSet Match(ArgumentList arguments, bool strict, bool extended)
	{
		if (arguments.GetCount() == 0)
		{
			return null;
		}
		FieldCollection result = new FieldCollection();
		// The groups consume arguments from this shared copy in order, so a later group only sees
		// what earlier groups left.
		ArgumentList remaining = new ArgumentList(arguments);
		ArgumentSet firstGroup = MatchGroup(MatcherFactory.Create(StringTable.GetString(1247617259)), MatcherFactory.Create(StringTable.GetString(1247617097)), MatcherFactory.Create(StringTable.GetString(1247618971)), MatcherFactory.Create(StringTable.GetString(1247618799)), remaining, strict, extended);
		if (firstGroup.GetCount() != 0)
		{
			result.SetAll(firstGroup);
		}
		ArgumentSet secondGroup = MatchGroup(MatcherFactory.Create(StringTable.GetString(1247617244)), MatcherFactory.Create(StringTable.GetString(1247617072)), MatcherFactory.Create(StringTable.GetString(1247618945)), MatcherFactory.Create(StringTable.GetString(1247618775)), remaining, strict, extended);
		if (secondGroup.GetCount() != 0)
		{
			result.SetAll(secondGroup);
		}
		ArgumentSet thirdGroup = MatchGroup(MatcherFactory.Create(StringTable.GetString(1247617221)), MatcherFactory.Create(StringTable.GetString(1247617055)), MatcherFactory.Create(StringTable.GetString(1247618927)), MatcherFactory.Create(StringTable.GetString(1247618751)), remaining, strict, extended);
		if (thirdGroup.GetCount() != 0)
		{
			result.SetAll(thirdGroup);
		}
		// Any argument that no group matched makes the whole match fail.
		if (remaining.GetCount() != 0)
		{
			return null;
		}
		return result.ToSnapshot();
	}

	private static ArgumentSet MatchGroup(ColumnMatcher head, ColumnMatcher second, ColumnMatcher third, ColumnMatcher fourth, ArgumentList arguments, bool strict, bool extended)
	{
		FieldCollection matched = new FieldCollection();
		int index = 0;
		while (index < arguments.GetCount())
		{
			int length;
			PropertyEntry entry = head.TryMatch(arguments, index, strict, extended, out length);
			if (entry == null)
			{
				index++;
			}
			else
			{
				ArgumentList taken = new ArgumentList();
				// Removing at the same index each time takes length consecutive arguments, because
				// later ones shift down.
				for (; length != 0; length--)
				{
					taken.Add(arguments[index]);
					arguments.RemoveAt(index);
				}
				matched.Set(entry);
				// The other three columns are matched only against the arguments taken for this
				// group, and the method returns after the first head match.
				foreach (ColumnMatcher matcher in new ColumnMatcher[] { second, third, fourth })
				{
					matched.SetAll(matcher.MatchAll(taken, strict, extended));
				}
				return matched.ToSnapshot();
			}
		}
		// When the head matches nowhere, each of the four matchers may supply a default, chosen
		// according to strict.
		foreach (ColumnMatcher matcher in new ColumnMatcher[] { head, second, third, fourth })
		{
			PropertyEntry fallback = matcher.GetDefault(strict);
			if (fallback != null)
			{
				matched.Set(fallback);
			}
		}
		return matched.ToSnapshot();
	}

	protected override AttributeValue2 ResolveFallback(ArgumentSet arguments)
	{
		return null;
	}

	protected override ArgumentSpec[] CreatePatterns()
	{
		// The array is built once and cached in patterns. It lists the twelve strings used by the
		// three groups in Match, with the first group's four flagged true and the other eight
		// false.
		if (patterns != null)
		{
			return patterns;
		}
		patterns = new ArgumentSpec[12];
		patterns[0] = new ArgumentSpec(StringTable.GetString(1247617259), true);
		patterns[1] = new ArgumentSpec(StringTable.GetString(1247617097), true);
		patterns[2] = new ArgumentSpec(StringTable.GetString(1247618971), true);
		patterns[3] = new ArgumentSpec(StringTable.GetString(1247618799), true);
		patterns[4] = new ArgumentSpec(StringTable.GetString(1247617244), false);
		patterns[5] = new ArgumentSpec(StringTable.GetString(1247617072), false);
		patterns[6] = new ArgumentSpec(StringTable.GetString(1247618945), false);
		patterns[7] = new ArgumentSpec(StringTable.GetString(1247618775), false);
		patterns[8] = new ArgumentSpec(StringTable.GetString(1247617221), false);
		patterns[9] = new ArgumentSpec(StringTable.GetString(1247617055), false);
		patterns[10] = new ArgumentSpec(StringTable.GetString(1247618927), false);
		patterns[11] = new ArgumentSpec(StringTable.GetString(1247618751), false);
		return patterns;
	}
}
