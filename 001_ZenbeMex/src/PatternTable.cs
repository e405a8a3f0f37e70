/// <summary>
/// Builds once, at type initialization, a fixed array of 25 pattern sequences. Each sequence is
/// made of pattern items that either name literal text looked up from StringTable or stand for a
/// kind such as whitespace, switches or arguments, and each item carries an id and optional flags
/// and masks. Most sequences stand alone. Some have child items that share a PatternGroup, and some
/// chain to follow-on sequences through SetNext, with Link tying an argument child in an opening
/// sequence to one in its closing sequence. Three helpers build the simple shapes that many entries
/// share.
/// </summary>
internal static class PatternTable
{
	/// <summary>
	/// Element i holds the sequence from BuildPattern(i + 1), so reordering the list below shifts
	/// every index.
	/// </summary>
	internal static readonly PatternSequence[] Patterns = CreatePatterns();

	private static PatternSequence[] CreatePatterns()
	{
		return new PatternSequence[]
		{
			BuildPattern1(),
			BuildPattern2(),
			BuildPattern3(),
			BuildPattern4(),
			BuildPattern5(),
			BuildPattern6(),
			BuildPattern7(),
			BuildPattern8(),
			BuildPattern9(),
			BuildPattern10(),
			BuildPattern11(),
			BuildPattern12(),
			BuildPattern13(),
			BuildPattern14(),
			BuildPattern15(),
			BuildPattern16(),
			BuildPattern17(),
			BuildPattern18(),
			BuildPattern19(),
			BuildPattern20(),
			BuildPattern21(),
			BuildPattern22(),
			BuildPattern23(),
			BuildPattern24(),
			BuildPattern25()
		};
	}

	/// <summary>
	/// Leading whitespace item, then a repeatable switches item with 14 children: one any-value
	/// item and 13 named ones. AddRange(0, 10) and AddRange(10, 4) split the children into two
	/// consecutive ranges that together cover all 14. The arguments item after it has one named
	/// child and shares the same group object as the switches.
	/// </summary>
	private static PatternSequence BuildPattern1()
	{
		PatternGroup group = new PatternGroup();
		return new PatternSequence(new PatternItem[]
		{
			new PatternItem(PatternItemKind.Whitespace, (PatternItemId)3),
			new PatternItem(PatternItemKind.Switches, (PatternItemId)45).SetRepeated(true).SetChildren(group, new PatternItem[]
			{
				new PatternItem(PatternItemKind.AnyValue, (PatternItemId)5),
				new PatternItem(StringTable.Get(1247186309), (PatternItemId)6),
				new PatternItem(StringTable.Get(1247186288), (PatternItemId)7),
				new PatternItem(StringTable.Get(1247186279), (PatternItemId)8),
				new PatternItem(StringTable.Get(1247186259), (PatternItemId)9),
				new PatternItem(StringTable.Get(1247186253), (PatternItemId)10),
				new PatternItem(StringTable.Get(1247186227), (PatternItemId)11),
				new PatternItem(StringTable.Get(1247186220), (PatternItemId)12),
				new PatternItem(StringTable.Get(1247186202), (PatternItemId)13),
				new PatternItem(StringTable.Get(1247186185), (PatternItemId)14),
				new PatternItem(StringTable.Get(1247186168), (PatternItemId)15),
				new PatternItem(StringTable.Get(1247186165), (PatternItemId)16),
				new PatternItem(StringTable.Get(1247186150), (PatternItemId)17),
				new PatternItem(StringTable.Get(1247186130), (PatternItemId)18)
			}).AddRange(0, 10)
				.AddRange(10, 4),
			new PatternItem(PatternItemKind.Arguments, (PatternItemId)46).SetChildren(group, new PatternItem[]
			{
				new PatternItem(StringTable.Get(1247036432), (PatternItemId)47).SetFlags((PatternFlags)782).SetMask((PatternFlags)128)
			})
		});
	}

