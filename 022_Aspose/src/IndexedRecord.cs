/// <summary>
/// Adds an index to a FontDataSource.
/// </summary>
internal sealed class IndexedRecord:FontDataSource {
	private int index;

	/// <summary>
	/// Constructor for <see cref="IndexedRecord"/>
	/// </summary>
	/// <param name="index">
	/// The index.</param>
	/// <param name="documentFileName">
	/// The document file name.</param>
	/// <param name="pdfFileOutputMode">
	/// The byte source.</param>
	/// <param name="directlyRasterizedPageStreamSize">
	/// The stream size.</param>
	public IndexedRecord(int index, string documentFileName, ByteSourceBase pdfFileOutputMode, long directlyRasterizedPageStreamSize) :
		base(documentFileName, pdfFileOutputMode, directlyRasterizedPageStreamSize) {

		// Stored as int, so the range is int even though Index returns long.
		this.index = index;
	}

	/// <summary>
	/// Gets the index.
	/// </summary>
	public long Index() {
		// Widened to long on return.
		return this.index;
	}
}
