/// <summary>
/// Converts TextMode values to and from resource strings, and supplies fixed values for a few
/// registered and item-kind types. PageSetup2 holds page settings and checks its values in its
/// setters. FrameCodec is an abstract base that checks its cell size and keeps a shared static
/// cache of codecs. Each cache entry comes from the first prototype decoder that accepts a format
/// and its data. MeshBuilder4 gathers RingNode points into path pieces, and its Build joins open
/// pieces end to end by nearest distance. BinaryRecord7 reads a record field by field, and
/// VectorMatcher fills MeshShape arrays from a render state header.
/// </summary>
internal sealed class ConverterBase : EnumConverterBase<TextMode>
{
	/// <summary>
	/// Maps each of the four TextMode members to a resource string with a fixed id, and TryParse
	/// compares against the same ids. Any other value, such as an undefined integer cast to
	/// TextMode, throws ArgumentException.
	/// </summary>
	public override string Encode(TextMode value)
	{
		switch (value)
		{
			case TextMode.Auto:
				return ResourceStrings2.GetString(-923434261);
			case TextMode.Plain:
				return ResourceStrings2.GetString(-923311307);
			case TextMode.Rich:
				return ResourceStrings2.GetString(-923524415);
			case TextMode.Outline:
				return ResourceStrings2.GetString(-923524399);
			default:
				throw new System.ArgumentException(ResourceStrings2.GetString(-923334613));
		}
	}

	/// <summary>
	/// Checks the lower-cased text against the four ids in the order Auto, Plain, Rich, Outline,
	/// and the first match sets the value. A null text throws from ToLower, and text that matches
	/// none of the ids throws ArgumentException.
	/// </summary>
	public override bool TryParse(string text, out TextMode value)
	{
		// ToLower() with no arguments follows the current culture, so how letters fold depends on
		// the running thread's culture.
		string lower = text.ToLower();
		if (lower == ResourceStrings2.GetString(-923434261))
		{
			value = TextMode.Auto;
			return true;
		}
		if (lower == ResourceStrings2.GetString(-923311307))
		{
			value = TextMode.Plain;
			return true;
		}
		if (lower == ResourceStrings2.GetString(-923524415))
		{
			value = TextMode.Rich;
			return true;
		}
		if (lower == ResourceStrings2.GetString(-923524399))
		{
			value = TextMode.Outline;
			return true;
		}
		throw new System.ArgumentException(ResourceStrings2.GetString(-923431729));
	}
}

/// <summary>
/// Holds no state: it returns a constant number and a label looked up from resources.
/// </summary>
internal sealed class DefaultScaleOption : RegisteredEntity
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override double __n0eedc3885a238fdf3f77b451()
	{
		return 41.0;
	}

	internal override string GetLabel()
	{
		return ResourceStrings2.GetString(-923452137);
	}
}

internal sealed partial class BoundedRange : Transformer
{
	/// <summary>
	/// Builds a new array on each call, so a caller that changes the returned array does not affect
	/// later calls.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal override int[] GetCodes()
	{
		return new int[]
		{
			0,
			100
		};
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override int GetLevel()
	{
		return 1;
	}

	/// <summary>
	/// The as-cast gives null both for a null source and for any other Transformer type. In either
	/// case the method returns false and result stays null; otherwise the copy takes the source's
	/// weight and count.
	/// </summary>
	protected override bool __naabe522602c2358beacee2bb(Transformer source, out Transformer result)
	{
		result = null;
		BoundedRange other = source as BoundedRange;
		if (other == null)
		{
			return false;
		}
		result = new BoundedRange(other.GetWeight(), other.GetCount());
		return true;
	}

	/// <summary>
	/// Creates an instance only when the requested level equals GetLevel(), which is 1. For
	/// example, level 2 returns false with a null result.
	/// </summary>
	protected override bool __naabe522602c2358beacee2bb(int level, double weight, int count, out Transformer result)
	{
		result = null;
		if (level == GetLevel())
		{
			result = new BoundedRange(weight, count);
			return true;
		}
		return false;
	}
}

internal sealed class PageSetup2
{
	private int rotation;
	private ViewportSettings3 layout;
	private ViewBounds view;
	private bool mirrored;
	private bool inverted;

