internal sealed partial class ByteArrayRegistry
{
	private sealed partial class Entry
	{
		private readonly int id;

		private readonly int hashCod;

		private readonly byte[] buffer;

		public Entry(int id, byte[] buffer)
		{
			this.id = id;
			this.buffer = buffer;
			// A null buffer skips hashing and leaves hashCod at its default of 0; only non-null
			// buffers get a content hash.
			if (buffer != null)
			{
				hashCod = GetEmfRecordHashCode(buffer);
			}
		}
	}
}
