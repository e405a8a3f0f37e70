/*
 * Image resource with id 1032 holding a header version, two grid cycle values and a list of
 * guides, written as big-endian data. Json.NET serializes the three marked int fields and the
 * Guides property. The grid cycles default to 576 and the header version to 1.
 */
using System.Collections.Generic;

namespace SelneNo;

[Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
[Tag]
internal sealed class GuideSettings : PsdResource
{
	private readonly List<Placement> guides = new List<Placement>();

	[Newtonsoft.Json.JsonPropertyAttribute]
	private int headerVersion = 1;

	[Newtonsoft.Json.JsonPropertyAttribute]
	private int gridCycleX = 576;

	[Newtonsoft.Json.JsonPropertyAttribute]
	private int gridCycleY = 576;

	[Newtonsoft.Json.JsonConstructorAttribute]
	public GuideSettings()
	{
		SetId(1032);
	}

	/// <summary>
	/// The getter returns a copy, so edits to the array never reach the list. Assigning null just
	/// empties the list.
	/// </summary>
	[Newtonsoft.Json.JsonPropertyAttribute]
	public Placement[] Guides
	{
		get
		{
			return guides.ToArray();
		}
		set
		{
			guides.Clear();
			if (value != null)
			{
				guides.AddRange(value);
			}
		}
	}

	public int GetGuideCount()
	{
		return guides.Count;
	}

	public int GetHeaderVersion()
	{
		return headerVersion;
	}

	public void SetHeaderVersion(int version)
	{
		headerVersion = version;
	}

	public int GetGridCycleX()
	{
		return gridCycleX;
	}

	public void SetGridCycleX(int cycle)
	{
		gridCycleX = cycle;
	}

	public int GetGridCycleY()
	{
		return gridCycleY;
	}

	public void SetGridCycleY(int cycle)
	{
		gridCycleY = cycle;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int GetDataSize()
	{
		// Four 4-byte header fields plus 5 bytes per guide (a 4-byte location and a 1-byte
		// direction). Three guides give 16 + 15 = 31.
		return 16 + guides.Count * 5;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int GetMinimalVersion()
	{
		return 4;
	}

	protected override void WriteContent(StreamContainer stream)
	{
		stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(headerVersion));
		stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(gridCycleX));
		stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(gridCycleY));
		stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(guides.Count));
		foreach (Placement guide in guides)
		{
			// Each location is scaled by 32 when written, so a location of 10 is stored as 320.
			stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(guide.GetLocation() * 32));
			stream.WriteByte((byte)guide.GetDirection());
		}
	}
}
