internal sealed partial class HashTreeSegment : BinaryPayloadBase, IHandleStore
{
	/// <summary>
	/// The main constructor sets this through ByteUtil.CloneBytes. Slices take the same array
	/// reference.
	/// </summary>
	private byte[] keyBytes;

	private readonly RecordKind5 parameters;

	private BlockCipher root;

	/// <summary>
	/// Exclusive upper bound for position. The segment is exhausted once position reaches it.
	/// </summary>
	private int capacity;

	private byte[] seedBytes;

	/// <summary>
	/// Memoized tree nodes keyed by heap index: the root is 1, and the children of i are 2i and
	/// 2i+1. Slices share this dictionary with their source.
	/// </summary>
	private System.Collections.Concurrent.ConcurrentDictionary<int, byte[]> nodeCache;

	/// <summary>
	/// Nodes with an index below this are cached. With slot 3, the main constructor gives 1
	/// &lt;&lt; 4 = 16, covering the root 1 through leaves 8 to 15. A slice gives 1 &lt;&lt; 3 = 8,
	/// so slices cache only internal nodes.
	/// </summary>
	private int cacheLimit;

	/// <summary>
	/// Next leaf number to hand out. It is read and changed under lock (this).
	/// </summary>
	private int position;

	/// <summary>
	/// When true, TakeNode, and so GetHandle, always throw. Slices leave it false.
	/// </summary>
	private readonly bool takeDisabled;

	/// <summary>
	/// Set only through CreateWithOwner, then passed on to slices.
	/// </summary>
	private KeyExchangeInfo owner;

	public HashTreeSegment(RecordKind5 parameters, BlockCipher root, int position, byte[] keyBytes, int capacity, byte[] seedBytes) : this(parameters, root, position, keyBytes, capacity, seedBytes, false)
	{
	}

	internal HashTreeSegment(RecordKind5 parameters, BlockCipher root, int position, byte[] keyBytes, int capacity, byte[] seedBytes, bool takeDisabled) : base(true)
	{
		this.parameters = parameters;
		this.root = root;
		this.position = position;
		this.keyBytes = ByteUtil.CloneBytes(keyBytes);
		this.capacity = capacity;
		this.seedBytes = ByteUtil.CloneBytes(seedBytes);
		// Addition binds tighter than a shift, so this is 1 << (slot + 1).
		this.cacheLimit = 1 << this.parameters.GetSlot() + 1;
		this.nodeCache = new System.Collections.Concurrent.ConcurrentDictionary<int, byte[]>();
		this.takeDisabled = takeDisabled;
	}

	/// <summary>
	/// The slice covers leaves from start up to end. It shares key, seed, root, parameters and
	/// cache with its source.
	/// </summary>
	private HashTreeSegment(HashTreeSegment source, int start, int end) : base(true)
	{
		this.parameters = source.parameters;
		this.root = source.root;
		this.position = start;
		this.keyBytes = source.keyBytes;
		this.capacity = end;
		this.seedBytes = source.seedBytes;
		this.cacheLimit = 1 << this.parameters.GetSlot();
		this.nodeCache = source.nodeCache;
		this.owner = source.owner;
	}

	public static HashTreeSegment FromBytes(byte[] data, byte[] ownerData)
	{
		// The owner data is parsed first, then the whole array is read as the segment.
		return HashTreeSegment.CreateWithOwner(data, 0, data.Length, KeyExchangeInfo.Parse(ownerData));
	}

	/// <summary>
	/// Returns an existing segment as is; otherwise reads one from a BinaryReader, Stream or byte
	/// array. Any other type, including null, gives ArgumentException.
	/// </summary>
	public static HashTreeSegment FromObject(object value)
	{
		HashTreeSegment segment = value as HashTreeSegment;
		if (segment != null)
		{
			return segment;
		}
		System.IO.BinaryReader br = value as System.IO.BinaryReader;
		if (br != null)
		{
			return HashTreeSegment.ReadFrom(br);
		}
		System.IO.Stream input = value as System.IO.Stream;
		if (input != null)
		{
			return HashTreeSegment.ReadFrom(input);
		}
		byte[] array = value as byte[];
		if (array != null)
		{
			return HashTreeSegment.FromBytes(array);
		}
		throw new System.ArgumentException(string.Format(StringTable.Get(1246114327), value));
	}

