/// <summary>
/// Passes the stream to the base reader wrapped in a BufferedStream, sized by StreamReader2.dkmn()
/// unless a size is given.
/// </summary>
internal sealed class BufferedStreamReader2 : bua
{
	internal BufferedStreamReader2(System.IO.Stream stream) : this(stream, StreamReader2.dkmn())
	{
	}

	internal BufferedStreamReader2(System.IO.Stream stream, int bufferSize) : base(new System.IO.BufferedStream(stream, bufferSize))
	{
	}
}
