/*
 * Builds brushes from gradient input. CreateGradient validates the input and returns null for most
 * bad input, a SolidBrush for a single color or for points that kwt flags against the threshold,
 * and otherwise a LinearGradientBrush2 whose stops pass through CollapseStops and then
 * NormalizeStops. Alongside it sit a collection that gets its own LargeFileStream, a directory
 * entry that reads its children from offsets relative to its own position, a splitter of a byte
 * buffer into three sections, a visitor that sets a flag after a match, and a holder for a chunk
 * range.
 */
using System;

internal static partial class GradientFactory
{
	public static Brush2 CreateGradient(PointValue[] points, Channel[] colors, float[] positions, SpreadMethod spreadMethod, GradientFactory.ColorSpace colorSpace, LayerState layerState, bool flag)
	{
		if (points == null || points.Length != 2 || !(points[1] - points[0]).d())
		{
			return null;
		}
		if (colors == null || colors.Length == 0)
		{
			return null;
		}
		if (!Enum.IsDefined(typeof(SpreadMethod), spreadMethod))
		{
			return null;
		}
		// The single-color case returns before the layer state is checked, so one color yields a
		// SolidBrush even when that state would be rejected.
		if (colors.Length == 1)
		{
			return new SolidBrush(colors[0]);
		}
		if (!GradientFactory.IsLayerStateUsable(layerState))
		{
			return null;
		}
		// A null positions array is allowed; only a non-null one whose length differs from colors
		// throws instead of returning null.
		if (positions != null && positions.Length != colors.Length)
		{
			throw new ArgumentException(ResourceStrings.GetString(-1405788143));
		}
		GradientSpec builder = new GradientSpec();
		builder.d(colors);
		builder.d(points);
		builder.d(positions);
		builder.d(spreadMethod);
		builder.d(colorSpace);
		GradientSpec spec = builder;
		// Stops are collapsed before they are normalized, so the three-stop patterns are matched
		// on the caller's positions, not on the padded ones.
		if (FilterTable.kwt(PointValue.d(points[1], points[0]), 3.0517578E-05f))
		{
			return GradientFactory.CreateSolidFallback(spec);
		}
		return new LinearGradientBrush2(GradientFactory.NormalizeStops(GradientFactory.CollapseStops(spec)), flag, layerState);
	}

	public static Brush2 CreateGradient(PointValue[] points, Channel[] colors, float[] positions, SpreadMethod spreadMethod)
	{
		return GradientFactory.CreateGradient(points, colors, positions, spreadMethod, default(GradientFactory.ColorSpace), null, true);
	}

	public static Brush2 CreateCustomGradient(GradientKind d, PointValue v, Channel[] c, Channel[] t, float[] n, Channel B, PointValue b, SpreadMethod m, SpreadMethod O, LayerState u)
	{
		if (!GradientFactory.IsLayerStateUsable(u))
		{
			return null;
		}
		return new GradientBrush(new GradientParams(d, v, c, t, n, B, b, m, O), u);
	}

