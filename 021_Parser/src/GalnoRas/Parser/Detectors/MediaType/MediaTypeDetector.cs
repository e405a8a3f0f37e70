/*
 * Base for the media type detectors. Its public methods validate and normalise their input, then
 * call the protected hooks that subclasses implement, passing extensions and media types in upper
 * case.
 */
namespace GalnoRas.Parser.Detectors.MediaType
{
	using System;
	using System.IO;

	using GalnoRas.Parser.Internal;

	public abstract class MediaTypeDetector
	{
		public virtual string Detect(Stream stream)
		{
			return Detect(stream, default(LoadOptions));
		}

		public virtual string Detect(Stream stream, LoadOptions loadOptions)
		{
			string result;

			if (stream == null)
			{
				throw new ArgumentNullException("stream");
			}

			if (!fs.ayq(stream))
			{
				throw new GalnoRasParserException("Unsupported stream type!");
			}

			stream.Position = 0L;

			try
			{
				// An empty stream returns null without calling any hook. The finally block rewinds
				// the stream even if detection throws, so a caller such as a composite can reuse
				// it.
				result = stream.Length == 0L ? default(string) : DetectByContent(stream, loadOptions);
			}
			finally
			{
				stream.Position = 0L;
			}

			return result;
		}

		public virtual string Detect(string fileName)
		{
			if (string.IsNullOrEmpty(fileName))
			{
				throw new ArgumentException("Should not be null or empty.", "fileName");
			}

			// "Report.final.pdf" gives ".PDF". A name without an extension gives an empty string,
			// and the method returns null.
			string ext = Path.GetExtension(fileName).ToUpperInvariant();

			if (!string.IsNullOrEmpty(ext))
			{
				return DetectByExt(ext);
			}

			return default(string);
		}

		public virtual bool Supports(string mediaType)
		{
			if (string.IsNullOrEmpty(mediaType))
			{
				return false;
			}

			return CheckMediaType(mediaType.ToUpperInvariant());
		}

		[Obsolete("Override DetectByContent(Stream, LoadOptions) method instead.")]
		protected virtual string DetectByContent(Stream stream)
		{
			return default(string);
		}

		/// <summary>
		/// Subclasses may override either overload: this one forwards to the single-stream version,
		/// whose default returns null.
		/// </summary>
		protected virtual string DetectByContent(Stream stream, LoadOptions loadOptions) => DetectByContent(stream);
		protected abstract string DetectByExt(string ext);
		protected abstract bool CheckMediaType(string mediaType);
	}
}
