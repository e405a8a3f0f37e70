/*
 * Holds two list types and a glyph reader/writer for TrueType-style loca and glyf tables.
 * ElementList and ShapeList forward their list operations to a private List and let a visitor
 * refill or walk them. GlyphLoader reads the loca offsets once and then does one of two jobs.
 * ReadGlyphs traces the outlines of chosen glyphs into OutlineTracer objects. BuildGlyphTable
 * copies those glyphs into new glyf and loca streams with renumbered composite references, and
 * fetches them afterwards through the getters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

/// <summary>
/// A titled list of IPathEntity items; every IList member forwards to the private items list.
/// </summary>
internal sealed class ElementList : Element3, IList<IPathEntity>, ICollection<IPathEntity>, IEnumerable<IPathEntity>, IEnumerable, ITitled4
{
	private readonly List<IPathEntity> items;

	private string title;

	/// <summary>
	/// Counts as empty whenever the title is null or empty, whatever the list holds; with a title
	/// such as "A", it is empty only when Count is zero.
	/// </summary>
	[SpecialName]
	public bool IsEmpty()
	{
		if (!string.IsNullOrEmpty(GetTitle()))
		{
			return Count <= 0;
		}
		return true;
	}

	internal ElementList()
	{
		items = new List<IPathEntity>();
	}

	[SpecialName]
	public string GetTitle()
	{
		return title;
	}

	[SpecialName]
	public void SetTitle(string value)
	{
		title = value;
	}

	public int Count => items.Count;

	public bool IsReadOnly => false;

	public IPathEntity this[int index]
	{
		get
		{
			return items[index];
		}
		set
		{
			items[index] = value;
		}
	}

	/// <summary>
	/// Clears the items first so the visitor fills the list from nothing. The Element3 view is read
	/// only if reading the ITitled4 view returned true.
	/// </summary>
	public void Rebuild(IEntityVisitor2 visitor)
	{
		items.Clear();
		if (visitor.ReadChildren((ITitled4)this))
		{
			visitor.ReadChildren((Element3)this);
		}
	}

	public IPathEntity CreateItem()
	{
		return new NamedNode2();
	}

	/// <summary>
	/// Hands this object to the visitor as Element3 and then as ITitled4. Each item whose
	/// IsReadOnly() returns true is skipped; the others pass the visitor to their own Add.
	/// </summary>
	public void Accept(IVisitor5 visitor)
	{
		visitor.Add((Element3)this);
		visitor.Add((ITitled4)this);
		foreach (IPathEntity item in items)
		{
			if (item.IsReadOnly())
			{
				continue;
			}
			item.Add(visitor);
		}
	}

	public IEnumerator<IPathEntity> GetEnumerator()
	{
		return items.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	public void Add(IPathEntity item)
	{
		items.Add(item);
	}

	public void Clear()
	{
		items.Clear();
	}

	public bool Contains(IPathEntity item)
	{
		return items.Contains(item);
	}

	public void CopyTo(IPathEntity[] array, int arrayIndex)
	{
		items.CopyTo(array, arrayIndex);
	}

	public bool Remove(IPathEntity item)
	{
		return items.Remove(item);
	}

	public int IndexOf(IPathEntity item)
	{
		return items.IndexOf(item);
	}

	public void Insert(int index, IPathEntity item)
	{
		items.Insert(index, item);
	}

	public void RemoveAt(int index)
	{
		items.RemoveAt(index);
	}
}
/// <summary>
/// A list of ISourcedNode values; every IList member forwards to the private nodes list.
/// </summary>
internal sealed class ShapeList : IItemCollection, IList<ISourcedNode>, ICollection<ISourcedNode>, IEnumerable<ISourcedNode>, IEnumerable
{
	private readonly List<ISourcedNode> nodes;

	[SpecialName]
	public bool HasItems()
	{
		return Count <= 0;
	}

	internal ShapeList()
	{
		nodes = new List<ISourcedNode>();
	}

	public int Count => nodes.Count;

	public bool IsReadOnly => false;

	public ISourcedNode this[int index]
	{
		get
		{
			return nodes[index];
		}
		set
		{
			nodes[index] = value;
		}
	}

	/// <summary>
	/// Clears the nodes before asking the visitor to read children. IncludesNode always returns
	/// true, so ReadChildren always runs.
	/// </summary>
	public void AddItem(IEntityVisitor2 visitor)
	{
		nodes.Clear();
		if (IncludesNode(visitor))
		{
			visitor.ReadChildren((IItemCollection)this);
		}
	}

	public ISourcedNode GetLastItem()
	{
		return new NamedReference5();
	}

	/// <summary>
	/// VisitUnknown has an empty body, so after the visitor receives this list only the nodes are
	/// visited. Nodes whose HasChanges() returns true are skipped.
	/// </summary>
	public void AddItem(IVisitor5 visitor)
	{
		visitor.Add((IItemCollection)this);
		VisitUnknown(visitor);
		foreach (ISourcedNode item in nodes)
		{
			if (item.HasChanges())
			{
				continue;
			}
			item.AddSource(visitor);
		}
	}

	public IEnumerator<ISourcedNode> GetEnumerator()
	{
		return nodes.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	public void Add(ISourcedNode item)
	{
		nodes.Add(item);
	}

	public void Clear()
	{
		nodes.Clear();
	}

	public bool Contains(ISourcedNode item)
	{
		return nodes.Contains(item);
	}

	public void CopyTo(ISourcedNode[] array, int arrayIndex)
	{
		nodes.CopyTo(array, arrayIndex);
	}

	public bool Remove(ISourcedNode item)
	{
		return nodes.Remove(item);
	}

	public int IndexOf(ISourcedNode item)
	{
		return nodes.IndexOf(item);
	}

	public void Insert(int index, ISourcedNode item)
	{
		nodes.Insert(index, item);
	}

	public void RemoveAt(int index)
	{
		nodes.RemoveAt(index);
	}

	protected bool IncludesNode(IVisitor2 baseVisitor)
	{
		return true;
	}

	protected void VisitUnknown(IEntityVisitor3 unknownVisitor)
	{
	}
}
internal sealed class GlyphLoader
{
	/// <summary>
	/// These values match the TrueType composite-glyph component flags. They decide how many
	/// argument and transform bytes follow each component.
	/// </summary>
	[Flags]
	private enum GlyphFlags
	{
		ArgsAreWords = 1,
		ArgsAreXYValues = 2,
		RoundXYToGrid = 4,
		HasScale = 8,
		Reserved = 0x10,
		MoreComponents = 0x20,
		HasXYScale = 0x40,
		HasTwoByTwo = 0x80,
		HasInstructions = 0x100
	}

	private BinaryStreamReader reader;

	private StreamSource3 streamSource;

	/// <summary>
	/// When true, loca entries are 16-bit values holding half the byte offset; otherwise they are
	/// 32-bit byte offsets.
	/// </summary>
	private bool shortOffsets;

	/// <summary>
	/// Start offsets of each source glyph inside glyf. It is filled once by ReadOffsets and has no
	/// trailing end entry.
	/// </summary>
	private int[] glyphOffsets;

	/// <summary>
	/// Output glyph start offsets plus one final end offset, filled by CopyGlyphs and written by
	/// WriteLoca.
	/// </summary>
	private IntList newOffsets;

	private MemoryStream locaStream;

	private MemoryStream glyphStream;

	private MemoryStream compositeStream;

	/// <summary>
	/// Composite glyphs currently being expanded. ReadGlyph uses it to stop a component cycle from
	/// recursing forever.
	/// </summary>
	private readonly HashSet<int> activeComposites = new HashSet<int>();

	internal GlyphLoader(StreamSource3 source, bool shortFormat)
	{
		streamSource = source;
		shortOffsets = shortFormat;
	}

	internal MemoryStream GetLocaStream()
	{
		return locaStream;
	}

	internal MemoryStream GetGlyphStream()
	{
		return glyphStream;
	}

	internal MemoryStream GetCompositeStream()
	{
		return compositeStream;
	}

	/// <summary>
	/// The order matters. ReadOffsets must run before CopyGlyphs, which needs glyphOffsets, and
	/// CopyGlyphs must run before WriteLoca, which needs newOffsets. glyphMap can grow with
	/// composite components. The result is the offset count minus the trailing end offset, so 3
	/// glyphs give 4 offsets and a result of 3.
	/// </summary>
	internal int BuildGlyphTable(TaggedRecord locaTable, TaggedRecord glyphTable, FrameCache frameCache, SortedKeyValueList glyphMap)
	{
		using (Stream stream = streamSource.GetStream())
		{
			reader = new BinaryStreamReader(stream);
			ReadOffsets(locaTable);
			CopyGlyphs(glyphTable, frameCache, glyphMap);
			WriteLoca();
		}
		reader = null;
		return newOffsets.GetCount() - 1;
	}

	/// <summary>
	/// Tracers are stored in the supplied table, or a new one when it is null. An empty glyphMap
	/// returns that table without opening the stream.
	/// </summary>
	internal Hashtable ReadGlyphs(TaggedRecord locaTable, TaggedRecord glyphTable, SortedKeyValueList glyphMap, int size, int firstIndex, Hashtable outlines)
	{
		Hashtable hashtable = outlines;
		if (hashtable == null)
		{
			hashtable = new Hashtable();
		}
		if (glyphMap.GetCount() > 0)
		{
			using (Stream stream = streamSource.GetStream())
			{
				reader = new BinaryStreamReader(stream);
				ReadOffsets(locaTable);
				SortedKeyValueList inverted = InvertMap(glyphMap);
				// Keys start after firstIndex: with firstIndex 31 and three mapped glyphs, keys
				// 32, 33 and 34 receive the tracers of the inverted list's entries 0, 1 and 2.
				for (int i = firstIndex + 1; i < inverted.GetCount() + firstIndex + 1; i++)
				{
					OutlineTracer tracer = new OutlineTracer(size);
					int glyphIndex = (int)inverted.GetValueAt(i - (firstIndex + 1));
					ReadGlyph(glyphIndex, glyphTable, tracer, null);
					hashtable[i] = tracer;
				}
			}
			reader = null;
		}
		return hashtable;
	}

	private void ReadGlyph(int glyphIndex, TaggedRecord glyphTable, OutlineTracer tracer, Transform2 transform)
	{
		// An index past the offset table falls back to glyph 0.
		if (glyphIndex >= glyphOffsets.Length)
		{
			glyphIndex = 0;
		}
		reader.GetBaseStream().Position = glyphTable.GetCount() + glyphOffsets[glyphIndex];
		// A glyph starting at the table end, or whose next offset is equal, has no data, so the
		// tracer is left untouched.
		if (reader.GetBaseStream().Position == glyphTable.GetCount() + glyphTable.flags ||
			(glyphIndex + 1 < glyphOffsets.Length && glyphOffsets[glyphIndex + 1] == glyphOffsets[glyphIndex]))
		{
			return;
		}
		short contourCount = reader.ReadBigEndianInt16();
		// Steps back over the contour count because both glyph readers read it again as part of
		// the header.
		reader.GetBaseStream().Position -= 2L;
		if (contourCount < 0)
		{
			// A negative contour count marks a composite. Add fails if this glyph is already being
			// expanded, which breaks cycles. Removing it in finally lets the same composite appear
			// again in sibling branches.
			if (!activeComposites.Add(glyphIndex))
			{
				return;
			}
			try
			{
				ReadCompositeGlyph(tracer, glyphTable);
			}
			finally
			{
				activeComposites.Remove(glyphIndex);
			}
		}
		else
		{
			ReadSimpleGlyph(tracer, transform);
		}
	}

	/// <summary>
	/// Skips the contour count, loads the four header bounding values into the tracer in stream
	/// order, and then traces each component in turn.
	/// </summary>
	private void ReadCompositeGlyph(OutlineTracer tracer, TaggedRecord glyphTable)
	{
		reader.ReadBigEndianInt16();
		tracer.SetLeft(reader.ReadBigEndianInt16());
		tracer.SetRight(reader.ReadBigEndianInt16());
		tracer.SetTop(reader.ReadBigEndianInt16());
		tracer.SetBottom(reader.ReadBigEndianInt16());
		GlyphFlags flags;
		do
		{
			flags = (GlyphFlags)reader.ReadBigEndianUInt16();
			int componentIndex = reader.ReadBigEndianUInt16();
			int num = 0;
			int num2 = 0;
			// Arguments are two 16-bit values when ArgsAreWords is set, otherwise two bytes.
			// ArgsAreXYValues makes them signed.
			if ((flags & GlyphFlags.ArgsAreWords) != 0)
			{
				if ((flags & GlyphFlags.ArgsAreXYValues) != 0)
				{
					num = reader.ReadBigEndianInt16();
					num2 = reader.ReadBigEndianInt16();
				}
				else
				{
					num = reader.ReadBigEndianUInt16();
					num2 = reader.ReadBigEndianUInt16();
				}
			}
			else if ((flags & GlyphFlags.ArgsAreXYValues) != 0)
			{
				num = reader.ReadSByte();
				num2 = reader.ReadSByte();
			}
			else
			{
				num = reader.ReadByte();
				num2 = reader.ReadByte();
			}
			// Both arguments are multiplied by the grid's dwmr() value and converted with
			// PointsToTwentieths before being given to the grid.
			tracer.GetGrid().dwmp(UnitConverter3.PointsToTwentieths(num * tracer.GetGrid().dwmr()));
			tracer.GetGrid().dwmq(UnitConverter3.PointsToTwentieths(num2 * tracer.GetGrid().dwmr()));
			float scaleX = 1f;
			float scaleY = 1f;
			float shearX = 0f;
			float shearY = 0f;
			if ((flags & GlyphFlags.HasScale) != 0)
			{
				scaleX = ReadF2Dot14();
				scaleY = scaleX;
			}
			else if ((flags & GlyphFlags.HasXYScale) != 0)
			{
				scaleX = ReadF2Dot14();
				scaleY = ReadF2Dot14();
			}
			else if ((flags & GlyphFlags.HasTwoByTwo) != 0)
			{
				scaleX = ReadF2Dot14();
				shearY = ReadF2Dot14();
				shearX = ReadF2Dot14();
				scaleY = ReadF2Dot14();
			}
			Transform2 transform = new Transform2(scaleX, shearY, shearX, scaleY, 0.0, 0.0);
			// Saves the stream position because ReadGlyph seeks elsewhere for the component.
			// Restoring it keeps the component list in sync.
			long position = reader.GetBaseStream().Position;
			ReadGlyph(componentIndex, glyphTable, tracer, transform);
			reader.GetBaseStream().Position = position;
		}
		while ((flags & GlyphFlags.MoreComponents) != 0);
		// Only the flags of the last component say whether instructions follow. Their bytes are
		// skipped.
		if ((flags & GlyphFlags.HasInstructions) != 0)
		{
			int num3 = reader.ReadBigEndianUInt16();
			reader.ReadBytes(num3);
		}
	}

	/// <summary>
	/// Reads the contour end indices, flags, x values and y values, then gives each point to the
	/// grid. Each point carries its flag bit 0 and whether it ends a contour. A composite's
	/// transform is applied first when present, and the result is truncated to int.
	/// </summary>
	private void ReadSimpleGlyph(OutlineTracer tracer, Transform2 transform)
	{
		int num = reader.ReadBigEndianInt16();
		tracer.SetLeft(reader.ReadBigEndianInt16());
		tracer.SetRight(reader.ReadBigEndianInt16());
		tracer.SetTop(reader.ReadBigEndianInt16());
		tracer.SetBottom(reader.ReadBigEndianInt16());
		int[] array = new int[num];
		for (int i = 0; i < num; i++)
		{
			array[i] = reader.ReadBigEndianUInt16();
		}
		int num2 = 0;
		// Point count is one past the largest end index: ends {3, 7} give 4, then 8 points.
		for (int j = 0; j < array.Length; j++)
		{
			num2 = 1 + ((num2 < array[j]) ? array[j] : num2);
		}
		int num3 = reader.ReadBigEndianUInt16();
		reader.ReadBytes(num3);
		byte[] array2 = new byte[num2];
		// A flag with index 3 set is followed by a count byte. The same flag is copied to that
		// many following points, stopping at the point count.
		for (int k = 0; k < num2; k++)
		{
			byte b = (array2[k] = reader.ReadByte());
			if (BinaryUtil.ByteToBits(array2[k])[3])
			{
				int num4 = reader.ReadByte();
				for (int l = 0; l < num4 && k + 1 < num2; l++)
				{
					k++;
					array2[k] = b;
				}
			}
		}
		int[] array3 = new int[num2];
		for (int m = 0; m < num2; m++)
		{
			bool[] array4 = BinaryUtil.ByteToBits(array2[m]);
			// A flag with index 1 set means a one-byte value, positive if index 4 is set, negative
			// otherwise: byte 12 gives 12 or -12. Without index 1, index 4 set leaves 0; otherwise
			// a signed 16-bit value is read.
			if (array4[1])
			{
				array3[m] = reader.ReadByte() * ((array4[4] ? 1 : (-1)));
			}
			else
			{
				array3[m] = (array4[4] ? array3[m] : reader.ReadBigEndianInt16());
			}
		}
		int[] array5 = new int[num2];
		for (int n = 0; n < num2; n++)
		{
			bool[] array6 = BinaryUtil.ByteToBits(array2[n]);
			// Same rule as for x, using flag indices 2 and 5.
			if (array6[2])
			{
				array5[n] = reader.ReadByte() * ((array6[5] ? 1 : (-1)));
			}
			else
			{
				array5[n] = (array6[5] ? array5[n] : reader.ReadBigEndianInt16());
			}
		}
		int num5 = 0;
		for (int num6 = 0; num6 < num2; num6++)
		{
			bool[] array7 = BinaryUtil.ByteToBits(array2[num6]);
			// num5 walks the contour end list; a point whose index equals the current end closes
			// that contour.
			bool full = array[num5] == num6;
			if (full)
			{
				num5++;
			}
			if (transform != null)
			{
				Vector3D2 point = transform.ayod(new Vector3D2(array3[num6], array5[num6]));
				tracer.GetGrid().dwmm((int)point.GetX(), (int)point.GetY(), array7[0], full);
			}
			else
			{
				tracer.GetGrid().dwmm(array3[num6], array5[num6], array7[0], full);
			}
		}
	}

	/// <summary>
	/// Decodes a signed 2.14 fixed value. The arithmetic shift gives the integer part and the low
	/// 14 bits the fraction: 0x7000 gives 1 + 0.75 = 1.75, and 0xF000 gives -1 + 0.75 = -0.25.
	/// </summary>
	private float ReadF2Dot14()
	{
		short num = reader.ReadBigEndianInt16();
		int num2 = num >> 14;
		float num3 = (float)(num & 0x3FFF) / 16384f;
		return (float)num2 + num3;
	}

	private void ReadOffsets(TaggedRecord locaTable)
	{
		// Offsets are read only once per loader; later calls ignore the locaTable passed in.
		if (glyphOffsets != null)
		{
			return;
		}
		reader.GetBaseStream().Position = locaTable.GetCount();
		if (shortOffsets)
		{
			// The flags field serves as the loca byte length. The final end entry is dropped, so a
			// short table of 202 bytes yields 100 offsets, each stored value doubled.
			int num = locaTable.flags / 2 - 1;
			glyphOffsets = new int[num];
			for (int i = 0; i < num; i++)
			{
				glyphOffsets[i] = (int)reader.ReadBigEndianUInt16() * 2;
			}
		}
		else
		{
			int num2 = locaTable.flags / 4 - 1;
			glyphOffsets = new int[num2];
			for (int j = 0; j < num2; j++)
			{
				glyphOffsets[j] = reader.ReadBigEndianInt32();
			}
		}
	}

	/// <summary>
	/// Writes every new offset, including the trailing end. Short format stores halves, which is
	/// exact because CopyGlyphs pads each glyph to an even length.
	/// </summary>
	private void WriteLoca()
	{
		locaStream = new MemoryStream();
		CadBinaryWriter2 writer = new CadBinaryWriter2(locaStream);
		if (shortOffsets)
		{
			for (int i = 0; i < newOffsets.GetCount(); i++)
			{
				writer.WriteInt16(newOffsets[i] / 2);
			}
			return;
		}
		for (int j = 0; j < newOffsets.GetCount(); j++)
		{
			writer.WriteInt32(newOffsets[j]);
		}
	}

	/// <summary>
	/// Walks the inverted map in key order, appending each source glyph to glyphStream and
	/// recording its start. The loop condition rereads GetCount(), so components added during the
	/// walk are copied in later passes.
	/// </summary>
	private void CopyGlyphs(TaggedRecord glyphTable, FrameCache frameCache, SortedKeyValueList glyphMap)
	{
		SortedKeyValueList inverted = InvertMap(glyphMap);
		newOffsets = new IntList();
		glyphStream = new MemoryStream();
		CadBinaryWriter2 writer = new CadBinaryWriter2(glyphStream);
		compositeStream = new MemoryStream();
		CadBinaryWriter2 compositeWriter = new CadBinaryWriter2(compositeStream);
		for (int i = 0; i < inverted.GetCount(); i++)
		{
			newOffsets.Add((int)writer.GetStream().Position);
			int num = (int)inverted.GetValueAt(i);
			if (num >= glyphOffsets.Length)
			{
				num = 0;
			}
			reader.GetBaseStream().Position = glyphTable.GetCount() + glyphOffsets[num];
			int num3;
			// The last glyph's length runs to the table end given by the flags field; the others
			// end where the next glyph starts.
			if (num == glyphOffsets.Length - 1)
			{
				int num2 = glyphTable.flags;
				num3 = num2 - glyphOffsets[num];
			}
			else
			{
				num3 = glyphOffsets[num + 1] - glyphOffsets[num];
			}
			int num4 = num3;
			// A zero-length glyph writes no bytes, so its offset equals the next one, which
			// readers treat as empty.
			if (num4 > 0)
			{
				short num5 = reader.ReadBigEndianInt16();
				if (num5 < 0)
				{
					// A composite is rebuilt field by field, copying the contour count and the 8
					// bounding bytes, because component glyph indices must be rewritten.
					writer.WriteInt16(num5);
					byte[] array = reader.ReadBytes(8);
					writer.WriteBytes(array, 0, array.Length);
					GlyphFlags flags;
					do
					{
						flags = (GlyphFlags)reader.ReadBigEndianUInt16();
						writer.WriteInt16((int)flags);
						int num6 = reader.ReadBigEndianUInt16();
						// Components not yet mapped get the last key plus one, and are added to
						// both maps so they are copied too.
						object obj = glyphMap[num6];
						int num7;
						if (obj != null)
						{
							num7 = (int)obj;
						}
						else
						{
							num7 = inverted.GetKeyAt(inverted.GetCount() - 1) + 1;
							glyphMap.Add(num6, num7);
							inverted.Add(num7, num6);
						}
						byte[] array2 = reader.ReadBytes(GetComponentArgumentsSize(flags));
						writer.WriteInt16(num7);
						writer.WriteBytes(array2, 0, array2.Length);
					}
					while ((flags & GlyphFlags.MoreComponents) != 0);
					if ((flags & GlyphFlags.HasInstructions) != 0)
					{
						int num8 = reader.ReadBigEndianUInt16();
						byte[] array3 = reader.ReadBytes(num8);
						writer.WriteInt16(num8);
						writer.WriteBytes(array3, 0, array3.Length);
					}
				}
				else
				{
					// A simple glyph has no references, so its bytes are copied unchanged after
					// stepping back over the contour count.
					reader.GetBaseStream().Position -= 2L;
					byte[] array4 = reader.ReadBytes(num4);
					writer.WriteBytes(array4, 0, array4.Length);
				}
				// Keeps every glyph start even, as the halved short offsets require.
				if (BinaryUtil.IsOdd(writer.GetStream().Position))
				{
					writer.WriteByte(0);
				}
			}
			// Runs once for every output glyph, empty ones included, writing the cache item for
			// the source index to compositeStream.
			frameCache.GetItem(num).aoky(compositeWriter);
		}
		// Adds the end offset so the last glyph's length can be derived.
		newOffsets.Add((int)writer.GetStream().Position);
	}

	/// <summary>
	/// Byte count after the component index: 2 for byte arguments or 4 for word arguments, plus 2,
	/// 4 or 8 for the transform. ArgsAreWords with HasXYScale gives 8.
	/// </summary>
	private static int GetComponentArgumentsSize(GlyphFlags flags)
	{
		int num;
		if ((flags & GlyphFlags.ArgsAreWords) != 0)
		{
			num = 4;
		}
		else
		{
			num = 2;
		}
		if ((flags & GlyphFlags.HasScale) != 0)
		{
			num += 2;
		}
		else if ((flags & GlyphFlags.HasXYScale) != 0)
		{
			num += 4;
		}
		else if ((flags & GlyphFlags.HasTwoByTwo) != 0)
		{
			num += 8;
		}
		return num;
	}

	/// <summary>
	/// Swaps keys and values, turning the source-to-new index map into a new-to-source one.
	/// </summary>
	private static SortedKeyValueList InvertMap(SortedKeyValueList map)
	{
		SortedKeyValueList inverted = new SortedKeyValueList();
		for (int i = 0; i < map.GetCount(); i++)
		{
			int num = map.GetKeyAt(i);
			int num2 = (int)map.GetValueAt(i);
			inverted.Add(num2, num);
		}
		return inverted;
	}
}
