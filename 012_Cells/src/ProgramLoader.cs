/*
 * Turns text, a reader, a text source or tokens into a run of the token visitor with a set of
 * rules. Every overload funnels into ExecuteTokensWith. Non-token inputs are tokenized by hpq.bmtj
 * with no nesting trackers, and overloads without flags use a new FlagPair2. The Build variants
 * also return the tree collected by a NodeTreeBuilder.
 */
using System.IO;

internal static class ProgramLoader
{
	internal static SessionContext BuildFromString(string text, Rule[] rules)
	{
		return BuildFromStringWith(text, new FlagPair2(), rules);
	}

	internal static SessionContext BuildFromStringWith(string text, FlagPair2 flags, Rule[] rules)
	{
		return BuildFromTokensWith(hpq.bmtj(text, new NestingTracker[0]), flags, rules);
	}

	internal static SessionContext BuildFromReader(TextReader reader, Rule[] rules)
	{
		return BuildFromReaderWith(reader, new FlagPair2(), rules);
	}

	internal static SessionContext BuildFromReaderWith(TextReader reader, FlagPair2 flags, Rule[] rules)
	{
		return BuildFromTokensWith(hpq.bmtj(reader, new NestingTracker[0]), flags, rules);
	}

	internal static SessionContext BuildFromSource(TextSource2 source, Rule[] rules)
	{
		return BuildFromSourceWith(source, new FlagPair2(), rules);
	}

	internal static SessionContext BuildFromSourceWith(TextSource2 source, FlagPair2 flags, Rule[] rules)
	{
		return BuildFromTokensWith(hpq.bmtj(source, new NestingTracker[0]), flags, rules);
	}

	internal static SessionContext BuildFromTokens(ElementGroup tokens, Rule[] rules)
	{
		return BuildFromTokensWith(tokens, new FlagPair2(), rules);
	}

	internal static SessionContext BuildFromTokensWith(ElementGroup tokens, FlagPair2 flags, Rule[] rules)
	{
		NodeTreeBuilder nodeTreeBuilder = new NodeTreeBuilder();
		// The builder is placed first, ahead of the caller's rules. For example, rules [A, B]
		// become [builder, A, B], and a null rules array gives just [builder].
		Rule[] array = ((rules != null) ? new Rule[rules.Length + 1] : new Rule[1] { nodeTreeBuilder });
		if (rules != null)
		{
			array[0] = nodeTreeBuilder;
			rules.CopyTo(array, 1);
		}
		ExecuteTokensWith(tokens, flags, array);
		// The root is read only after all tokens have been visited.
		return nodeTreeBuilder.GetRootNode();
	}

	internal static void ExecuteString(string text, Rule[] rules)
	{
		ExecuteStringWith(text, new FlagPair2(), rules);
	}

	internal static void ExecuteStringWith(string text, FlagPair2 flags, Rule[] rules)
	{
		ExecuteTokensWith(hpq.bmtj(text, new NestingTracker[0]), flags, rules);
	}

	internal static void ExecuteReader(TextReader reader, Rule[] rules)
	{
		ExecuteReaderWith(reader, new FlagPair2(), rules);
	}

	internal static void ExecuteReaderWith(TextReader reader, FlagPair2 flags, Rule[] rules)
	{
		ExecuteTokensWith(hpq.bmtj(reader, new NestingTracker[0]), flags, rules);
	}

	internal static void ExecuteSource(TextSource2 source, Rule[] rules)
	{
		ExecuteSourceWith(source, new FlagPair2(), rules);
	}

	internal static void ExecuteSourceWith(TextSource2 source, FlagPair2 flags, Rule[] rules)
	{
		ExecuteTokensWith(hpq.bmtj(source, new NestingTracker[0]), flags, rules);
	}

	internal static void ExecuteTokens(ElementGroup tokens, Rule[] rules)
	{
		ExecuteTokensWith(tokens, new FlagPair2(), rules);
	}

	internal static void ExecuteTokensWith(ElementGroup tokens, FlagPair2 flags, Rule[] rules)
	{
		// The visitor starts with no rules; each one is added through atpg in array order, and
		// null entries are skipped.
		RtfCommandVisitor visitor = new RtfCommandVisitor(flags, new Rule[0]);
		if (rules != null)
		{
			Rule[] array = rules;
			foreach (Rule rule in array)
			{
				if (rule != null)
				{
					visitor.atpg(rule);
				}
			}
		}
		// Visiting the tokens happens last, after every rule has been registered.
		visitor.atpg(tokens);
	}
}
