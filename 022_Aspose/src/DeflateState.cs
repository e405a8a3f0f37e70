/// <summary>
/// Holds the working fields of a deflate-style compressor: window and hash settings, match-search
/// counters, three trees with their descriptors, and a pending output buffer. Only the constructor
/// body allocates the three tree arrays, at fixed sizes, while the window, hash, previous and
/// pending buffers stay null until set. The internal fields, such as the pending counters, status,
/// depth, heap and bitLengthCount, are open to other types in the assembly.
/// </summary>
internal sealed class DeflateState
{
	internal int pendingOffset;

	internal int pendingCount;

	internal int nextPending;

	internal int status;

	private readonly short[] distanceTree;

	private readonly short[] literalTree;

	private short[] bitLengthTree;

	private ZlibCompressor compressor;

	private short bitBuffer;

	private int bitsValid;

	private int windowSize;

	private int windowBits;

	private sbyte dataType;

	private int windowMask;

	private int hashSize;

	private int hashBits;

	private int hashMask;

	private short[] previous;

	private int hashShift;

	private int blockStart;

	private int matchLength;

	private bool matchAvailable;

	private int previousMatch;

	private int stringStart;

	private int matchStart;

	private int lookahead;

	private int previousLength;

	private int maxChainLength;

	private int maxLazyMatch;

	private byte[] window;

	private int compressionLevel;

	private int strategy;

	private short[] head;

	private int literalBufferIndex;

	private int literalCount;

	private int distanceBufferIndex;

	private int optimalLength;

	private int staticLength;

	private int matchCount;

	private int lastEobLength;

	private byte[] pendingBuffer;

	private int insertCount;

	private bool headerWritten;

	private int goodMatch;

	private int niceMatch;

	private DeflateConfig config;

	private DeflateConfig.DeflateFunction deflateFunction;

	internal readonly sbyte[] depth = new sbyte[573];

	internal short[] bitLengthCount = new short[16];

	internal readonly int[] heap = new int[573];

	private readonly TreeDescriptor literalTreeDescriptor = new TreeDescriptor();

	private readonly TreeDescriptor distanceTreeDescriptor = new TreeDescriptor();

	private readonly TreeDescriptor bitLengthTreeDescriptor = new TreeDescriptor();

	/// <summary>
	/// wantHeader starts true, while headerWritten starts false.
	/// </summary>
	private bool wantHeader = true;

	public DeflateState()
	{
		literalTree = new short[1146];
		distanceTree = new short[122];
		bitLengthTree = new short[78];
	}
}