	private static PatternSequence BuildPattern2()
	{
		// One group is shared by the argument children of the opening and closing sequences.
		PatternGroup group = new PatternGroup();
		// Opening sequence: a named item, optional whitespace, then an arguments item, with
		// BlockFrame set as the sequence's handler type.
		PatternSequence sequence = new PatternSequence(new PatternItem[]
		{
			new PatternItem(StringTable.Get(1247186126), (PatternItemId)19).SetFlags((PatternFlags)4),
			new PatternItem(PatternItemKind.Whitespace, (PatternItemId)1).SetOptional(true),
			new PatternItem(PatternItemKind.Arguments, (PatternItemId)46).SetChildren(group, new PatternItem[]
			{
				new PatternItem(StringTable.Get(1247186104), (PatternItemId)49).SetFlags((PatternFlags)2062).SetMask((PatternFlags)896)
			})
		}).SetHandlerType(typeof(BlockFrame));
		// The closing sequence repeats the opening name and id as a read-only, recursive item,
		// followed by its own arguments item.
		PatternSequence closing = new PatternSequence(new PatternItem[]
		{
			new PatternItem(StringTable.Get(1247186126), (PatternItemId)19).SetReadOnly(true).SetRecursive(true)
				.SetFlags((PatternFlags)4),
			new PatternItem(PatternItemKind.Arguments, (PatternItemId)46).SetChildren(group, new PatternItem[]
			{
				new PatternItem(StringTable.Get(1247186101), (PatternItemId)48).SetMask((PatternFlags)2958)
			})
		});
		// Indices 2 and 1 are the positions of the arguments items in the opening and closing
		// sequences, so reordering those items breaks this link.
		PatternItem.Link(new PatternItem[] { sequence.GetItems()[2].GetChildren()[0], closing.GetItems()[1].GetChildren()[0] });
		// The closing sequence is the only successor of the opening one.
		return sequence.SetNext(new PatternSequence[] { closing });
	}

	private static PatternSequence BuildPattern3()
	{
		PatternGroup group = new PatternGroup();
		// Same opening and closing layout as BuildPattern2, but with ChangeTracker2 as the handler
		// type and two recursive sequences available in between.
		PatternSequence sequence = new PatternSequence(new PatternItem[]
		{
			new PatternItem(StringTable.Get(1247186080), (PatternItemId)20),
			new PatternItem(PatternItemKind.Whitespace, (PatternItemId)3).SetOptional(true),
			new PatternItem(PatternItemKind.Arguments, (PatternItemId)46).SetChildren(group, new PatternItem[]
			{
				new PatternItem(StringTable.Get(1247186104), (PatternItemId)49).SetFlags((PatternFlags)2062).SetMask((PatternFlags)896)
			})
		}).SetHandlerType(typeof(ChangeTracker2));
		// The middle sequence lists itself among its successors, so it can follow itself any
		// number of times.
		PatternSequence middle = new PatternSequence(new PatternItem[]
		{
			new PatternItem(StringTable.Get(1247186079), (PatternItemId)21).SetRecursive(true),
			new PatternItem(PatternItemKind.Whitespace, (PatternItemId)3).SetOptional(true)
		});
		// The last sequence can be followed only by the closing one.
		PatternSequence last = new PatternSequence(new PatternItem[]
		{
			new PatternItem(StringTable.Get(1247186058), (PatternItemId)22).SetRecursive(true)
		});
		PatternSequence closing = new PatternSequence(new PatternItem[]
		{
			new PatternItem(StringTable.Get(1247186080), (PatternItemId)20).SetReadOnly(true).SetRecursive(true),
			new PatternItem(PatternItemKind.Arguments, (PatternItemId)46).SetChildren(group, new PatternItem[]
			{
				new PatternItem(StringTable.Get(1247186101), (PatternItemId)48).SetMask((PatternFlags)2958)
			})
		});
		PatternItem.Link(new PatternItem[] { sequence.GetItems()[2].GetChildren()[0], closing.GetItems()[1].GetChildren()[0] });
		// After the opening, any of middle, last or closing may come next.
		sequence.SetNext(new PatternSequence[] { middle, last, closing });
		middle.SetNext(new PatternSequence[] { middle, last, closing });
		last.SetNext(new PatternSequence[] { closing });
		return sequence;
	}

	/// <summary>
	/// A named item and an optional whitespace item whose id, 2, differs from the id 3 used by most
	/// other sequences.
	/// </summary>
	private static PatternSequence BuildPattern4()
	{
		return new PatternSequence(new PatternItem[]
		{
			new PatternItem(StringTable.Get(1247186055), (PatternItemId)23),
			new PatternItem(PatternItemKind.Whitespace, (PatternItemId)2).SetOptional(true)
		});
	}

	private static PatternSequence BuildPattern5()
	{
		// Named item with flags and mask, optional whitespace, then arguments with five named
		// children. The children sit in a single range covering all five and have a group of their
		// own.
		return new PatternSequence(new PatternItem[]
		{
			new PatternItem(StringTable.Get(1247211506), (PatternItemId)24).SetFlags((PatternFlags)4096).SetMask((PatternFlags)910),
			new PatternItem(PatternItemKind.Whitespace, (PatternItemId)3).SetOptional(true),
			new PatternItem(PatternItemKind.Arguments, (PatternItemId)46).SetChildren(new PatternGroup(), new PatternItem[]
			{
				new PatternItem(StringTable.Get(1247186045), (PatternItemId)56),
				new PatternItem(StringTable.Get(1247186029), (PatternItemId)57),
				new PatternItem(StringTable.Get(1247186014), (PatternItemId)58),
				new PatternItem(StringTable.Get(1247185992), (PatternItemId)59),
				new PatternItem(StringTable.Get(1247185983), (PatternItemId)60)
			}).AddRange(0, 5)
		});
	}

