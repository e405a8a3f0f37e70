/*
 * Maps email files to media types in two ways: by extension through one table, and by content
 * through Aspose.Email's FileFormatUtil and a second table keyed by FileFormatType. Any format
 * outside that table yields null, so a chain can move on to its next detector.
 */
namespace GalnoRas.Parser.Detectors.MediaType
{
	using System.Collections.Generic;
	using System.IO;

	using Aspose.Email;
	using Aspose.Email.Tools;

	public sealed class EmailMediaTypeDetector : MediaTypeDetector
	{
		static readonly Dictionary<string, string> extensionMediaTypes = CreateExtensionMediaTypes();
		static readonly Dictionary<FileFormatType, string> formatMediaTypes = CreateFormatMediaTypes();

		protected override string DetectByContent(Stream stream)
		{
			var fileFormatInfo = DetectFileFormat(stream);
			// Any detected format other than Msg, Eml or Mht gives null here.
			if (!formatMediaTypes.ContainsKey(fileFormatInfo.FileFormatType))
			{
				return default(string);
			}

			return formatMediaTypes[fileFormatInfo.FileFormatType];
		}

		protected override string DetectByExt(string ext)
		{
			if (!extensionMediaTypes.ContainsKey(ext))
			{
				return default(string);
			}

			return extensionMediaTypes[ext];
		}

		/// <summary>
		/// The base class upper-cases mediaType but the stored values are lower case, so it is
		/// lowered again: "MESSAGE/RFC822" becomes "message/rfc822" and matches.
		/// </summary>
		protected override bool CheckMediaType(string mediaType) => formatMediaTypes.ContainsValue(mediaType.ToLowerInvariant());

		static Dictionary<string, string> CreateExtensionMediaTypes()
		{
			Dictionary<string, string> obj = new Dictionary<string, string>();
			// Keys are upper case because the base class upper-cases the extension. EML and MHT
			// share one media type.
			obj[".MSG"] = "application/vnd.ms-outlook";
			obj[".EML"] = "message/rfc822";
			obj[".MHT"] = "message/rfc822";
			return obj;
		}

		static Dictionary<FileFormatType, string> CreateFormatMediaTypes()
		{
			Dictionary<FileFormatType, string> obj = new Dictionary<FileFormatType, string>();
			obj[FileFormatType.Msg] = "application/vnd.ms-outlook";
			obj[FileFormatType.Eml] = "message/rfc822";
			obj[FileFormatType.Mht] = "message/rfc822";
			return obj;
		}

		/// <summary>
		/// Aspose errors are rethrown as GalnoRasParserException with only the message, so the
		/// detection chain stops instead of trying the next detector.
		/// </summary>
		static FileFormatInfo DetectFileFormat(Stream stream)
		{
			FileFormatInfo result;
			try
			{
				result = FileFormatUtil.DetectFileFormat(stream);
			}
			catch (AsposeException ex)
			{
				throw new GalnoRasParserException(ex.Message);
			}
			return result;
		}
	}
}
