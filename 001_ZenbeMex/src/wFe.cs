/*
 * Reads from a byte array or a stream and builds an nFy from it, rethrowing I/O failures as IFe.
 */
using System.IO;

internal sealed class wFe : LFe
{
	/// <summary>
	/// The buffer is wrapped without copying, as a read-only stream.
	/// </summary>
	public wFe(byte[] buffer)
		: this(new MemoryStream(buffer, writable: false))
	{
	}

	public wFe(Stream stream)
		: base(stream)
	{
	}

	public nFy d()
	{
		try
		{
			YCH container = new YCH((YCX)cbx.t(16));
			TCH entry = container.B();
			Stream stream = pFD.v(((mCX)entry.t(4)).mCXiFd(), false);
			return new nFy(entry.c().e(), stream);
		}
		catch (IOException ex)
		{
			// The caught IOException is kept as the inner exception.
			throw new IFe(YFP.O(-744815091), ex);
		}
	}
}
