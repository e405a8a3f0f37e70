/// <summary>
/// Represents a start-of-scan header with its components, spectral range and table selectors.
/// </summary>
internal sealed class ScanHeader {
	public byte TableSelectors;

	public int[] Components;

	public byte SpectralStart;

	private HuffmanTable huffmanTable;

	private int startIndex;

	private int endIndex;

	private int stepCount;

	/// <summary>
	/// The int overload creates a zero-filled component array of that length.
	/// </summary>
	public ScanHeader(byte tableInformation, byte end, int minIndex, int lineIndex, int precision)
		: this(tableInformation, end, minIndex, lineIndex, new int[precision]) { }

	/// <summary>
	/// Field initialisers run before any constructor body, so the parameterless constructor keeps
	/// 63.
	/// </summary>
	public byte SpectralEnd = 63;

	private int[] predictors = new int[10];

	/// <summary>
	/// Each selector setter keeps the other nibble, so their order does not matter.
	/// </summary>
	public ScanHeader(byte tableInformation, byte end, int minIndex, int lineIndex, int[] precision) {
		SetDcSelector(minIndex);
		SetAcSelector(lineIndex);
		SpectralStart = tableInformation;
		SpectralEnd = end;
		Components = precision;
	}

	public ScanHeader() { }

	/// <summary>
	/// Gets the Huffman table associated with the scan.
	/// </summary>
	public HuffmanTable GetHuffmanTable() {
		return huffmanTable;
	}

	/// <summary>
	/// Sets the Huffman table associated with the scan.
	/// </summary>
	public void SetHuffmanTable(HuffmanTable value) {
		huffmanTable = value;
	}

	/// <summary>
	/// Gets the DC table selector (high nibble).
	/// </summary>
	public int GetDcSelector() {
		return (byte)(TableSelectors >> 4);
	}

	/// <summary>
	/// Sets the DC table selector (high nibble).
	/// </summary>
	public void SetDcSelector(int value) {
		// Bits above the low four of value are lost in the byte cast. Value 3 over 0x25 gives
		// 0x35.
		TableSelectors = (byte)((TableSelectors & 0x0F) | (value << 4));
	}

	/// <summary>
	/// Gets the AC table selector (low nibble).
	/// </summary>
	public int GetAcSelector() {
		return (byte)(TableSelectors & 0x0F);
	}

	/// <summary>
	/// Sets the AC table selector (low nibble).
	/// </summary>
	public void SetAcSelector(int value) {
		// Expects 0 to 15, because value is not masked before it is ORed in.
		TableSelectors = (byte)((TableSelectors & 0xF0) | value);
	}

	/// <summary>
	/// Gets the array of predictors.
	/// </summary>
	public int[] GetPredictors() {
		return predictors;
	}

	/// <summary>
	/// Sets the array of predictors.
	/// </summary>
	public void SetPredictors(int[] value) {
		predictors = value;
	}

	/// <summary>
	/// Gets the start index.
	/// </summary>
	public int GetStartIndex() {
		return startIndex;
	}

	/// <summary>
	/// Sets the start index.
	/// </summary>
	public void SetStartIndex(int value) {
		startIndex = value;
	}

	/// <summary>
	/// Gets the end index.
	/// </summary>
	public int GetEndIndex() {
		return endIndex;
	}

	/// <summary>
	/// Sets the end index.
	/// </summary>
	public void SetEndIndex(int value) {
		endIndex = value;
	}

	/// <summary>
	/// Gets the step count.
	/// </summary>
	public int GetStepCount() {
		return stepCount;
	}

	/// <summary>
	/// Sets the step count.
	/// </summary>
	public void SetStepCount(int value) {
		stepCount = value;
	}

	public static ScanHeader Read(InputReader stream, ComponentSet qTables) {
		ScanHeader newDQT = new ScanHeader();
		stream.c(2);
		// This value is the component count and sizes Components.
		stream.v(out int length);
		newDQT.Components = new int[length];
		for (int x = 0; x < length; x++) {
			stream.v(out int Identifier);
			bool found = false;
			int xx = 0;
			for (int i = 0; i < qTables.mxk().Length; i++) {
				if (qTables.mxk()[i].t() == Identifier) {
					found = true;
					xx = i;
					break;
				}
			}

			// Every identifier must match an entry of qTables.mxk(), else DocumentStateException.
			if (!found) {
				throw new DocumentStateException(string.Empty, new ChunkFormatException(ResourceCache.Lookup(596835609)));
			}

			newDQT.Components[x] = Identifier;
			stream.v(out int quantizationInfo);
			qTables.mxk()[xx].d(quantizationInfo & 0xFF);
		}

		stream.v(out int quantizationTableInformation);
		stream.v(out int spectralSelectionEnd);
		stream.v(out int approximationBits);
		// The three trailing bytes are stored in the same order that Write emits them.
		newDQT.SpectralStart = (byte)quantizationTableInformation;
		newDQT.SpectralEnd = (byte)spectralSelectionEnd;
		newDQT.TableSelectors = (byte)approximationBits;
		return newDQT;
	}

	public static void Write(IVisitor stream, ComponentSet qTables, ScanHeader dqt) {
		// 0xFF followed by 0xDA is the start-of-scan marker.
		stream.sziFd(255);
		stream.sziFd(218);
		// Length counts itself (2 bytes), the count byte, 2 bytes per component and 3 trailing
		// bytes. Three components give 12.
		stream.d((ushort)(6 + (2 * dqt.Components.Length)));
		stream.sziFd((byte)dqt.Components.Length);
		for (int x = 0; x < dqt.Components.Length; x++) {
			// Each entry of Components is used here as an index into qTables.mxk().
			ComponentInfo2 qTable = qTables.mxk()[dqt.Components[x]];
			byte dqtValue = (byte)((qTable.v() << 4) | qTable.d());
			stream.sziFd(qTable.t());
			stream.sziFd(dqtValue);
		}

		stream.sziFd(dqt.SpectralStart);
		stream.sziFd(dqt.SpectralEnd);
		stream.sziFd(dqt.TableSelectors);
	}
}
