/// <summary>
/// Opens a WordMlDocumentReader over an in-memory byte buffer for the given document.
/// </summary>
internal sealed class DocumentDeserializer : IMathLoader
{
	public DocumentDeserializer() : base()
	{
	}
	
	private static WordMlDocumentReader ReadDocument(byte[] data, ZenbeMex.Document doc)
	{
		// A trailing zero byte is cut, so 10 bytes ending in 0 yield a 9-byte stream.
		System.IO.Stream stream = new System.IO.StreamReader(new System.IO.MemoryStream(data, 0, data[data.Length-1] == 0 ? data.Length - 1 : data.Length)).BaseStream;
		WordMlDocumentReader reader = ServiceLocator2.bhtt(stream, doc);
		reader.Open();
		return reader;
	}
}
