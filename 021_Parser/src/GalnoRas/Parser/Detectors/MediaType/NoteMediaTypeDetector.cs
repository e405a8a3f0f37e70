/*
 * Treats a stream as OneNote when Aspose.Note can open it as a Document, or when the only failure
 * is a wrong password. An UnsupportedFileFormatException gives null.
 */
namespace GalnoRas.Parser.Detectors.MediaType
{
	using System.IO;

	using Aspose.Note;

	public sealed class NoteMediaTypeDetector : MediaTypeDetector
	{
		protected override string DetectByContent(Stream stream)
		{
			string result;

			try
			{
				// The Document is built only as a test and then discarded. Exceptions other than
				// the two caught here propagate to the caller.
				new Document(stream);
				result = "application/vnd.ms-onenote";
			}
			catch (IncorrectPasswordException)
			{
				result = "application/vnd.ms-onenote";
			}
			catch (UnsupportedFileFormatException)
			{
				result = default(string);
			}

			return result;
		}

		protected override string DetectByExt(string ext)
		{
			switch (ext)
			{
				case ".ONE":
					return "application/vnd.ms-onenote";
				default:
					return default(string);
			}
		}

		protected override bool CheckMediaType(string mediaType)
		{
			switch (mediaType)
			{
				case "application/vnd.ms-onenote":
					return true;
				default:
					return false;
			}
		}
	}
}