	internal static HashTreeSegment ReadFrom(System.IO.BinaryReader reader)
	{
		// Reads fields in the order GetPayload writes them: a leading zero int, parameters, root,
		// 16-byte key, position, capacity, seed length and seed.
		if (BinaryReaderHelpers.ReadInt32LittleEndian(reader) != 0)
		{
			throw new System.Exception(StringTable.Get(1246113927));
		}
		RecordKind5 kind = RecordKind5.Read(reader);
		BlockCipher cipher = BlockCipher.Read(reader);
		byte[] key = BinaryReaderHelpers.ReadExactBytes(reader, 16);
		int start = BinaryReaderHelpers.ReadInt32LittleEndian(reader);
		int limit = BinaryReaderHelpers.ReadInt32LittleEndian(reader);
		int seedLength = BinaryReaderHelpers.ReadInt32LittleEndian(reader);
		// A negative length is rejected before any seed bytes are read.
		if (seedLength < 0)
		{
			throw new System.Exception(StringTable.Get(1246113885));
		}
		byte[] seed = BinaryReaderHelpers.ReadExactBytes(reader, seedLength);
		return new HashTreeSegment(kind, cipher, start, key, limit, seed);
	}

	internal static HashTreeSegment CreateWithOwner(byte[] data, int offset, int count, KeyExchangeInfo owner)
	{
		HashTreeSegment segment = HashTreeSegment.FromBytes(data, offset, count);
		segment.owner = owner;
		return segment;
	}

	/// <summary>
	/// Gives the suite for the current leaf without advancing, unlike TakeNode.
	/// </summary>
	internal CipherSuite OpenCurrentNode()
	{
		lock (this)
		{
			if (this.position >= this.capacity)
			{
				throw new System.Exception(StringTable.Get(1246113842));
			}
			return new CipherSuite(this.root, this.keyBytes, this.position, this.seedBytes);
		}
	}

	public int GetPosition()
	{
		int result;
		lock (this)
		{
			result = this.position;
		}
		return result;
	}

	internal void Advance()
	{
		// lock (this) is re-entrant, so TakeNode can call this while it already holds the same
		// lock.
		lock (this)
		{
			this.position++;
		}
	}

	/// <summary>
	/// Takes the next leaf and builds its path: the sibling of the leaf and of each ancestor below
	/// the root.
	/// </summary>
	public SegmentWriter GetHandle()
	{
		int height = this.GetParamsCopy().GetSlot();
		int start = this.GetPosition();
		CipherSuite suite = this.TakeNode();
		int level = 0;
		int index = (1 << height) + start;
		byte[][] path = new byte[height][];
		while (level < height)
		{
			// Example with height 3 and start 5: index 13 gives siblings 12, then 7 (13/2=6, 6^1),
			// then 2 (13/4=3, 3^1).
			int sibling = index / (1 << level) ^ 1;
			path[level++] = this.GetCachedNode(sibling);
		}
		return suite.CreateSegment(this.parameters, path);
	}

	public byte[] Serialize(SegmentWriter writer)
	{
		byte[] result;
		try
		{
			result = ChainFactory.FromSegment(writer).GetPayload();
		}
		catch (System.IO.IOException innerException)
		{
			// The IOException is rethrown as a plain Exception whose message ends with the inner
			// message.
			throw new System.Exception(StringTable.Get(1246141939) + innerException.Message, innerException);
		}
		return result;
	}

	internal CipherSuite TakeNode()
	{
		// This check runs before the lock and throws even when leaves remain.
		if (this.takeDisabled)
		{
			throw new System.Exception(StringTable.Get(1246113811));
		}
		CipherSuite result;
		lock (this)
		{
			if (this.position >= this.capacity)
			{
				throw new System.Exception(StringTable.Get(1246113796));
			}
			result = new CipherSuite(this.root, this.keyBytes, this.position, this.seedBytes);
			this.Advance();
		}
		return result;
	}

	public HashTreeSegment Slice(int count)
	{
		HashTreeSegment result;
		lock (this)
		{
			if (count < 0)
			{
				throw new System.ArgumentOutOfRangeException(StringTable.Get(1246161229), StringTable.Get(1246114262));
			}
			// Example: with position 4 and capacity 10, Slice(3) returns a segment for leaves 4 to
			// 6 and moves this segment to 7. Slice(0) returns an empty segment.
			if (count > this.capacity - this.position)
			{
				throw new System.ArgumentException(StringTable.Get(1246115812), StringTable.Get(1246115781));
			}
			int start = this.position;
			// The assignment inside the call moves this segment's position past the reserved
			// leaves, and the new segment's capacity is taken from that result.
			result = new HashTreeSegment(this, start, this.position += count);
		}
		return result;
	}

