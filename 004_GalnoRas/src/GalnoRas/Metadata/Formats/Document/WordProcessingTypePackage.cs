/*
 * Holds the file type data for a word-processing file, storing its format as an int under the
 * "WordProcessingFileFormat" key and casting it back to WordProcessingFormat on read, with 0 as
 * the fallback.
 */
namespace GalnoRas.Metadata.Formats.Document
{
	using GalnoRas.Metadata.Common;
	using System.Runtime.InteropServices;

	/// <summary>
	/// WordProcessing file type package.
	/// </summary>
	[ComVisible(false)]
	public class WordProcessingTypePackage : FileTypePackage
	{
		internal WordProcessingTypePackage(string documentType, WordProcessingFormat format, string fileName)
			: base(FileFormat.WordProcessing, documentType, fileName)
		{
			this.SetFormat(format);
		}

		/// <summary>
		/// Gets the WordProcessing file format.
		/// </summary>
		public WordProcessingFormat WordProcessingFormat => (WordProcessingFormat)this.GetValue("WordProcessingFileFormat").ToStruct<int>(0);

		/// <summary>
		/// The enum is stored as an int, so the getter must read it back with ToStruct&lt;int&gt;
		/// under the same key.
		/// </summary>
		private void SetFormat(WordProcessingFormat format)
		{
			this.SetValue("WordProcessingFileFormat", (int)format);
		}
	}
}
