/*
 * Works with crs flag sets, testing each flag against an IMatcher and turning it into message
 * text. A flag in presentPairs applies when the matcher matches its nbd requirement, and a flag in
 * absentPairs applies when it does not. ResolveFlag returns the first flag that applies in table
 * order, then tests 32768 by itself, and returns 0 if nothing applies. FormatDescription picks a
 * format by flag group and fills it with a word chosen by the numeric range of item.bovx(), then
 * item.bovw(), then the flag's name.
 */
using System;
internal static partial class FlagMapper
{
	/// <summary>
	/// Order matters: ResolveFlag checks every entry here before any absentPairs entry, and the
	/// first hit wins.
	/// </summary>
	private static readonly FlagPair[] presentPairs = new FlagPair[]
	{
		new FlagPair((crs)1, (nbd)4),
		new FlagPair((crs)2, (nbd)8),
		new FlagPair((crs)4, (nbd)16),
		new FlagPair((crs)8, (nbd)32),
		new FlagPair((crs)16, (nbd)64),
		new FlagPair((crs)32, (nbd)256),
		new FlagPair((crs)64, (nbd)512),
		new FlagPair((crs)128, (nbd)1024),
		new FlagPair((crs)256, (nbd)8192),
		new FlagPair((crs)512, (nbd)16384)
	};
	/// <summary>
	/// 32768 is not in this table. ResolveFlag tests it last, and it applies only when the matcher
	/// matches neither nbd 16 nor nbd 32.
	/// </summary>
	private static readonly FlagPair[] absentPairs = new FlagPair[]
	{
		new FlagPair((crs)1024, (nbd)1),
		new FlagPair((crs)2048, (nbd)2),
		new FlagPair((crs)4096, (nbd)4),
		new FlagPair((crs)8192, (nbd)16),
		new FlagPair((crs)16384, (nbd)32),
		new FlagPair((crs)65536, (nbd)128),
		new FlagPair((crs)131072, (nbd)2048),
		new FlagPair((crs)262144, (nbd)4096),
		new FlagPair((crs)524288, (nbd)32768),
		new FlagPair((crs)1048576, (nbd)65536),
		new FlagPair((crs)2097152, (nbd)131072)
	};
	internal static string FormatDescription(gxp item, crs flag)
	{
		return string.Format(GetFormat(flag), DescribeKind(item.bovx()), item.bovw(), GetFlagName(flag));
	}
	private static string GetFormat(crs flag)
	{
		// Flags 1 to 512 share one format, 1048576 has its own, and the other absent-group flags
		// share a third. Zero or a combination of bits throws.
		switch (flag)
		{
		case (crs)1:
		case (crs)2:
		case (crs)4:
		case (crs)8:
		case (crs)16:
		case (crs)32:
		case (crs)64:
		case (crs)128:
		case (crs)256:
		case (crs)512:
			return StringTable.cgza(1247183650);
		case (crs)1024:
		case (crs)2048:
		case (crs)4096:
		case (crs)8192:
		case (crs)16384:
		case (crs)32768:
		case (crs)65536:
		case (crs)131072:
		case (crs)262144:
		case (crs)524288:
		case (crs)2097152:
			return StringTable.cgza(1247183615);
		case (crs)1048576:
			return StringTable.cgza(1247183562);
		default:
			throw new InvalidOperationException();
		}
	}
	private static string GetFlagName(crs flag)
	{
		switch (flag)
		{
		case (crs)1024:
			return StringTable.cgza(1247183522);
		case (crs)2048:
			return StringTable.cgza(1247183517);
		// Some names are shared by a present flag and an absent flag, for example 1 and 4096.
		case (crs)1:
		case (crs)4096:
			return StringTable.cgza(1247183503);
		case (crs)2:
			return StringTable.cgza(1247183478);
		case (crs)4:
		case (crs)8192:
			return StringTable.cgza(1247183453);
		case (crs)8:
		case (crs)16384:
			return StringTable.cgza(1247183425);
		case (crs)32768:
			return StringTable.cgza(1247183407);
		case (crs)16:
			return StringTable.cgza(1247183372);
		case (crs)65536:
			return StringTable.cgza(1247183330);
		case (crs)32:
			return StringTable.cgza(1247183297);
		case (crs)64:
			return StringTable.cgza(1247183257);
		case (crs)128:
			return StringTable.cgza(1247183233);
		case (crs)256:
			return StringTable.cgza(1247183198);
		case (crs)512:
			return StringTable.cgza(1247183144);
		case (crs)131072:
			return StringTable.cgza(1247183103);
		case (crs)262144:
			return StringTable.cgza(1247183051);
		case (crs)524288:
			return StringTable.cgza(1247182998);
		case (crs)2097152:
			return StringTable.cgza(1247182980);
		case (crs)1048576:
			return StringTable.cgza(1247182936);
		default:
			throw new InvalidOperationException();
		}
	}
	private static string DescribeKind(quc kind)
	{
		// A kind outside both inclusive ranges, 19 to 44 and 47 to 60, makes DescribeKind throw.
		if (IsTextKind(kind))
		{
			return StringTable.cgza(1247182919);
		}
		if (IsObjectKind(kind))
		{
			return StringTable.cgza(1247182909);
		}
		throw new InvalidOperationException();
	}
	internal static bool IsTextKind(quc kind)
	{
		int value = (int)kind;
		return value >= 19 && value <= 44;
	}
	private static bool IsObjectKind(quc kind)
	{
		int value = (int)kind;
		return value >= 47 && value <= 60;
	}
	internal static bool IsComplexFlag(crs flags)
	{
		// Returns true if any one of the eight listed bits is set.
		return HasFlag(flags, (crs)4096) || HasFlag(flags, (crs)8192) || HasFlag(flags, (crs)16384) || HasFlag(flags, (crs)32768) || HasFlag(flags, (crs)65536) || HasFlag(flags, (crs)131072) || HasFlag(flags, (crs)262144) || HasFlag(flags, (crs)2097152);
	}
	internal static crs ResolveFlag(crs flags, IMatcher matcher)
	{
		for (int i = 0; i < presentPairs.Length; i++)
		{
			FlagPair pair = presentPairs[i];
			// Example: flags 2|1024 with a matcher that matches nbd 8 returns 2 before absentPairs
			// is looked at. With flags 1024 alone and no match for nbd 1, the result is 1024.
			if (HasFlag(flags, pair.GetFlag()) && matcher.Matches(pair.GetRequirement()))
			{
				return pair.GetFlag();
			}
		}
		for (int i = 0; i < absentPairs.Length; i++)
		{
			FlagPair pair = absentPairs[i];
			if (HasFlag(flags, pair.GetFlag()) && !matcher.Matches(pair.GetRequirement()))
			{
				return pair.GetFlag();
			}
		}
		if (HasFlag(flags, (crs)32768) && !matcher.Matches((nbd)16) && !matcher.Matches((nbd)32))
		{
			return (crs)32768;
		}
		return 0;
	}
	private static bool HasFlag(crs flags, crs flag)
	{
		// Checks that every bit of flag is present. Each call site passes a single bit, so this
		// tests that one bit.
		return (flags & flag) == flag;
	}
	private sealed partial class FlagPair
	{
		private readonly crs flag;
		private readonly nbd requirement;
		internal FlagPair(crs flag, nbd requirement)
		{
			this.flag = flag;
			this.requirement = requirement;
		}
	}
}
