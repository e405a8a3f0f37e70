/*
 * Defines exactly three named levels, 2, 3 and 4. Each maps to fixed width bounds and to a
 * CipherState2 built from its level, and the private constructor rejects a null name.
 */
using System;
using System.Collections.Generic;

internal sealed class SizeLevel
{
	private readonly string name;

	private readonly int level;

	private static readonly Dictionary<string, SizeLevel> byName;

	public static readonly SizeLevel Small;

	public static readonly SizeLevel Medium;

	public static readonly SizeLevel Large;

	internal CipherState2 CreateLayout(RandomSource random)
	{
		return new CipherState2(level, random);
	}

	internal int GetLevel()
	{
		return level;
	}

	public string GetName()
	{
		return name;
	}

	internal int GetMaxWidth()
	{
		// Maximum widths rise by 768 per level: 1632, 2400, 3168. Other levels throw, though only
		// levels 2 to 4 are ever constructed.
		return level switch
		{
			2 => 1632, 
			3 => 2400, 
			4 => 3168, 
			_ => throw new InvalidOperationException(), 
		};
	}

	internal int GetMinWidth()
	{
		// Minimum widths rise by 384 per level, so level 3 spans 1184 to 2400.
		return level switch
		{
			2 => 800, 
			3 => 1184, 
			4 => 1568, 
			_ => throw new InvalidOperationException(), 
		};
	}

	internal int GetMargin()
	{
		return 64;
	}

	public override string ToString()
	{
		return GetName();
	}

	static SizeLevel()
	{
		Small = new SizeLevel(StringTable.cgza(1246147017), 2);
		Medium = new SizeLevel(StringTable.cgza(1246147000), 3);
		Large = new SizeLevel(StringTable.cgza(1246146991), 4);
		byName = new Dictionary<string, SizeLevel>
		{
			[Small.GetName()] = Small,
			[Medium.GetName()] = Medium,
			[Large.GetName()] = Large
		};
	}

	private SizeLevel(string levelName, int levelValue)
	{
		name = levelName ?? throw new ArgumentNullException(StringTable.cgza(1246147036));
		level = levelValue;
	}
}
