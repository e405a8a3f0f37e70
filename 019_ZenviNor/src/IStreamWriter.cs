/// <summary>
/// Writes the implementer's content into a caller-supplied stream; the caller keeps the stream
/// open.
/// </summary>
internal interface IStreamWriter{void WriteTo(System.IO.Stream stream);}
