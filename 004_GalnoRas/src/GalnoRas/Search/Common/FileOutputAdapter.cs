using System.IO;
using System.Runtime.InteropServices;
using GalnoRas.Search.Options;

namespace GalnoRas.Search.Common
{
	/// <summary>The output adapter that builds output to the file.</summary>
	[ComVisible(false)]
	public class FileOutputAdapter : OutputAdapter
	{
		private string _filePath;

		/// <summary>Gets a file path.</summary>
		public string FilePath { get { return this._filePath; } }

		internal override DataSourceKind GetOutputKind()
		{
			return DataSourceKind.File;
		}

		internal override byte[] ReadBytes()
		{
			// This loads the whole file into memory.
			return File.ReadAllBytes(this._filePath);
		}

		internal override void WriteBytes(byte[] bytes)
		{
			// File.Create truncates an existing file, so each write replaces the whole content.
			using (FileStream fileStream = File.Create(this._filePath))
				fileStream.Write(bytes, 0, bytes.Length);
		}

		/// <summary>
		/// The tags are empty strings when no highlighting was requested. Each call opens a new
		/// writer on the same path.
		/// </summary>
		internal override IOutputSession BuildResultBuilder(string startTag, string endTag)
		{
			return new TextFileWriter(this._filePath, this.OutputFormat, startTag, endTag);
		}

		/// <summary>Initializes a new instance of the <see cref="FileOutputAdapter"/> class.</summary>
		/// <param name="outputFormat">The output format.</param>
		/// <param name="filePath">The file path.</param>
		public FileOutputAdapter(OutputFormat outputFormat, string filePath)
			: base(outputFormat)
		{
			this._filePath = filePath;
		}
	}
}
