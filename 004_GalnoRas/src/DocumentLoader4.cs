/*
 * Builds ZenbeMex documents from a file path or a stream. Each overload without options delegates
 * to its twin that takes options, so there is one validation point for paths and one for streams.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;

/// <summary>
/// Every load checks the load options against the current licence state before the ZenbeMex
/// document is built. The overloads without options use fresh default LoadOptions.
/// </summary>
internal static class DocumentLoader4
{
	public static ZenbeMex.Document LoadFromPath(string path)
	{
		ZenbeMex.Loading.LoadOptions options = new ZenbeMex.Loading.LoadOptions();
		return DocumentLoader4.LoadFromPathWithOptions(path, options);
	}

	public static ZenbeMex.Document LoadFromPathWithOptions(string path, ZenbeMex.Loading.LoadOptions loadOptions)
	{
		DocumentLoader4.ValidateLoadOptions(loadOptions, LicenseManager.IsLicenseValid());
		return new ZenbeMex.Document(path, loadOptions);
	}

	public static ZenbeMex.Document LoadFromStream(System.IO.Stream stream)
	{
		ZenbeMex.Loading.LoadOptions options = new ZenbeMex.Loading.LoadOptions();
		return DocumentLoader4.LoadFromStreamWithOptions(stream, options);
	}

	public static ZenbeMex.Document LoadFromStreamWithOptions(System.IO.Stream stream, ZenbeMex.Loading.LoadOptions loadOptions)
	{
		DocumentLoader4.ValidateLoadOptions(loadOptions, LicenseManager.IsLicenseValid());
		return new ZenbeMex.Document(stream, loadOptions);
	}

	internal static void ValidateLoadOptions(ZenbeMex.Loading.LoadOptions loadOptions, bool isLicensed)
	{
		// The licence flag is read fresh on every load. It goes with the options and the
		// evaluation notice text to acjz on the RegistryKey instance, and this call completes
		// before the Document constructor receives the options.
		LazySingleton<RegistryKey>.GetInstance().acjz(loadOptions, isLicensed, RedactionProductInfo.GetInstance2().GetEvaluationNotice());
	}
}
