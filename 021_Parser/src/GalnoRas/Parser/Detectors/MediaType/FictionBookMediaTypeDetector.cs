/*
 * Recognises FictionBook three ways: by content when iw.bzb returns true for the stream, by the
 * ".FB2" extension, and by its media type name compared in the upper case the base class supplies.
 */
namespace GalnoRas.Parser.Detectors.MediaType
{
	using System.IO;

	using GalnoRas.Parser.Internal;

	public sealed class FictionBookMediaTypeDetector : MediaTypeDetector
	{
		protected override string DetectByContent(Stream stream)
		{
			if (iw.bzb(stream))
			{
				return "application/x-fictionbook+xml";
			}

			return default(string);
		}

		protected override string DetectByExt(string ext)
		{
			switch (ext)
			{
				case ".FB2":
					return "application/x-fictionbook+xml";
				default:
					return default(string);
			}
		}

		protected override bool CheckMediaType(string mediaType)
		{
			switch (mediaType)
			{
				case "APPLICATION/X-FICTIONBOOK+XML":
					return true;
				default:
					return false;
			}
		}
	}
}
