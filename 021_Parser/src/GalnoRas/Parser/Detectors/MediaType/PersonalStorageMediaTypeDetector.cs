/*
 * Maps PST and OST storage files to media types: by extension through a table, and by content
 * through Aspose.Email's FileFormatUtil and a table keyed by FileFormatType. It follows the same
 * pattern as EmailMediaTypeDetector but covers only Pst and Ost, and returns null for any other
 * detected format.
 */
namespace GalnoRas.Parser.Detectors.MediaType
{
	using System.Collections.Generic;
	using System.IO;

	using Aspose.Email;
	using Aspose.Email.Tools;

	public sealed class PersonalStorageMediaTypeDetector : MediaTypeDetector
	{
		static readonly Dictionary<string, string> extensionMediaTypes = CreateExtensionMediaTypes();
		/// <summary>
		/// The values of this table also serve CheckMediaType.
		/// </summary>
		static readonly Dictionary<FileFormatType, string> formatMediaTypes = CreateFormatMediaTypes();

		protected override string DetectByContent(Stream stream)
		{
			var fileFormatInfo = DetectFileFormat(stream);
			// Formats other than Pst and Ost give null, so a later detector in a chain can answer.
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

		protected override bool CheckMediaType(string mediaType) => formatMediaTypes.ContainsValue(mediaType);

		static Dictionary<string, string> CreateExtensionMediaTypes()
		{
			Dictionary<string, string> obj = new Dictionary<string, string>();
			// Keys are upper case because the base class upper-cases the extension before calling
			// DetectByExt.
			obj[".PST"] = "application/vnd.ms-outlook-pst";
			obj[".OST"] = "application/vnd.ms-outlook-ost";
			return obj;
		}

		static Dictionary<FileFormatType, string> CreateFormatMediaTypes()
		{
			Dictionary<FileFormatType, string> obj = new Dictionary<FileFormatType, string>();
			obj[FileFormatType.Pst] = "application/vnd.ms-outlook-pst";
			obj[FileFormatType.Ost] = "application/vnd.ms-outlook-ost";
			return obj;
		}

		/// <summary>
		/// Aspose errors become GalnoRasParserException and end the whole detection instead of
		/// falling through to the next detector.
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
