/*
 * Base for block readers over a stream held by subclasses; Start succeeds unless overridden.
 */
using ZenviNor.FileFormats.Dwf.Whip;

internal abstract class DwfHandlerBase
{
	protected System.IO.Stream BaseStream;

	public abstract DwfResult ReadBlock(int size, out int bytesRead, byte[] buffer);

	protected DwfHandlerBase(System.IO.Stream stream)
	{
		BaseStream = stream;
	}

	public virtual DwfResult Start()
	{
		return DwfResult.Success;
	}
}
