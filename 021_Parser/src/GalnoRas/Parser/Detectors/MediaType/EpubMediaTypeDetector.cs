namespace GalnoRas.Parser.Detectors.MediaType
{
	using System.IO;

	using GalnoRas.Parser.Internal;

	/// <summary>
	/// Content detection is delegated to gn.bjs. Extension and media type are matched exactly, in
	/// the upper case that MediaTypeDetector passes them in.
	/// </summary>
	public sealed class EpubMediaTypeDetector : MediaTypeDetector
	{
		protected override string DetectByContent(Stream stream)
		{
			if (gn.bjs(stream))
			{
				return "application/epub+zip";
			}

			return default(string);
		}

		protected override string DetectByExt(string ext)
		{
			switch (ext)
			{
				case ".EPUB":
					return "application/epub+zip";
				default:
					return default(string);
			}
		}

		protected override bool CheckMediaType(string mediaType)
		{
			switch (mediaType)
			{
				case "APPLICATION/EPUB+ZIP":
					return true;
				default:
					return false;
			}
		}
	}
}
