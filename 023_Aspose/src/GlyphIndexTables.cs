/*
 * Holds four counts and four maps from uint keys to int values behind plain getters and setters,
 * with no validation: no count is tied to the size of any map. IsEmpty reports whether every count
 * is zero and every map is null.
 */
using System.Collections.Generic;

internal sealed class GlyphIndexTables
{
	/// <summary>
	/// Leaves every count at 0 and every map null, so a new instance reports IsEmpty as true.
	/// </summary>
	public GlyphIndexTables()
	{
	}

	public int GetGlyphCount()
	{
		return this.glyphCount;
	}

	public void SetGlyphCount(int value)
	{
		this.glyphCount = value;
	}

	public int GetCidCount()
	{
		return this.cidCount;
	}

	public void SetCidCount(int value)
	{
		this.cidCount = value;
	}

	public int GetRangeCount()
	{
		return this.rangeCount;
	}

	public void SetRangeCount(int value)
	{
		this.rangeCount = value;
	}

	public int GetGroupCount()
	{
		return this.groupCount;
	}

	public void SetGroupCount(int value)
	{
		this.groupCount = value;
	}

	public Dictionary<uint, int> GetGlyphMap()
	{
		return this.glyphMap;
	}

	/// <summary>
	/// Each map setter stores the reference given, not a copy, so later changes by the caller show
	/// through the getter.
	/// </summary>
	public void SetGlyphMap(Dictionary<uint, int> map)
	{
		this.glyphMap = map;
	}

	public Dictionary<uint, int> GetCidMap()
	{
		return this.cidMap;
	}

	public void SetCidMap(Dictionary<uint, int> map)
	{
		this.cidMap = map;
	}

	public Dictionary<uint, int> GetRangeMap()
	{
		return this.rangeMap;
	}

	public void SetRangeMap(Dictionary<uint, int> map)
	{
		this.rangeMap = map;
	}

	public Dictionary<uint, int> GetGroupMap()
	{
		return this.groupMap;
	}

	public void SetGroupMap(Dictionary<uint, int> map)
	{
		this.groupMap = map;
	}

	/// <summary>
	/// An allocated but empty map still makes this false: counts of 0 with SetGlyphMap(new
	/// Dictionary&lt;uint, int&gt;()) give false.
	/// </summary>
	public bool IsEmpty()
	{
		return this.GetGlyphCount() == 0 && this.GetCidCount() == 0 && this.GetRangeCount() == 0 && this.GetGroupCount() == 0 && this.GetGlyphMap() == null && this.GetCidMap() == null && this.GetRangeMap() == null && this.GetGroupMap() == null;
	}

	private int glyphCount;

	private int cidCount;

	private int rangeCount;

	private int groupCount;

	private Dictionary<uint, int> glyphMap;

	private Dictionary<uint, int> cidMap;

	private Dictionary<uint, int> rangeMap;

	private Dictionary<uint, int> groupMap;
}