	public RecordKind5 GetParams()
	{
		return this.GetParamsCopy();
	}

	public RecordKind5 GetParamsCopy()
	{
		return this.parameters;
	}

	public BlockCipher GetRoot()
	{
		return this.GetRootCopy();
	}

	public BlockCipher GetRootCopy()
	{
		return this.root;
	}

	public byte[] GetKeyBytes()
	{
		return ByteUtil.CloneBytes(this.keyBytes);
	}

	public byte[] GetSeedBytes()
	{
		return ByteUtil.CloneBytes(this.seedBytes);
	}

	public int GetCapacity()
	{
		return this.capacity;
	}

	public long GetLength()
	{
		// Number of leaves still available.
		return (long)(this.GetCapacity() - this.GetPosition());
	}

	internal byte[] GetCachedNode(int index)
	{
		// Indices at or above the limit are recomputed on every call. GetOrAdd may run ComputeNode
		// more than once for one key when threads race, but it keeps a single result.
		if (index >= this.cacheLimit)
		{
			return this.ComputeNode(index);
		}
		return this.nodeCache.GetOrAdd(index, new System.Func<int, byte[]>(this.ComputeNode));
	}

	private byte[] ComputeNode(int index)
	{
		ByteWriter3 writer = ByteWriter2.GetStream(this.parameters);
		int height = this.parameters.GetSlot();
		int leafStart = 1 << height;
		// The output length is taken from writer.Offset() before anything is written.
		byte[] array = new byte[writer.Offset()];
		// Example with height 2: leaves are 4 to 7, so leaf 6 is derived with leaf number 2.
		// Internal node 3 combines nodes 6 and 7.
		if (index >= leafStart)
		{
			ByteWriter2.WriteBytes(this.keyBytes, writer);
			ByteWriter2.WriteInt(index, writer);
			ByteWriter2.WriteShort((short)ChainFactory.LeafTag, writer);
			ByteWriter2.WriteBytes(CipherFlags.DeriveLeaf(this.root, this.keyBytes, index - leafStart, this.seedBytes), writer);
		}
		else
		{
			byte[] left = this.GetCachedNode(2 * index);
			byte[] right = this.GetCachedNode(2 * index + 1);
			ByteWriter2.WriteBytes(this.keyBytes, writer);
			ByteWriter2.WriteInt(index, writer);
			ByteWriter2.WriteShort((short)ChainFactory.NodeTag, writer);
			ByteWriter2.WriteBytes(left, writer);
			ByteWriter2.WriteBytes(right, writer);
		}
		writer.ReadBlock(array, 0);
		return array;
	}

	public override bool Equals(object other)
	{
		// Compares position, capacity, key, parameters, root and seed. The cache, cache limit,
		// takeDisabled and owner are ignored, which matches GetHashCode.
		if (this == other)
		{
			return true;
		}
		HashTreeSegment segment = other as HashTreeSegment;
		return segment != null && this.position == segment.position && this.capacity == segment.capacity && ByteUtil.AreEqual(this.keyBytes, segment.keyBytes) && object.Equals(this.parameters, segment.parameters) && object.Equals(this.root, segment.root) && ByteUtil.AreEqual(this.seedBytes, segment.seedBytes);
	}

	public override int GetHashCode()
	{
		int hash = this.position;
		hash = 31 * hash + this.capacity;
		hash = 31 * hash + ByteUtil.HashOf(this.keyBytes);
		hash = 31 * hash + ThreadSafeInit.GetHashOrZero(this.parameters);
		hash = 31 * hash + ThreadSafeInit.GetHashOrZero(this.root);
		return 31 * hash + ByteUtil.HashOf(this.seedBytes);
	}

	public override byte[] GetPayload()
	{
		// Writes fields in the order ReadFrom reads them, with parameters and root written as
		// their ids.
		return ByteBuilder.Create().Append(0).Append(this.parameters.GetId()).Append(this.root.GetId()).Append(this.keyBytes).Append(this.position).Append(this.capacity).Append(this.seedBytes.Length).Append(this.seedBytes).ToArray();
	}
}
