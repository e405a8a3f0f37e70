/*
 * Holds text runs with a style id and a style array for JSON. Because serialization is opt-in,
 * only Text, StyleId and Styles are written. The style indexes and stream segments kept through
 * the get/set methods stay out of JSON.
 */
using SelneNo.FileFormats.Cdr.Objects;
using Newtonsoft.Json;
using System.Collections.Generic;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class CdrStyleHolder
{
	private TextRunList text;

	private int styleId;

	private CdrStyle[] styles;

	private List<int> styleIndexes;

	private List<StreamSegment> entries;

	[JsonProperty]
	public TextRunList Text
	{
		get
		{
			return text;
		}
		set
		{
			text = value;
		}
	}

	[JsonProperty]
	public int StyleId
	{
		get
		{
			return styleId;
		}
		set
		{
			styleId = value;
		}
	}

	[JsonProperty]
	public CdrStyle[] Styles
	{
		get
		{
			return styles;
		}
		set
		{
			styles = value;
		}
	}

	public List<int> GetStyleIndexes()
	{
		return styleIndexes;
	}

	public void SetStyleIndexes(List<int> value)
	{
		styleIndexes = value;
	}

	public List<StreamSegment> GetEntries()
	{
		return entries;
	}

	public void SetEntries(List<StreamSegment> value)
	{
		entries = value;
	}
}
