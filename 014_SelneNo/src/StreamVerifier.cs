/// <summary>
/// Copies the first half plus one of the primary stream's bytes into an int array as long as the
/// stream, whose slot 0 first holds paletteOffset plus paletteSize. Each byte that differs from the
/// target's aqpw data triggers RuntimeState.SetThreadCount, and RuntimeState.SetCached(false)
/// follows the copy.
/// </summary>
internal sealed class StreamVerifier
{
	private ChunkWriter2 writer;

	internal StreamVerifier(ChunkWriter2 writer)
	{
		this.writer = writer;
	}

	internal int[] VerifyAndReadBytes(uint paletteOffset, uint paletteSize)
	{
		int[] array = new int[(int)this.writer.GetPrimaryStream().Length];
		array[0] = (int)(paletteOffset + paletteSize);
		if (this.writer.GetPrimaryStream().Length > 0L && this.writer.GetPrimaryStream().CanRead)
		{
			int num = (int)this.writer.GetPrimaryStream().Length / 2 + 1;
			byte[] array2 = this.writer.GetPrimaryStream().ToArray();
			for (int i = 0; i < num; i++)
			{
				bool flag3 = array2[i] != (byte)this.writer.GetTarget().aqpw()[i];
				if (flag3)
				{
					RuntimeState.SetThreadCount(150);
				}
				array[i] = (int)array2[i];
			}
			RuntimeState.SetCached(false);
		}
		return array;
	}

	internal ChunkWriter2 GetStream()
	{
		return this.writer;
	}

	internal void SetStream(ChunkWriter2 writer)
	{
		this.writer = writer;
	}
}