	/// <summary>
	/// Sets fields through the setters so the same null and rotation checks apply. Because the view
	/// and layout start non-null and the setters ignore null, GetView and GetLayout return non-null
	/// after either constructor.
	/// </summary>
	public PageSetup2()
	{
		SetView(new ViewBounds());
		SetLayout(new ViewportSettings3());
		SetRotation(0);
	}

	/// <summary>
	/// Creates new ViewBounds and ViewportSettings3 objects from the source's instead of sharing
	/// its references. A null other throws NullReferenceException.
	/// </summary>
	public PageSetup2(PageSetup2 other)
	{
		SetView(new ViewBounds(other.GetView()));
		SetLayout(new ViewportSettings3(other.GetLayout()));
		SetRotation(other.GetRotation());
		SetInverted(other.IsInverted());
	}

	internal ViewportSettings3 GetLayout()
	{
		return layout;
	}

	/// <summary>
	/// A null value is ignored and the current layout is kept.
	/// </summary>
	internal void SetLayout(ViewportSettings3 value)
	{
		if (value == null)
		{
			return;
		}
		layout = value;
	}

	internal ViewBounds GetView()
	{
		return view;
	}

	internal void SetView(ViewBounds value)
	{
		if (value == null)
		{
			return;
		}
		view = value;
	}

	internal bool IsMirrored()
	{
		return mirrored;
	}

	internal void SetMirrored(bool value)
	{
		mirrored = value;
	}

	internal int GetRotation()
	{
		return rotation;
	}

	/// <summary>
	/// Stores only the quarter turns 0, 90, 180 and 270. Any other value, such as 45, -90 or 360,
	/// is dropped silently and the previous rotation stays.
	/// </summary>
	internal void SetRotation(int value)
	{
		if (value != 0 && value != 90 && value != 180 && value != 270)
		{
			return;
		}
		rotation = value;
	}

	internal bool IsInverted()
	{
		return inverted;
	}

	internal void SetInverted(bool value)
	{
		inverted = value;
	}
}

internal sealed class HighDensity : ItemKindBase
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override double __n0eedc3885a238fdf3f77b451()
	{
		return 78.0;
	}
}

internal sealed class LowDensity : ItemKindBase
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override double __n0eedc3885a238fdf3f77b451()
	{
		return 57.0;
	}
}

internal abstract class FrameCodec : MetricSource
{
	private readonly int minHeight;
	private int formatId;
	private byte[] payload;
	private int length;
	private int cellWidth;
	private int cellHeight;

	protected abstract int __n4f1c413cefe3b0c3cb3e114e();
	protected abstract byte FillValue();
	protected abstract bool TryDecode(int format, byte[] data, out FrameCodec codec);

