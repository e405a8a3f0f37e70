internal sealed partial class BufferDecoder : CommandHandlerBase {
	internal FormatFlags header;
	internal BlockTable blockTable;
	internal CleanStatus window;
	internal int version;
	internal int flags;
	internal int size;
	internal string label;
	internal int index;
	internal string title;
	internal ByteSink2.ClockSource clock;
	/// <summary>
	/// The two readers are separate fields; the constructor below sets only the secondary one, so
	/// primaryReader stays null until other code assigns it.
	/// </summary>
	private BitBuffer primaryReader;
	private BitBuffer secondaryReader;
	private int position;
	private int length;
	private int offset;
	private BufferDecoder.DecoderState state;
	private byte[] inputBuffer;
	private int bitCount;
	private int bitPosition;
	private int bitBuffer;
	private int[] codeLengths;
	private int tokenCount;
	private int literalCount;
	private int distanceCount;
	private int cursor;
	private int remaining;
	private int matchLength;
	private int matchDistance;
	private BufferDecoder.BlockInfo currentBlock;
	private bool isFinalBlock;
	private byte[] outputBuffer;
	private int outputPosition;
	private int outputEnd;
	private int outputMark;
	private byte[] historyBuffer;
	private int checksum;
	/// <summary>
	/// Passes sink, options and name unchanged to the CommandHandlerBase constructor before this
	/// body runs; arrays such as inputBuffer, outputBuffer and historyBuffer stay null after
	/// construction.
	/// </summary>
	public BufferDecoder(ByteSink2 sink, ImageOptions options, string name) : base(sink, options, name) {
		this.secondaryReader = new FaxImageFormatHandler();
	}
}
