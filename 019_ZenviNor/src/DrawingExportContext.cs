/*
 * Runs staged passes over a drawing tree to write a label into its line segments or read one back.
 * The Initialize pass visits the root node, and SetTarget splits every point sequence it receives
 * into two-point segment nodes while summing the points. Embed and Extract never traverse again:
 * they average the collected points into a center, sort the segments by distance from it and run
 * visitor passes over the list. Embed first checks that the label fits the segment capacity. The
 * export kind, taken from the options type, selects the raster or vector encoder, and Export picks
 * a processor matching the source kind.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor.ImageOptions;

internal sealed class DrawingExportContext : VisualNode
{
	/// <summary>
	/// Filled only during the Initialize pass; Embed and Extract sort this list in place.
	/// </summary>
	private List<VisitableNode> segments = new List<VisitableNode>();

	private readonly NodeBase5 rootNode;

	private readonly ExportKind exportKind;

	private ContextFlag state;

	private int pointCount;

	/// <summary>
	/// pointCount and pointSum accumulate during Initialize and are reset at its start, so
	/// GetCenter reflects only the latest traversal.
	/// </summary>
	private Vector3D2 pointSum;

	/// <summary>
	/// Set after Initialize from the center's Z value. It selects the prefix '3' rather than '2'
	/// and raises the raster capacity factor from 2 to 3.
	/// </summary>
	private bool alternateMode;

	private HexBitReader label = new HexBitReader(string.Empty);

	private BitPacker primarySource = new BitPacker();

	private BitPacker fallbackSource = new BitPacker();

	/// <summary>
	/// Visitors read and change this through the accessors; Extract resets it to '0' before each of
	/// its two passes.
	/// </summary>
	private char prefixChar = '0';

	internal DrawingExportContext(NodeBase5 node, ExportKind kind)
	{
		rootNode = node;
		exportKind = kind;
	}

	/// <summary>
	/// This list is static and shared by all instances; Export uses the first processor whose
	/// CreateContext matches the source kind.
	/// </summary>
	private static readonly List<DrawingProcessor> processors = new List<DrawingProcessor>
	{
		new FlagRecord2(),
		new FillModeSetter(),
		new EqualsOperator(),
		new AuxiliaryDrawingProcessor()
	};

	private int GetPointCount()
	{
		return pointCount;
	}

	private void SetPointCount(int count)
	{
		pointCount = count;
	}

	/// <summary>
	/// Averages the summed points and rounds the result, so a sum of (10, 20, 0) over 4 points
	/// gives (2.5, 5, 0) before rounding. With no points, the unchanged sum is returned.
	/// </summary>
	private Vector3D2 GetCenter()
	{
		var center = PointExtensions2.Clone(pointSum);
		if (pointCount > 0)
		{
			center.SetX(center.GetX() / pointCount);
			center.SetY(center.GetY() / pointCount);
			center.SetZ(center.GetZ() / pointCount);
			center = PageSampleAggregator.RoundVector(center, 0);
		}

		return center;
	}

	private static void VisitAll(List<VisitableNode> nodes, IVisitor4 visitor)
	{
		foreach (var node in nodes)
		{
			node.AcceptVisitor(visitor);
		}
	}

	/// <summary>
	/// Only Initialize sets traverse, so Embed and Extract rely on the segments gathered by an
	/// earlier Initialize pass. A false result aborts ProcessState.
	/// </summary>
	private bool Prepare(ContextFlag flag, out bool traverse)
	{
		traverse = false;
		var result = true;
		switch (flag)
		{
			case ContextFlag.Initialize:
				SetPointCount(0);
				pointSum = new Vector3D2();
				traverse = true;
				break;
			case ContextFlag.Embed:
				{
					var center = GetCenter();
					// Distances to the current center are set on every segment before the sort
					// runs.
					VisitAll(segments, new DistanceCalculator(center));
					segments.Sort(new SegmentComparer());
					var counter = new CounterTracker();
					VisitAll(segments, counter);
					// With no countable segments there is nowhere to write the label.
					if (counter.GetCounter() == 0)
					{
						result = false;
						break;
					}

					prefixChar = alternateMode ? '3' : '2';
					// The prefix character is prepended to the unread remainder of the label.
					label = new HexBitReader(prefixChar + label.ReadRemaining());
					// Raster allows 2 units per counted segment, or 3 in alternate mode, while
					// vector allows one per 8. So 40 counted segments give 80, 120 or 5, and any
					// other kind leaves 0.
					var capacity = 0;
					if (exportKind == ExportKind.Raster)
					{
						capacity = counter.GetCounter() * 2;
						if (alternateMode)
						{
							capacity = 3 * counter.GetCounter();
						}
					}
					else if (exportKind == ExportKind.Vector)
					{
						capacity = counter.GetCounter() / 8;
					}

					// Half the label length must stay below capacity, so with a capacity of 5 a
					// label of 10 or more characters is rejected.
					if (label.GetLength() / 2 >= capacity)
					{
						result = false;
						break;
					}

					IVisitor4 encoder = null;
					if (exportKind == ExportKind.Raster)
					{
						encoder = new TextRunStyler(this);
					}
					else if (exportKind == ExportKind.Vector)
					{
						encoder = new SegmentOrienter(this, center);
					}

					// The encoder pass runs first, then the content is applied and the items are
					// detached, each pass covering the whole sorted list.
					VisitAll(segments, encoder);
					VisitAll(segments, new ContentApplier());
					VisitAll(segments, new ItemDetacher());
				}

				break;

			case ContextFlag.Extract:
				{
					var center = GetCenter();
					VisitAll(segments, new DistanceCalculator(center));
					segments.Sort(new SegmentComparer());
					prefixChar = '0';
					// Both read passes start from prefix '0' and run over the segments in distance
					// order.
					VisitAll(segments, new GlyphPairWriter(this));
					prefixChar = '0';
					VisitAll(segments, new QuadrantEncoder(this, center));
				}

				break;
		}

		return result;
	}

	/// <summary>
	/// Runs after traversal. Initialize fails when no points were collected, and alternate mode is
	/// on when the center's Z has a non-zero integer part, so a Z of 0.4 leaves it off.
	/// </summary>
	private bool Complete(ContextFlag flag)
	{
		var result = true;
		switch (flag)
		{
			case ContextFlag.Initialize:
				if (GetPointCount() <= 0)
				{
					result = false;
				}

				alternateMode = (int)GetCenter().GetZ() != 0;
				break;

			case ContextFlag.Embed:
				break;

			case ContextFlag.Extract:
				break;
		}

		return result;
	}

	private void CollectSegments(PointSequence3 sequence)
	{
		// Sequences are gathered only while the state is Initialize; in every other state
		// SetTarget ignores them.
		switch (state)
		{
			case ContextFlag.Initialize:
				pointCount += sequence.GetPoints().Count;
				foreach (var point in sequence.GetPoints())
				{
					pointSum += PageSampleAggregator.RoundVector(point, 0);
				}

				// A sequence of n points yields n - 1 segments of cloned endpoints. Each segment
				// keeps a reference to its source sequence and records its position in the list
				// when it was added.
				for (var index = 0; index < sequence.GetPoints().Count - 1; index++)
				{
					var start = PointExtensions2.Clone(sequence.GetPoints()[index]);
					var end = PointExtensions2.Clone(sequence.GetPoints()[index + 1]);
					var segment = new PointSequence3(sequence.GetKind());
					segment.GetPoints().Add(start);
					segment.GetPoints().Add(end);
					segments.Add(new VisitableNode
					{
						PrimaryRef = sequence,
						Segment = segment,
						Index = segments.Count
					});
				}

				break;
		}
	}

	internal char GetPrefixChar()
	{
		return prefixChar;
	}

	internal void SetPrefixChar(char value)
	{
		prefixChar = value;
	}

	internal bool IsAlternateModeEnabled()
	{
		return alternateMode;
	}

	internal void SetAlternateModeEnabled(bool value)
	{
		alternateMode = value;
	}

	internal HexBitReader GetLabel()
	{
		return label;
	}

	internal BitPacker GetPrimarySource()
	{
		return primarySource;
	}

	internal BitPacker GetFallbackSource()
	{
		return fallbackSource;
	}

	internal Stream OpenSource()
	{
		var primary = primarySource.ToString();
		var fallback = fallbackSource.ToString();
		var primaryStream = PageSampleAggregator.DecodeStreamBlob(primary);
		var fallbackStream = PageSampleAggregator.DecodeStreamBlob(fallback);
		// The primary source wins whenever it decodes to a stream; otherwise the fallback is used.
		return primaryStream ?? fallbackStream;
	}

	internal void LoadLabelFromStream(Stream stream)
	{
		var encoded = PageSampleAggregator.EncodeStreamBlob(stream);
		label = new HexBitReader(encoded);
	}

	internal string GetSourceText()
	{
		var primary = primarySource.ToString();
		var fallback = fallbackSource.ToString();
		var primaryText = PageSampleAggregator.DecodeUtf16Blob(primary);
		var fallbackText = PageSampleAggregator.DecodeUtf16Blob(fallback);
		// The fallback text is used only when the primary decodes to an empty string.
		return primaryText != string.Empty ? primaryText : fallbackText;
	}

	internal void LoadLabelFromText(string text)
	{
		var encoded = PageSampleAggregator.EncodeUtf16Blob(text);
		label = new HexBitReader(encoded);
	}

	internal static ExportKind ResolveExportMode(ImageOptionsBase options)
	{
		var typeName = options.GetType().Name;
		// Raster is chosen when the options type name matches any of three resource strings; every
		// other options type maps to Vector.
		if (typeName == ResourceStrings2.GetString(-923307344)
			|| typeName == ResourceStrings2.GetString(-923307377)
			|| typeName == ResourceStrings2.GetString(-923307362))
		{
			return ExportKind.Raster;
		}

		return ExportKind.Vector;
	}

	internal bool ProcessState(ContextFlag flag)
	{
		// The state is stored first because SetTarget consults it while the root node is being
		// visited. Initialize must have run before Embed or Extract has segments to work on.
		state = flag;
		var result = Prepare(flag, out var traverse);
		if (!result || !traverse)
		{
			return result;
		}

		rootNode.Visit(this);
		result = Complete(flag);
		return result;
	}

	internal static void Export(NodeBase5 node, DataSource source, ImageOptionsBase options)
	{
		var kind = ResolveExportMode(options);
		Export(node, source, kind);
	}

	internal static void Export(NodeBase5 node, DataSource source, ExportKind kind)
	{
		var processor = processors.Find(candidate => candidate.CreateContext() == source.GetKind());
		// With no matching processor, nothing is drawn and no error is raised.
		processor?.Draw(new DrawingExportContext(node, kind), source);
	}

	public override void SetTarget(PointSequence3 sequence)
	{
		// Called for each point sequence during traversal of the root node.
		CollectSegments(sequence);
	}
}
