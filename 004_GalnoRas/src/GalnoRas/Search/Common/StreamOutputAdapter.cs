/*
 * Routes search output into a caller-supplied Stream: sessions from BuildResultBuilder write
 * formatted text into it, while ReadBytes and WriteBytes move its raw bytes out and in.
 */
using System.IO;
using System.Runtime.InteropServices;
using GalnoRas.Search.Options;

namespace GalnoRas.Search.Common
{
	/// <summary>
	/// Search result output stream adapter. 
	/// 
	/// </summary>
	[ComVisible(false)]
	public class StreamOutputAdapter : OutputAdapter
	{
		private readonly Stream stream;

		/// <summary>
		/// Gets the stream. 
		/// 
		/// </summary>
		public Stream Stream
		{
			get
			{
				return this.stream;
			}
		}

		internal override DataSourceKind GetOutputKind()
		{
			return DataSourceKind.Stream;
		}
			
		internal override byte[] ReadBytes()
		{
			// Rewinds first so the array holds the whole stream, sized from Length, which requires
			// a seekable stream.
			this.stream.Seek(0L, SeekOrigin.Begin);
			byte[] array = new byte[this.stream.Length];
			this.stream.Read(array, 0, array.Length);
			return array;
		}

		internal override void WriteBytes(byte[] data)
		{
			// Writes at the current position, so data is appended after earlier output.
			this.stream.Write(data, 0, data.Length);
		}

		internal override IOutputSession BuildResultBuilder(string firstArgument, string secondArgument)
		{
			return new StreamTextWriter(this.stream, base.OutputFormat, firstArgument, secondArgument);
		}

		public StreamOutputAdapter(OutputFormat outputFormat, Stream stream) : base(outputFormat)
		{
			this.stream = stream;
		}
	}
}
