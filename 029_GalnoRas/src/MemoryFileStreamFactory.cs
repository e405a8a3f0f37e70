/*
 * Hands out the same MemoryStream on every request, and releasing it does nothing, so its contents
 * stay readable through GetStream.
 */
using System.IO;
using GalnoRas.Viewer.Interfaces;

internal sealed class MemoryFileStreamFactory : IFileStreamFactory
{
	private readonly MemoryStream stream;

	public MemoryFileStreamFactory()
	{
		this.stream = new MemoryStream();
	}

	public MemoryStream GetStream()
	{
		return this.stream;
	}

	public Stream CreateFileStream()
	{
		return this.GetStream();
	}

	public void ReleaseFileStream(Stream stream)
	{
	}
}