	private static PatternSequence BuildPattern6()
	{
		// Here the arguments item is repeatable and its four children get no ranges, unlike those
		// in BuildPattern5; their ids run 52, 53, 55, 54 in list order.
		return new PatternSequence(new PatternItem[]
		{
			new PatternItem(StringTable.Get(1247034153), (PatternItemId)25).SetFlags((PatternFlags)1049359).SetMask((PatternFlags)128),
			new PatternItem(PatternItemKind.Whitespace, (PatternItemId)3).SetOptional(true),
			new PatternItem(PatternItemKind.Arguments, (PatternItemId)46).SetRepeated(true).SetChildren(new PatternGroup(), new PatternItem[]
			{
				new PatternItem(StringTable.Get(1247185967), (PatternItemId)52),
				new PatternItem(StringTable.Get(1247185947), (PatternItemId)53),
				new PatternItem(StringTable.Get(1247185928), (PatternItemId)55),
				new PatternItem(StringTable.Get(1247183858), (PatternItemId)54)
			})
		});
	}

	private static PatternSequence BuildPattern7()
	{
		// The name uses the same StringTable key as the argument child in BuildPattern1, under a
		// different id. Its one argument child shares both key and id 53 with a child in
		// BuildPattern6.
		return new PatternSequence(new PatternItem[]
		{
			new PatternItem(StringTable.Get(1247036432), (PatternItemId)26).SetFlags((PatternFlags)14).SetMask((PatternFlags)896),
			new PatternItem(PatternItemKind.Whitespace, (PatternItemId)3).SetOptional(true),
			new PatternItem(PatternItemKind.Arguments, (PatternItemId)46).SetChildren(new PatternGroup(), new PatternItem[]
			{
				new PatternItem(StringTable.Get(1247185947), (PatternItemId)53)
			})
		});
	}

	private static PatternSequence BuildPattern8()
	{
		// Same StringTable key as the opening of BuildPattern2, but with its own id and flags, no
		// arguments and no closing sequence.
		return new PatternSequence(new PatternItem[]
		{
			new PatternItem(StringTable.Get(1247186126), (PatternItemId)27).SetFlags((PatternFlags)8192),
			new PatternItem(PatternItemKind.Whitespace, (PatternItemId)1).SetOptional(true)
		});
	}

	/// <summary>
	/// BuildPattern9 through BuildPattern16 differ only in key, id and flags, and all get a zero
	/// mask through BuildPlainPattern.
	/// </summary>
	private static PatternSequence BuildPattern9()
	{
		return BuildPlainPattern(StringTable.Get(1247031777), (PatternItemId)28, (PatternFlags)2129920);
	}

	private static PatternSequence BuildPattern10()
	{
		return BuildPlainPattern(StringTable.Get(1247031760), (PatternItemId)29, (PatternFlags)2130000);
	}

	private static PatternSequence BuildPattern11()
	{
		return BuildPlainPattern(StringTable.Get(1247183853), (PatternItemId)30, (PatternFlags)2130000);
	}

	private static PatternSequence BuildPattern12()
	{
		return BuildPlainPattern(StringTable.Get(1247022065), (PatternItemId)31, (PatternFlags)2113600);
	}

	private static PatternSequence BuildPattern13()
	{
		return BuildPlainPattern(StringTable.Get(1247183844), (PatternItemId)32, (PatternFlags)2179072);
	}

	private static PatternSequence BuildPattern14()
	{
		return BuildPlainPattern(StringTable.Get(1247183825), (PatternItemId)33, (PatternFlags)2113536);
	}

	private static PatternSequence BuildPattern15()
	{
		return BuildPlainPattern(StringTable.Get(1247183810), (PatternItemId)34, (PatternFlags)2113536);
	}

	private static PatternSequence BuildPattern16()
	{
		return BuildPlainPattern(StringTable.Get(1247183792), (PatternItemId)35, (PatternFlags)2113632);
	}

	/// <summary>
	/// BuildPattern17 through BuildPattern19 each gain a closing sequence that repeats their name
	/// and id.
	/// </summary>
	private static PatternSequence BuildPattern17()
	{
		return BuildRecursivePattern(StringTable.Get(1247183783), (PatternItemId)36, (PatternFlags)14, (PatternFlags)128);
	}

