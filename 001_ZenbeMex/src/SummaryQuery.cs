/// <summary>
/// Reads an argument list as three groups of four columns. Each group's matches are taken out of a
/// shared working list, so later groups see only what earlier groups left. If every argument is
/// consumed, the matched values are returned with one extra ClassAttribute per present column, each
/// named with a common suffix; leftovers or an empty list yield null. GetColumns lists the same
/// twelve names group by group and marks only the first group's four as true. CreateSummary always
/// returns null.
/// </summary>
internal sealed class SummaryQuery : NamedRecordReaderBase
{
	private ArgumentSpec[] columns;

	internal SummaryQuery() : base(StringTable.cgza(1247611889), false)
	{
	}

	protected override ArgumentSet BuildResults(ArgumentList arguments, bool matchCase, bool allowMultiple)
	{
		if (arguments.dkzk() == 0) return null;
		var fields = new FieldCollection();
		// All group matching works on remaining, and its final count decides whether the call
		// succeeds.
		var remaining = new ArgumentList(arguments);
		var first = MatchGroup(
			MatcherFactory.dhvj(StringTable.cgza(1247617198)),
			MatcherFactory.dhvj(StringTable.cgza(1247617030)),
			MatcherFactory.dhvj(StringTable.cgza(1247618901)),
			MatcherFactory.dhvj(StringTable.cgza(1247618727)),
			remaining, matchCase, allowMultiple);
		// Each group's result is merged only when its byxy() is non-zero.
		if (first.byxy() != 0) fields.SetAll(first);
		var second = MatchGroup(
			MatcherFactory.dhvj(StringTable.cgza(1247617167)),
			MatcherFactory.dhvj(StringTable.cgza(1247619045)),
			MatcherFactory.dhvj(StringTable.cgza(1247618859)),
			MatcherFactory.dhvj(StringTable.cgza(1247618695)),
			remaining, matchCase, allowMultiple);
		if (second.byxy() != 0) fields.SetAll(second);
		var third = MatchGroup(
			MatcherFactory.dhvj(StringTable.cgza(1247617128)),
			MatcherFactory.dhvj(StringTable.cgza(1247619012)),
			MatcherFactory.dhvj(StringTable.cgza(1247618825)),
			MatcherFactory.dhvj(StringTable.cgza(1247618663)),
			remaining, matchCase, allowMultiple);
		if (third.byxy() != 0) fields.SetAll(third);

		// Any argument that no group consumed rejects the whole list.
		if (remaining.dkzk() == 0)
		{
			// Lookups read this snapshot, so the attributes added below do not feed back into it.
			// Entries go in by position within group: all primary columns first, then all second
			// columns, and so on.
			var snapshot = fields.ToSnapshot();
			AddSummaryEntry(fields, snapshot, StringTable.cgza(1247617198));
			AddSummaryEntry(fields, snapshot, StringTable.cgza(1247617167));
			AddSummaryEntry(fields, snapshot, StringTable.cgza(1247617128));
			AddSummaryEntry(fields, snapshot, StringTable.cgza(1247617030));
			AddSummaryEntry(fields, snapshot, StringTable.cgza(1247619045));
			AddSummaryEntry(fields, snapshot, StringTable.cgza(1247619012));
			AddSummaryEntry(fields, snapshot, StringTable.cgza(1247618901));
			AddSummaryEntry(fields, snapshot, StringTable.cgza(1247618859));
			AddSummaryEntry(fields, snapshot, StringTable.cgza(1247618825));
			AddSummaryEntry(fields, snapshot, StringTable.cgza(1247618727));
			AddSummaryEntry(fields, snapshot, StringTable.cgza(1247618695));
			AddSummaryEntry(fields, snapshot, StringTable.cgza(1247618663));
			return fields.ToSnapshot();
		}

		return null;
	}

	private static ArgumentSet MatchGroup(ColumnMatcher primary, ColumnMatcher second, ColumnMatcher third, ColumnMatcher fourth, ArgumentList arguments, bool matchCase, bool allowMultiple)
	{
		int index;
		var result = new FieldCollection();
		// Scans forward until the primary matcher accepts at some index; a miss advances by one,
		// and only the first hit in each group is used.
		for (index = 0; index < arguments.dkzk();)
		{
			int consumed;
			var entry = primary.afgy(arguments, index, matchCase, allowMultiple, out consumed);
			if (entry == null)
			{
				index++;
				continue;
			}
			var matched = new ArgumentList();
			// The index stays fixed while consumed counts down, so dkzj(index) on the source is
			// what brings each next argument into that slot. For [a, b, c, d] with a hit at 1
			// consuming 2, matched gets b and c, and the source keeps a and d.
			for (; consumed != 0; consumed--)
			{
				matched.dkzk(arguments[index]);
				arguments.dkzj(index);
			}
			result.Set(entry);
			// The other three matchers see only the consumed slice, not the rest of the list.
			foreach (var matcher in new[] {second, third, fourth})
				result.SetAll(matcher.akmj(matched, matchCase, allowMultiple));
			return result.ToSnapshot();
		}
		// With no primary hit, each matcher's ccpd fallback is set where it is non-null, and
		// nothing is removed from the list.
		foreach (var matcher in new[] {primary, second, third, fourth})
		{
			var fallback = matcher.ccpd(matchCase);
			if (fallback != null) result.Set(fallback);
		}
		return result.ToSnapshot();
	}

	private static void AddSummaryEntry(FieldCollection fields, ArgumentSet snapshot, string name)
	{
		var entry = snapshot[name];
		if (entry != null)
			fields.Add(new ClassAttribute(name + StringTable.cgza(1247618271), entry.bmlt(), false));
	}

	protected override AttributeValue2 CreateSummary(ArgumentSet arguments)
	{
		return null;
	}

	protected override ArgumentSpec[] GetColumns()
	{
		// The column list is built once on the first call and reused afterwards.
		if (columns != null) return columns;
		columns = new[]
		{
			new ArgumentSpec(StringTable.cgza(1247617198), true),
			new ArgumentSpec(StringTable.cgza(1247617030), true),
			new ArgumentSpec(StringTable.cgza(1247618901), true),
			new ArgumentSpec(StringTable.cgza(1247618727), true),
			new ArgumentSpec(StringTable.cgza(1247617167), false),
			new ArgumentSpec(StringTable.cgza(1247619045), false),
			new ArgumentSpec(StringTable.cgza(1247618859), false),
			new ArgumentSpec(StringTable.cgza(1247618695), false),
			new ArgumentSpec(StringTable.cgza(1247617128), false),
			new ArgumentSpec(StringTable.cgza(1247619012), false),
			new ArgumentSpec(StringTable.cgza(1247618825), false),
			new ArgumentSpec(StringTable.cgza(1247618663), false)
		};
		return columns;
	}
}
