/*
 * Identifies presentation formats through Aspose.Slides: PresentationFactory reads presentation
 * info from the stream, and the LoadFormat it reports is mapped to a media type. Encrypted PPTX
 * files are handled separately. If loadOptions supplies a password or a password provider, ht.bnh
 * decides the result; without one, the result is null. OdpException, OOXMLException and
 * PptException all mean "not a presentation" and give null.
 */
namespace GalnoRas.Parser.Detectors.MediaType
{
	using System.Collections.Generic;
	using System.IO;

	using Aspose.Slides;

	using GalnoRas.Parser.Internal;

	public sealed class SlidesMediaTypeDetector : MediaTypeDetector
	{
		static readonly Dictionary<string, string> extensionMediaTypes = CreateExtensionMediaTypes();
		static readonly Dictionary<LoadFormat, string> formatMediaTypes = CreateFormatMediaTypes();

		protected override string DetectByContent(Stream stream, LoadOptions loadOptions)
		{
			IPresentationInfo presentationInfo;

			try
			{
				presentationInfo = GetPresentationInfo(stream);

				// flag is true only for an encrypted file reported as Pptx. Encrypted files of
				// other formats take the plain mapping below.
				bool flag;
				if (presentationInfo.IsEncrypted)
				{
					flag = presentationInfo.LoadFormat == LoadFormat.Pptx;
				}
				else
				{
					flag = false;
				}

				bool isEncrypted;
				// flag2 holds when loadOptions carries a PasswordProvider or a non-empty Password.
				// Null loadOptions gives false.
				bool flag2;
				if (loadOptions != null)
				{
					if (loadOptions.PasswordProvider == null)
					{
						flag2 = !string.IsNullOrEmpty(loadOptions.Password);
					}
					else
					{
						flag2 = true;
					}
				}
				else
				{
					flag2 = false;
				}

				isEncrypted = flag2;
				// An encrypted PPTX with Password "x" returns the PPTX type only if ht.bnh(stream,
				// loadOptions, this) returns true; otherwise it returns null.
				if (flag && isEncrypted)
				{
					bool flag3 = ht.bnh(stream, loadOptions, this);
					return flag3 ? "application/vnd.openxmlformats-officedocument.presentationml.presentation" : default(string);
				}

				// An encrypted PPTX with no password source gives null rather than the PPTX type.
				if (flag)
				{
					return default(string);
				}

				// A LoadFormat not among the nine listed in the table gives null.
				return formatMediaTypes.ContainsKey(presentationInfo.LoadFormat) ? formatMediaTypes[presentationInfo.LoadFormat] : default(string);
			}
			catch (OdpException)
			{
				return default(string);
			}
			catch (OOXMLException)
			{
				return default(string);
			}
			catch (PptException)
			{
				return default(string);
			}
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
			// PPS and PPT share one media type, as do their LoadFormat entries.
			obj[".PPS"] = "application/vnd.ms-powerpoint";
			obj[".PPT"] = "application/vnd.ms-powerpoint";
			obj[".POTM"] = "application/vnd.ms-powerpoint.template.macroEnabled.12";
			obj[".POTX"] = "application/vnd.openxmlformats-officedocument.presentationml.template";
			obj[".PPSM"] = "application/vnd.ms-powerpoint.slideshow.macroEnabled.12";
			obj[".PPSX"] = "application/vnd.openxmlformats-officedocument.presentationml.slideshow";
			obj[".PPTM"] = "application/vnd.ms-powerpoint.presentation.macroEnabled.12";
			obj[".PPTX"] = "application/vnd.openxmlformats-officedocument.presentationml.presentation";
			obj[".ODP"] = "application/vnd.oasis.opendocument.presentation";
			return obj;
		}

		static Dictionary<LoadFormat, string> CreateFormatMediaTypes()
		{
			Dictionary<LoadFormat, string> obj = new Dictionary<LoadFormat, string>();
			obj[LoadFormat.Ppt] = "application/vnd.ms-powerpoint";
			obj[LoadFormat.Pptx] = "application/vnd.openxmlformats-officedocument.presentationml.presentation";
			obj[LoadFormat.Potm] = "application/vnd.ms-powerpoint.template.macroEnabled.12";
			obj[LoadFormat.Potx] = "application/vnd.openxmlformats-officedocument.presentationml.template";
			obj[LoadFormat.Ppsm] = "application/vnd.ms-powerpoint.slideshow.macroEnabled.12";
			obj[LoadFormat.Pps] = "application/vnd.ms-powerpoint";
			obj[LoadFormat.Ppsx] = "application/vnd.openxmlformats-officedocument.presentationml.slideshow";
			obj[LoadFormat.Pptm] = "application/vnd.ms-powerpoint.presentation.macroEnabled.12";
			obj[LoadFormat.Odp] = "application/vnd.oasis.opendocument.presentation";
			return obj;
		}

		/// <summary>
		/// Uses the shared PresentationFactory instance. Exceptions other than the three caught in
		/// DetectByContent propagate to the caller.
		/// </summary>
		static IPresentationInfo GetPresentationInfo(Stream stream) => PresentationFactory.Instance.GetPresentationInfo(stream);
	}
}