	/// <summary>
	/// A null layer state counts as usable; a non-null one must pass izl(null), and throwing
	/// NotImplementedException counts as a rejection.
	/// </summary>
	private static bool IsLayerStateUsable(LayerState layerState)
	{
		if (layerState != null)
		{
			try
			{
				if (!layerState.izl((LayerState)null))
				{
					return false;
				}
			}
			catch (NotImplementedException)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Repeat and Mirror average all stops, Clamp and Decal use the last color, and any other
	/// spread method yields null.
	/// </summary>
	private static Brush2 CreateSolidFallback(GradientSpec spec)
	{
		Channel[] colors = spec.d();
		switch (spec.nck())
		{
		case SpreadMethod.Repeat:
		case SpreadMethod.Mirror:
			return new SolidBrush(GradientFactory.AverageColor(spec));
		case SpreadMethod.Clamp:
		case SpreadMethod.Decal:
			return new SolidBrush(colors[colors.Length - 1]);
		default:
			return null;
		}
	}

	/// <summary>
	/// Integrates the colors over [0,1] by trapezoids: each segment adds half the sum of its end
	/// colors times its width. With three colors and no positions the weight is 0.25, giving
	/// 0.25*c0 + 0.5*c1 + 0.25*c2.
	/// </summary>
	private static Channel AverageColor(GradientSpec spec)
	{
		int count = spec.d().Length;
		ColorVector sum = new ColorVector(0f);
		float weight = ((spec.ncj() != null) ? 0.5f : (0.5f / (float)(count - 1)));
		for (int i = 0; i < count - 1; i++)
		{
			ColorVector current = GradientFactory.ToVector(spec.d()[i]);
			ColorVector next = GradientFactory.ToVector(spec.d()[i + 1]);
			float width = ((spec.ncj() != null) ? (spec.ncj()[i + 1] - spec.ncj()[i]) : 1f);
			sum = sum + (next + current) * weight * width;
		}
		// Gaps before the first stop and after the last are filled with the end colors. For
		// positions [0.2, 1] the result is 0.4*(c0+c1) + 0.2*c0 = 0.6*c0 + 0.4*c1.
		if (spec.ncj() != null)
		{
			if (spec.ncj()[0] > 0f)
			{
				ColorVector first = GradientFactory.ToVector(spec.d()[0]);
				sum += first * spec.ncj()[0];
			}
			if (spec.ncj()[count - 1] < 1f)
			{
				ColorVector last = GradientFactory.ToVector(spec.d()[count - 1]);
				sum += last * (1f - spec.ncj()[count - 1]);
			}
		}
		return GradientFactory.ToChannel(sum);
	}

	private static ColorVector ToVector(Channel color)
	{
		return new ColorVector((float)color.d(), (float)color.v(), (float)color.c(), (float)color.t());
	}

	private static Channel ToChannel(ColorVector vector)
	{
		return vector.d(false, true);
	}

	/// <summary>
	/// Only exactly three positions are considered, compared with a tolerance. [0,0,1] drops the
	/// first stop and [0,1,1] drops the last, but only under Repeat or Mirror or when the two
	/// colors sharing a position are the same object.
	/// </summary>
	private static GradientSpec CollapseStops(GradientSpec spec)
	{
		if (spec.ncj() == null || spec.ncj().Length != 3)
		{
			return spec;
		}
		if (FilterTable.kwu(spec.ncj()[0], 0f, 0.00024414062f) && FilterTable.kwu(spec.ncj()[1], 0f, 0.00024414062f) && FilterTable.kwu(spec.ncj()[2], 1f, 0.00024414062f) && (spec.nck() == SpreadMethod.Repeat || spec.nck() == SpreadMethod.Mirror || (object)spec.d()[0] == (object)spec.d()[1]))
		{
			GradientSpec head = new GradientSpec(spec);
			head.d(new Channel[2] { spec.d()[1], spec.d()[2] });
			head.d(new float[2] { spec.ncj()[1], spec.ncj()[2] });
			return head;
		}
		if (!FilterTable.kwu(spec.ncj()[0], 0f, 0.00024414062f) || !FilterTable.kwu(spec.ncj()[1], 1f, 0.00024414062f) || !FilterTable.kwu(spec.ncj()[2], 1f, 0.00024414062f))
		{
			return spec;
		}
		if (spec.nck() != SpreadMethod.Repeat && spec.nck() != SpreadMethod.Mirror && (object)spec.d()[1] != (object)spec.d()[2])
		{
			return spec;
		}
		GradientSpec tail = new GradientSpec(spec);
		tail.d(new Channel[2] { spec.d()[0], spec.d()[1] });
		tail.d(new float[2] { spec.ncj()[0], spec.ncj()[1] });
		return tail;
	}

	/// <summary>
	/// Pads the stops so they start at 0 and end at 1, then drops the positions when they are
	/// evenly spaced.
	/// </summary>
	private static GradientSpec NormalizeStops(GradientSpec spec)
	{
		if (spec.ncj() == null)
		{
			return spec;
		}
		GradientSpec result = new GradientSpec(spec);
		System.Collections.Generic.List<Channel> list = new System.Collections.Generic.List<Channel>(result.d());
		System.Collections.Generic.List<float> list2 = new System.Collections.Generic.List<float>(result.ncj());
		bool flag = spec.ncj()[0] != 0f;
		bool flag2 = spec.ncj()[spec.ncj().Length - 1] != 1f;
		// A missing end stop is added as a copy of the nearest color, so [0.25, 1] becomes [0,
		// 0.25, 1].
		if (flag)
		{
			list.Insert(0, list[0]);
			list2.Insert(0, 0f);
		}
		if (flag2)
		{
			list.Add(list[list.Count - 1]);
			list2.Add(1f);
		}
		bool flag3 = true;
		float end = 0f;
		// The first gap is the reference, and every later gap must match it within the tolerance.
		// For [0, 0.5, 1] both gaps are 0.5, so the positions become null.
		float num = list2[1] - end;
		for (int i = 1; i < list2.Count; i++)
		{
			// Each position goes through FilterTable.v with the previous stored position and 1,
			// and that result is what is stored and compared.
			float num2 = FilterTable.v(list2[i], end, 1f);
			flag3 &= FilterTable.kwu(num, num2 - end, 0.00024414062f);
			list2[i] = (end = num2);
		}
		result.d(list.ToArray());
		result.d(list2.ToArray());
		if (flag3)
		{
			result.d((float[])null);
		}
		return result;
	}
}
/// <summary>
/// Each constructor hands the base class a new LargeFileStream.
/// </summary>
internal sealed class StreamedCollection<T> : StreamCollectionBase<T>, System.IDisposable
{
	public StreamedCollection(long position, T item, long length)
		: base(position, item, new LargeFileStream(), length, false)
	{
	}

	public StreamedCollection(System.Collections.Generic.IList<T> items, int count, long offset, long length)
		: base(items, count, offset, new LargeFileStream(), length)
	{
	}

	public System.IO.Stream GetStream()
	{
		return gwk;
	}

	/// <summary>
	/// Disposes the base's gwk stream when it is set.
	/// </summary>
	public void Dispose()
	{
		if (gwk != null)
		{
			gwk.Dispose();
		}
	}
}
internal sealed class DirectoryEntry2 : EntryBase
{
	private ArchiveEntry3 rootEntry;

	private System.Collections.Generic.Dictionary<string, ArchiveEntry3> entries;

	internal DirectoryEntry2(long d, string name)
		: base(d, name)
	{
		this.entries = new System.Collections.Generic.Dictionary<string, ArchiveEntry3>();
	}

	public ArchiveEntry3 GetRootEntry()
	{
		return rootEntry;
	}

	/// <summary>
	/// A missing key gives null rather than an exception.
	/// </summary>
	public ArchiveEntry3 this[string key]
	{
		get
		{
			if (!this.entries.ContainsKey(key))
			{
				return null;
			}
			return this.entries[key];
		}
	}

	/// <summary>
	/// Returns the live dictionary, so changes made by the caller affect this entry.
	/// </summary>
	public System.Collections.Generic.Dictionary<string, ArchiveEntry3> GetChildren()
	{
		return this.entries;
	}

	/// <summary>
	/// Child and root offsets are relative to civ. The entry count is read as a ushort and checked
	/// again after all children are read.
	/// </summary>
	internal override void ReadEntries(RecordWriter6 reader)
	{
		reader.d(civ);
		long num = reader.jpb();
		ushort num2 = reader.jpb();
		// Under the name held in that resource string, the entry must have a nonzero root offset
		// and no children.
		if (base.d().Equals(ResourceStrings.GetString(-1405642051)) && (num == 0L || num2 != 0))
		{
			throw new DataFormatException(ResourceStrings.GetString(-1405642048));
		}
		System.Collections.Generic.Dictionary<string, long> dictionary = BlockBase.d(num2, reader);
		if (num != 0L)
		{
			rootEntry = BlockBase.d<ArchiveEntry3>(new ArchiveEntry3(civ + num, ResourceStrings.GetString(-1405642000)), reader);
		}
		foreach (System.Collections.Generic.KeyValuePair<string, long> current in dictionary)
		{
			ArchiveEntry3 value = BlockBase.d<ArchiveEntry3>(new ArchiveEntry3(civ + current.Value, current.Key), reader);
			this.entries.Add(current.Key, value);
		}
		if (this.entries.Count != num2)
		{
			throw new DataFormatException(ResourceStrings.GetString(-1405642238));
		}
	}
}
/// <summary>
/// Copies three sections out of the buffer at the offsets given in the header. Bytes before offset
/// 10 go into no section.
/// </summary>
internal sealed class TripleSectionData
{
	public FileHeader header;

	public byte[] firstSection;

	public byte[] secondSection;

	public byte[] thirdSection;

	public TripleSectionData(byte[] data)
	{
		this.header = new FileHeader(data);
		if (this.header.d != 3)
		{
			throw new System.InvalidOperationException(ResourceStrings.GetString(-1405635910) + this.header.d);
		}
		if (this.header.t <= this.header.c)
		{
			throw new System.InvalidOperationException(ResourceStrings.GetString(-1405635842));
		}
		// With c >= 10 and c < t <= data.Length, all three lengths are non-negative. For 100
		// bytes, c = 30 and t = 70, the sections hold 20, 40 and 30 bytes.
		if (this.header.c < 10 || this.header.t > data.Length)
		{
			throw new System.InvalidOperationException(ResourceStrings.GetString(-1405635842));
		}
		this.firstSection = new byte[this.header.c - 10];
		this.secondSection = new byte[this.header.t - this.header.c];
		this.thirdSection = new byte[data.Length - this.header.t];
		System.Buffer.BlockCopy(data, 10, this.firstSection, 0, this.firstSection.Length);
		System.Buffer.BlockCopy(data, this.header.c, this.secondSection, 0, this.secondSection.Length);
		System.Buffer.BlockCopy(data, this.header.t, this.thirdSection, 0, this.thirdSection.Length);
	}
}
[Marker]
internal sealed class PlaceholderMarker5
{
}
internal abstract class ValidatingNodeBase : NodeVisitorBase
{
	internal ValidatingNodeBase(StreamRecord d, ItemContext v)
		: base(d, v)
	{
	}

	/// <summary>
	/// Returns the base result unchanged, and after a successful match makes sure d.v() is true.
	/// </summary>
	public override bool TryMatchAll(OffsetModifiers d)
	{
		bool flag = base.TryMatchAll(d);
		if (flag && !d.v())
		{
			d.v(true);
		}
		return flag;
	}
}
/// <summary>
/// Keeps a chunk together with an index, start and length, all fixed at construction.
/// </summary>
internal sealed class IndexedRangeSource : ITransform
{
	private readonly ChunkDescriptor chunk;

	private readonly int index;

	private readonly int start;

	private readonly int length;

	public IndexedRangeSource(ChunkDescriptor chunk, int index, int start, int length)
	{
		this.chunk = chunk;
		this.index = index;
		this.start = start;
		this.length = length;
	}
}