	/// <summary>
	/// Accepts only format ids 1 and 8, and each also needs a positive cell width, cell height and
	/// length. For example, format 8 with width 0 throws, and format 2 throws whatever its sizes.
	/// The payload itself is not checked.
	/// </summary>
	protected FrameCodec(int formatId, int cellWidth, int cellHeight, byte[] payload, int length)
	{
		switch (formatId)
		{
			case 1:
			case 8:
				if (cellWidth <= 0)
				{
					throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923455873));
				}
				if (cellHeight <= 0)
				{
					throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923455932));
				}
				if (length <= 0)
				{
					throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923455927));
				}
				this.formatId = formatId;
				SetCellWidth(cellWidth);
				SetCellHeight(cellHeight);
				SetPayload(payload);
				SetLength(length);
				return;
		}
		throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923455894));
	}

	/// <summary>
	/// A static field, so every subclass and instance shares one cache, keyed by the caller's int
	/// key.
	/// </summary>
	private static readonly System.Collections.Generic.Dictionary<int, FrameCodec> cache = new System.Collections.Generic.Dictionary<int, FrameCodec>();
	/// <summary>
	/// Prototype instances, created once when the type initializes; RegisterDecoder asks them in
	/// this array order.
	/// </summary>
	private static readonly FrameCodec[] decoders = new FrameCodec[]
	{
		new HeaderParser2(),
		new RleDecoder3(),
		new BinaryImageHeader()
	};

	[System.Runtime.CompilerServices.SpecialName]
	internal override int GetWidth()
	{
		return GetCellWidth();
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override int GetHeight()
	{
		return GetCellHeight();
	}

	protected static System.Collections.Generic.Dictionary<int, FrameCodec> GetCache()
	{
		return cache;
	}

	protected byte[] GetPayload()
	{
		return payload;
	}

	private void SetPayload(byte[] value)
	{
		payload = value;
	}

	protected int GetLength()
	{
		return length;
	}

	private void SetLength(int value)
	{
		length = value;
	}

	protected int GetFormatId()
	{
		return formatId;
	}

	protected int GetCellWidth()
	{
		return cellWidth;
	}

	private void SetCellWidth(int value)
	{
		cellWidth = value;
	}

	protected int GetCellHeight()
	{
		return cellHeight;
	}

	private void SetCellHeight(int value)
	{
		cellHeight = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override int GetMinWidth()
	{
		return 4;
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override int GetMinHeight()
	{
		return minHeight;
	}

	internal static void ClearCache()
	{
		GetCache().Clear();
	}

	/// <summary>
	/// Removing a key that is not present does nothing.
	/// </summary>
	internal static void RemoveFromCache(int key)
	{
		System.Collections.Generic.Dictionary<int, FrameCodec> entries = GetCache();
		if (entries.ContainsKey(key))
		{
			entries.Remove(key);
		}
	}

	/// <summary>
	/// Asks each prototype in turn, and the first one that returns true supplies the codec. After
	/// the loop, decoded holds the out value of the last decoder asked, so the null check relies on
	/// decoders setting null when they fail. If no decoder succeeds, the cache is left unchanged.
	/// </summary>
	internal static void RegisterDecoder(int key, int format, byte[] data)
	{
		FrameCodec decoded = null;
		foreach (FrameCodec decoder in decoders)
		{
			if (decoder.TryDecode(format, data, out decoded))
			{
				break;
			}
		}
		if (decoded == null)
		{
			return;
		}
		// Re-registering a key replaces the earlier codec rather than throwing, as Dictionary.Add
		// would.
		if (GetCache().ContainsKey(key))
		{
			GetCache()[key] = decoded;
			return;
		}
		GetCache().Add(key, decoded);
	}
}

/// <summary>
/// Gathers points from RingNodes into current. Flush then either closes current onto output, when
/// it ends where it started, or stores it as an open piece with two endpoints. Build extends the
/// open ends and joins the pieces into closed figures.
/// </summary>
internal sealed class MeshBuilder4
{
	private PathGeometry2 output;
	private PathGeometry2 current;
	private System.Collections.Generic.List<PathGeometry2> pieces;
	private System.Collections.Generic.List<RingNode> endpoints;
	private RingNode start;
	private RingNode[] lastNodes;

	/// <summary>
	/// The collections must exist before Reset, which clears current and both slots of lastNodes.
	/// </summary>
	public MeshBuilder4(PathGeometry2 output)
	{
		current = new PathGeometry2();
		pieces = new System.Collections.Generic.List<PathGeometry2>();
		endpoints = new System.Collections.Generic.List<RingNode>();
		lastNodes = new RingNode[2];
		this.output = output;
		Reset();
	}

	public System.Collections.Generic.List<PathGeometry2> GetPieces()
	{
		return pieces;
	}

	public System.Collections.Generic.List<RingNode> GetEndpoints()
	{
		return endpoints;
	}

	/// <summary>
	/// HasEndpoints flushes the pending path first. Endpoints come in pairs: index 2k is the start
	/// of piece k, and 2k+1 is its end.
	/// </summary>
	public void Build()
	{
		DistanceComparer comparer = new DistanceComparer();
		if (!HasEndpoints())
		{
			return;
		}
		System.Collections.Generic.List<RingNode> ends = endpoints;
		int count = endpoints.Count;
		// Walks each end outward across neighbouring faces while its key is 1 or 0, and stores the
		// reached node back into ends. The walk stops when there is no neighbour segment or when
		// cucp() holds.
		for (int index = 0; index < count; index++)
		{
			RingNode node = ends[index];
			MeshBuilder4 extension = new MeshBuilder4(new PathGeometry2());
			while (NumericComparer.IsOneOrZero(node.GetKey()))
			{
				SurfaceNode edge = node.GetList();
				SurfaceNode next = node.GetKey() != 0d ? edge.GetOwner() : edge.AsNode().cubz();
				int side = node.GetKey() != 0d ? 1 : -1;
				CurveSegment segment = edge.GetFace().FindNeighborSegment(ref next, ref side);
				if (segment == null)
				{
					break;
				}
				SurfaceNode target = next.GetWeight() != 0d ? next.GetOwner() : next.AsNode().cubz();
				if (next.SelectLighter(target).cucp())
				{
					break;
				}
				segment.EmitSegment(next, target, extension);
				node = target.GetHalfEdges();
				ends[index] = node;
			}
			extension.Flush();
			System.Collections.Generic.List<PathGeometry2> extensionPieces = extension.GetPieces();
			// Only the first extension piece is used. An odd index, the end of a piece, has it
			// appended after the piece. An even index, the start, gets a new geometry with the
			// extension placed before the piece.
			if (extensionPieces.Count != 0)
			{
				PathGeometry2 piece = pieces[index >> 1];
				PathGeometry2 extensionPiece = extensionPieces[0];
				if ((index & 1) != 0)
				{
					piece.blxt(extensionPiece, PathConnectMode.Connect);
				}
				else
				{
					PathGeometry2 combined = new PathGeometry2();
					combined.blxz(extensionPiece);
					combined.blxt(piece, PathConnectMode.Connect);
					pieces[index >> 1] = combined;
				}
			}
		}

		// int.MaxValue means an end is not linked yet. A value p means the end is linked to the
		// opposite kind of end on piece p, so direction is kept. A complement such as ~3 = -4
		// means it is linked to the same kind of end, so piece 3 is walked the other way.
		int pieceCount = count / 2;
		System.Collections.Generic.List<int> startLinks = new System.Collections.Generic.List<int>(new int[pieceCount]);
		System.Collections.Generic.List<int> endLinks = new System.Collections.Generic.List<int>(new int[pieceCount]);
		for (int index = 0; index < pieceCount; index++)
		{
			endLinks[index] = startLinks[index] = int.MaxValue;
		}

		// Builds one entry per unordered pair of ends, n(n-1)/2 in all; for example, 4 ends give 6
		// pairs. Each key is row*count+column, so with count 4 the pair (1,3) has key 7.
		int pairCount = count * (count - 1) / 2;
		comparer.distances = new System.Collections.Generic.List<double>(pairCount);
		System.Collections.Generic.List<int> order = new System.Collections.Generic.List<int>(pairCount);
		System.Collections.Generic.List<int> keys = new System.Collections.Generic.List<int>(pairCount);
		int rowOffset = 0;
		int serial = 0;
		for (int row = 0; row < count - 1; row++)
		{
			RingNode origin = ends[row];
			for (int column = row + 1; column < count; column++)
			{
				RingNode other = ends[column];
				// Uses squared distance, which orders pairs the same way as true distance without
				// a square root.
				double dx = other.GetValue().cdkt - origin.GetValue().cdkt;
				double dy = other.GetValue().cdku - origin.GetValue().cdku;
				keys.Add(rowOffset + column);
				comparer.distances.Add(dx * dx + dy * dy);
				order.Add(serial++);
			}
			rowOffset += count;
		}
		// Sorts pair serials by distance, and ties are ordered by serial.
		order.Sort(new System.Comparison<int>(comparer.Compare));

		int remaining = pieceCount;
		// Links pairs greedily from the closest. A pair is skipped if either end is already
		// linked. For key 7 with count 4, source end 1 is the end of piece 0 and target end 3 is
		// the end of piece 1. Each link uses two of the 2*pieceCount ends, so it stops after
		// pieceCount links.
		for (int index = 0; index < pairCount; index++)
		{
			int key = keys[order[index]];
			int sourceIndex = key / count;
			int targetIndex = key - sourceIndex * count;
			int sourcePiece = sourceIndex >> 1;
			bool sourceIsEnd = (sourceIndex & 1) != 0;
			System.Collections.Generic.List<int> sourceLinks = sourceIsEnd ? endLinks : startLinks;
			if (sourceLinks[sourcePiece] != int.MaxValue)
			{
				continue;
			}
			int targetPiece = targetIndex >> 1;
			bool targetIsEnd = (targetIndex & 1) != 0;
			System.Collections.Generic.List<int> targetLinks = targetIsEnd ? endLinks : startLinks;
			if (targetLinks[targetPiece] != int.MaxValue)
			{
				continue;
			}
			bool sameSide = sourceIsEnd == targetIsEnd;
			sourceLinks[sourcePiece] = sameSide ? ~targetPiece : targetPiece;
			targetLinks[targetPiece] = sameSide ? ~sourcePiece : sourcePiece;
			remaining--;
			if (remaining == 0)
			{
				break;
			}
		}

		// Starting from piece 0, follows the links and appends pieces to output until the walk
		// returns to the first piece's start, then closes the figure. It repeats from the next
		// piece whose start link is still set.
		int currentPiece = 0;
		do
		{
			bool forward = true;
			bool first = true;
			int startLink = startLinks[currentPiece];
			startLinks[currentPiece] = int.MaxValue;
			int link;
			if (startLink < 0)
			{
				link = startLinks[~startLink];
				startLinks[~startLink] = int.MaxValue;
			}
			else
			{
				link = endLinks[startLink];
				endLinks[startLink] = int.MaxValue;
			}
			while (true)
			{
				PathGeometry2 piece = pieces[currentPiece];
				if (!first)
				{
					Vector22 lastPoint;
					// From the second piece on, output must report a last point through blxw;
					// otherwise Build returns, leaving any remaining figures unwritten.
					if (!output.blxw(out lastPoint))
					{
						return;
					}
				}
				if (forward)
				{
					output.blxt(piece, first ? PathConnectMode.None : PathConnectMode.Connect);
				}
				else
				{
					output.blxy(piece);
				}
				first = false;
				if (startLink == (((currentPiece != link) ^ forward) ? link : ~link))
				{
					output.blxn();
					break;
				}
				// Going forward, the walk leaves a piece through its end link; going backward,
				// through its start link. The matching entry on the partner is cleared as well, so
				// each link is followed once.
				if (forward)
				{
					link = endLinks[currentPiece];
					endLinks[currentPiece] = int.MaxValue;
					if (link >= 0)
					{
						startLinks[link] = int.MaxValue;
					}
					else
					{
						endLinks[~link] = int.MaxValue;
					}
				}
				else
				{
					link = startLinks[currentPiece];
					startLinks[currentPiece] = int.MaxValue;
					if (link >= 0)
					{
						endLinks[link] = int.MaxValue;
					}
					else
					{
						startLinks[~link] = int.MaxValue;
					}
				}
				currentPiece = link;
				// A negative link means the next piece is entered at the same kind of end.
				// Direction flips and ~ recovers the index, for example -3 gives piece 2.
				if (currentPiece < 0)
				{
					forward = !forward;
					currentPiece = ~currentPiece;
				}
			}
			for (currentPiece = 0; currentPiece < pieceCount; currentPiece++)
			{
				if (startLinks[currentPiece] != int.MaxValue)
				{
					break;
				}
			}
		}
		while (currentPiece < pieceCount);
	}

	public void ApplyStep(Vector22 point, RingNode node, float step)
	{
	}

	public void AddEdge(Vector22 first, Vector22 second, RingNode node)
	{
		Vector22 end = AdvanceTo(node);
		current.blxm(first, second, end);
	}

	public void AddSegment(Vector22 control, RingNode node)
	{
		Vector22 end = AdvanceTo(node);
		current.blxl(control, end);
	}

	/// <summary>
	/// Returns true without a change when node is, or contains, the anchor, and false when it
	/// matches the pending node. If the direction turns, the pending node is committed and becomes
	/// the anchor. Otherwise node just replaces the pending one, so collinear runs keep only their
	/// last point.
	/// </summary>
	public bool TryAppend(RingNode node)
	{
		if (object.ReferenceEquals(lastNodes[0], node))
		{
			return true;
		}
		if (node.Contains(lastNodes[0]))
		{
			return true;
		}
		if (MatchesLast(node))
		{
			return false;
		}
		if (lastNodes[1] != null && IsTurn(node))
		{
			CommitLast();
			lastNodes[0] = lastNodes[1];
		}
		lastNodes[1] = node;
		return true;
	}

	/// <summary>
	/// With nothing pending, node becomes both anchor and start. Otherwise a node other than the
	/// pending one flushes the current path and begins a new one, while a node that matches the
	/// pending one continues the same path.
	/// </summary>
	public void Start(RingNode node)
	{
		if (lastNodes[1] == null)
		{
			lastNodes[0] = node;
			start = node;
			return;
		}
		if (!MatchesLast(node))
		{
			Flush();
			lastNodes[0] = node;
			start = node;
		}
	}

	/// <summary>
	/// Commits the pending node unless it is already committed. A closed path goes straight to
	/// output. An open one adds two endpoints, start then last, and a copy of current to pieces,
	/// which keeps endpoint 2k aligned with piece k.
	/// </summary>
	public void Flush()
	{
		if (!MatchesLast(lastNodes[0]))
		{
			if (lastNodes[1] == null)
			{
				return;
			}
			CommitLast();
		}
		if (current.blwo())
		{
			return;
		}
		if (IsClosed())
		{
			CloseAndEmit();
			return;
		}
		endpoints.Add(start);
		endpoints.Add(lastNodes[1]);
		pieces.Add(new PathGeometry2(current));
		Reset();
	}

	public bool IsEmpty()
	{
		return start == null;
	}

	public void Reset()
	{
		current.blxf();
		lastNodes[0] = (lastNodes[1] = null);
		start = null;
	}

	public bool IsClosed()
	{
		return MatchesLast(start);
	}

	private void CommitLast()
	{
		if (current.blwo())
		{
			MoveToStart();
		}
		current.blxk(lastNodes[1].GetValue());
	}

	/// <summary>
	/// Checks reference equality first, so null matches when nothing is pending; otherwise the
	/// Contains relation decides.
	/// </summary>
	private bool MatchesLast(RingNode node)
	{
		if (object.ReferenceEquals(node, lastNodes[1]))
		{
			return true;
		}
		if (node == null)
		{
			return false;
		}
		return lastNodes[1] != null && node.Contains(lastNodes[1]);
	}

	private void MoveToStart()
	{
		current.blxj(start.GetValue());
	}

	/// <summary>
	/// Begins the path at start when nothing is pending; otherwise it commits the pending node
	/// first. If start contains node but their points differ, the end snaps to start's point so the
	/// closing point matches exactly.
	/// </summary>
	private Vector22 AdvanceTo(RingNode node)
	{
		if (lastNodes[1] == null)
		{
			MoveToStart();
		}
		else if (!MatchesLast(lastNodes[0]))
		{
			CommitLast();
		}
		Vector22 point = node.GetValue();
		if (start != null && point != start.GetValue() && start.Contains(node))
		{
			point = start.GetValue();
		}
		lastNodes[0] = (lastNodes[1] = node);
		return point;
	}

	private bool HasEndpoints()
	{
		Flush();
		return endpoints.Count > 0;
	}

	/// <summary>
	/// Compares the 2D cross product of the last step and the new step. For example, (1,0) followed
	/// by (0,1) gives 1 against 0, which is a turn, while (1,0) followed by (2,0) gives 0 against
	/// 0, which is not.
	/// </summary>
	private bool IsTurn(RingNode node)
	{
		if (MatchesLast(lastNodes[0]))
		{
			return false;
		}
		Vector22 previous = lastNodes[1].GetValue() - lastNodes[0].GetValue();
		Vector22 next = node.GetValue() - lastNodes[1].GetValue();
		return !(previous.cdkt * next.cdku == previous.cdku * next.cdkt);
	}

	public PathGeometry2 GetOutput()
	{
		return output;
	}

	private void CloseAndEmit()
	{
		if (current.blwo())
		{
			return;
		}
		current.blxn();
		output.blxt(current);
		current.blxf();
		Reset();
	}

	/// <summary>
	/// Orders pair serials by the distance stored at each index.
	/// </summary>
	private sealed class DistanceComparer
	{
		public System.Collections.Generic.List<double> distances;

		internal int Compare(int left, int right)
		{
			if (distances[left] > distances[right])
			{
				return 1;
			}
			if (distances[left] < distances[right])
			{
				return -1;
			}
			return (left >= right) ? 1 : -1;
		}
	}
}

/// <summary>
/// Read fills this struct in one fixed order: page, then header, three UInt32, two UInt16, three
/// doubles and four doubles (72 bytes), then a point and child records. Children are read with the
/// page read earlier, so the order cannot change. It returns the filled copy.
/// </summary>
internal struct BinaryRecord7 : IAbfkProvider, RecordBase6
{
	private FlaggedRecord page;
	private SectionHeader header;
	public uint id;
	public uint size;
	public uint offset;
	public ushort kind;
	public ushort rank;
	public double x;
	public double y;
	public double z;
	public double[] values;
	public Point3D5 extra;
	public ColorTable2[] children;

	[System.Runtime.CompilerServices.SpecialName]
	public FlaggedRecord GetPage()
	{
		return page;
	}

	private void SetPage(FlaggedRecord value)
	{
		page = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public SectionHeader GetAbfk()
	{
		return header;
	}

	private void SetHeader(SectionHeader value)
	{
		header = value;
	}

	public BinaryRecord7 Read(System.IO.BinaryReader reader)
	{
		FlaggedRecord pageReader = default(FlaggedRecord);
		SetPage(pageReader.ReadFrom(reader));
		SectionHeader headerReader = default(SectionHeader);
		SetHeader(headerReader.Read(reader));
		id = reader.ReadUInt32();
		size = reader.ReadUInt32();
		offset = reader.ReadUInt32();
		kind = reader.ReadUInt16();
		rank = reader.ReadUInt16();
		x = reader.ReadDouble();
		y = reader.ReadDouble();
		z = reader.ReadDouble();
		values = new double[4];
		for (int index = 0; index < 4; index++)
		{
			values[index] = reader.ReadDouble();
		}
		Point3D5 pointReader = default(Point3D5);
		extra = pointReader.Read(reader);
		children = RecordReader7.ReadRecords(reader, GetPage(), false);
		return this;
	}
}

internal abstract class VectorMatcher : CodecBase4
{
	internal int GetComponentCount()
	{
		return 3;
	}

	internal int GetPairCount()
	{
		return 2;
	}

	/// <summary>
	/// Returns false for a null state, an entity that is not a MeshShape, or a missing header. An
	/// exception while filling also returns false, and arrays set before it stay set. Colors get 2
	/// entries, 0 and 1, and indices, vertices and weights each come from the header with a count
	/// of 3.
	/// </summary>
	internal override bool ReadEntity(IRenderState2 state, StyledElement entity)
	{
		if (state == null)
		{
			return false;
		}
		MeshShape shape = entity as MeshShape;
		if (shape == null)
		{
			return false;
		}
		if (state.GetHeader() == null)
		{
			return false;
		}
		try
		{
			shape.SetColors(new float[GetPairCount()]);
			if (GetPairCount() > 1)
			{
				shape.GetColors()[0] = 0f;
				shape.GetColors()[1] = 1f;
			}
			shape.SetIndices(state.GetHeader().__ne72e56a37e6939219efab4b5(GetComponentCount()));
			shape.SetVertices(state.GetHeader().__ne72e56a37e6939219efab4b5(GetComponentCount()));
			shape.SetWeights(state.GetHeader().__ne72e56a37e6939219efab4b5(GetComponentCount()));
		}
		catch (System.Exception)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Adds the shape to the collection of the state's top stack entry only when the stack is not
	/// empty, then passes the entity to the base class.
	/// </summary>
	internal override bool ProcessEntity(IRenderState2 state, StyledElement entity)
	{
		if (state == null)
		{
			return false;
		}
		MeshShape shape = entity as MeshShape;
		if (shape == null)
		{
			return false;
		}
		if (state.GetStack().Count > 0)
		{
			state.GetStack().Peek().emlr().Add(shape);
		}
		return base.ProcessEntity(state, entity);
	}
}