	private static PatternSequence BuildPattern18()
	{
		return BuildRecursivePattern(StringTable.Get(1247183767), (PatternItemId)37, (PatternFlags)14, (PatternFlags)128);
	}

	private static PatternSequence BuildPattern19()
	{
		return BuildRecursivePattern(StringTable.Get(1247183751), (PatternItemId)38, (PatternFlags)526, (PatternFlags)128);
	}

	private static PatternSequence BuildPattern20()
	{
		// Ends with a required whitespace item of id 4 after the optional one; BuildPattern25 has
		// the same shape.
		return new PatternSequence(new PatternItem[]
		{
			new PatternItem(StringTable.Get(1247103720), (PatternItemId)39).SetFlags((PatternFlags)14).SetMask((PatternFlags)128),
			new PatternItem(PatternItemKind.Whitespace, (PatternItemId)3).SetOptional(true),
			new PatternItem(PatternItemKind.Whitespace, (PatternItemId)4)
		});
	}

	private static PatternSequence BuildPattern21()
	{
		// The whitespace after the name is required here rather than optional, and the two
		// argument children form one range. The first child's key matches the argument child of
		// BuildPattern2, under a different id.
		return new PatternSequence(new PatternItem[]
		{
			new PatternItem(StringTable.Get(1247183728), (PatternItemId)40).SetMask((PatternFlags)2190),
			new PatternItem(PatternItemKind.Whitespace, (PatternItemId)3),
			new PatternItem(PatternItemKind.Arguments, (PatternItemId)46).SetChildren(new PatternGroup(), new PatternItem[]
			{
				new PatternItem(StringTable.Get(1247186104), (PatternItemId)50),
				new PatternItem(StringTable.Get(1247183712), (PatternItemId)51)
			}).AddRange(0, 2)
		});
	}

	private static PatternSequence BuildPattern22()
	{
		// A single named item that sets flags only.
		return new PatternSequence(new PatternItem[]
		{
			new PatternItem(StringTable.Get(1247183709), (PatternItemId)41).SetFlags((PatternFlags)524288)
		});
	}

	private static PatternSequence BuildPattern23()
	{
		// A single named item that sets a mask only.
		return new PatternSequence(new PatternItem[]
		{
			new PatternItem(StringTable.Get(1247183690), (PatternItemId)42).SetMask((PatternFlags)1024)
		});
	}

	private static PatternSequence BuildPattern24()
	{
		// Built through BuildPlainPattern, like BuildPattern9 through BuildPattern16.
		return BuildPlainPattern(StringTable.Get(1247183673), (PatternItemId)43, (PatternFlags)131072);
	}

	private static PatternSequence BuildPattern25()
	{
		return new PatternSequence(new PatternItem[]
		{
			new PatternItem(StringTable.Get(1247183669), (PatternItemId)44).SetFlags((PatternFlags)262144),
			new PatternItem(PatternItemKind.Whitespace, (PatternItemId)3).SetOptional(true),
			new PatternItem(PatternItemKind.Whitespace, (PatternItemId)4)
		});
	}

	/// <summary>
	/// Base sequence whose only successor is a one-item closing sequence. That item repeats the
	/// same name, id, flags and mask as a read-only recursive item.
	/// </summary>
	private static PatternSequence BuildRecursivePattern(string name, PatternItemId id, PatternFlags flags, PatternFlags mask)
	{
		return BuildBasePattern(name, id, flags, mask).SetNext(new PatternSequence[]
		{
			new PatternSequence(new PatternItem[]
			{
				new PatternItem(name, id).SetReadOnly(true).SetRecursive(true)
					.SetFlags(flags)
					.SetMask(mask)
			})
		});
	}

	/// <summary>
	/// Base sequence with a zero mask and no successor.
	/// </summary>
	private static PatternSequence BuildPlainPattern(string name, PatternItemId id, PatternFlags flags)
	{
		return BuildBasePattern(name, id, flags, (PatternFlags)0);
	}

	/// <summary>
	/// Every helper-built sequence starts as the named item followed by optional whitespace of id
	/// 3.
	/// </summary>
	private static PatternSequence BuildBasePattern(string name, PatternItemId id, PatternFlags flags, PatternFlags mask)
	{
		return new PatternSequence(new PatternItem[]
		{
			new PatternItem(name, id).SetFlags(flags).SetMask(mask),
			new PatternItem(PatternItemKind.Whitespace, (PatternItemId)3).SetOptional(true)
		});
	}
}
