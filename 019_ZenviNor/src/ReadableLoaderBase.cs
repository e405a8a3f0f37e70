/*
 * Abstract stream writer carrying a ready flag that callers set and query.
 */
using System.IO;

internal abstract class ReadableLoaderBase : IStreamWriter
{
	private bool ready;

	public abstract void WriteTo(Stream stream);

	public bool GetReady()
	{
		return ready;
	}

	public void SetReady(bool A_0)
	{
		ready = A_0;
	}
}
