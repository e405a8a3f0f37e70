/*
 * Holds either a path or a stream, depending on the constructor used. The getter for the other
 * value returns null.
 */
using System.IO;

internal sealed class StreamSource2
	{
		private readonly string path;

		private readonly Stream stream;

		public StreamSource2(string path)
		{
			this.path = path;
		}

		public StreamSource2(Stream stream)
		{
			this.stream = stream;
		}

		public string GetPath()
		{
			return this.path;
		}

		public Stream GetStream()
		{
			return this.stream;
		}
	}
