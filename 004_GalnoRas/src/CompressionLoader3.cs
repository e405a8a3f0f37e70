/*
 * Loads 7z archives. Load uses the loader's compression options, or defaults when none of that
 * type are set, and opens an ArchiveContext that works in the temp folder from bfwk(). Create is
 * the factory that takes converter settings.
 */
using GalnoRas.Conversion;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Load;
using System.Collections.Generic;

internal sealed partial class CompressionLoader3 : LoaderBase
{
	public static readonly IEnumerable<FileType> CanLoad = new FileType[1] { CompressionFileType.SevenZ };

	public override IConvertibleDocument Load(ConversionLoader loader)
	{
		CompressionLoadOptions compressionLoadOptions = loader.GetLoadOptions() as CompressionLoadOptions;
		if (compressionLoadOptions == null)
		{
			compressionLoadOptions = new CompressionLoadOptions();
		}
		return new ArchiveContext(loader.WithLoadOptions(compressionLoadOptions), bfwk().TempFolder);
	}

	public static CompressionLoader3 Create(ConverterSettings settings)
	{
		return new CompressionLoader3(settings);
	}
}
