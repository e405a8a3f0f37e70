/*
 * Presents the streams taken one after another from ChainSource.eqad as one read-only stream. The
 * first read opens the first source, and each time a stream runs dry the next source is opened.
 * Once eqad returns null, the reader stays at its end. isFirst tells "not yet started" from
 * "exhausted", since currentStream is null in both states.
 */
using ZenbeMex;
using ZenbeMex.LowCode;
using ZenbeMex.XAttr;
using ZenbeMex.Tables;
internal sealed class ChainedStreamReader : ReadOnlyStream 
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly ChainSource source;
	
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private System.IO.Stream currentStream;
	
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool isFirst = true;
	
	internal ChainedStreamReader(ChainSource chain)
	{
		source = chain; 
	}

	public override int Read(byte[] buffer, int offset, int count)
	{
		StreamUtilities.ValidateRange(buffer, offset, count); 
		// A count below 1 returns 0 before any source is opened.
		if (count < 1)
			return 0; 
		IStreamSource3 first;
		if (currentStream == null)
		{
			// After the chain has ended isFirst is false, so reads return 0 without calling eqad
			// again.
			if (!isFirst)
				return 0; 
			first = NextSource(); 
			if (first == null)
				return 0; 
			isFirst = false; 
			currentStream = first.OpenStream(); 
		}

		int total;
		total = 0; 
		while (true)
		{
			int read;
			// Keeps filling across stream boundaries: with count 10, a stream giving 4 bytes then
			// 0 followed by one giving 6 returns 10 from one call. A full read leaves
			// currentStream open for the next call.
			read = currentStream.Read(buffer, offset + total, count - total); 
			if (read > 0)
			{
				total += read; 
				if (total != count)
					continue; 
				return total;
			}

			IStreamSource3 next;
			next = NextSource(); 
			if (next == null)
			{
				currentStream = null; 
				return total;
			}

			currentStream = next.OpenStream(); 
		}
	}

	public override int ReadByte()
	{
		if (currentStream == null)
		{
			if (!isFirst)
				return -1; 
			IStreamSource3 first;
			first = NextSource(); 
			if (first == null)
				return -1; 
			isFirst = false; 
			currentStream = first.OpenStream(); 
		}

		while (true)
		{
			int value;
			value = currentStream.ReadByte(); 
			if (value >= 0)
				return value; 
			IStreamSource3 next;
			next = NextSource(); 
			if (next == null)
			{
				currentStream = null; 
				return -1;
			}

			currentStream = next.OpenStream(); 
		}
	}

	private IStreamSource3 NextSource()
	{
		IDataProvider provider;
		provider = source.eqad(); 
		if (provider == null)
		{
			return null; 
		}

		if (provider is IStreamSource3)
		{
			return (IStreamSource3)provider; 
		}

		// Any provider that is not an IStreamSource3 stops reading with an IOException that names
		// its type.
		throw new System.IO.IOException("Unexpected type of content. Required load: " + StringUtil.GetTypeName(provider)); 
	}
}
