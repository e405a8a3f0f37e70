/*
 * Builds a loader for Zstandard-compressed input that, on load, wraps the conversion request in a
 * ZstandardDocument carrying compression load options.
 */
using System.Collections.Generic;
using GalnoRas.Conversion;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Load;

internal sealed partial class CompressionLoader2 : LoaderBase
{
	public static CompressionLoader2 Create(ConverterSettings settings)
	{
		CompressionLoader2 result = new CompressionLoader2(settings);
		return result;
	}

	public override IConvertibleDocument Load(ConversionLoader ldTemp)
	{
		CompressionLoadOptions compressionLoadOptions = ldTemp.GetLoadOptions() as CompressionLoadOptions;
		// Missing or differently typed options cast to null, so default compression options
		// replace them.
		if (compressionLoadOptions == null)
		{
			compressionLoadOptions = new CompressionLoadOptions();
		}
		ZstandardDocument result = new ZstandardDocument(ldTemp.WithLoadOptions(compressionLoadOptions));
		return result;
	}

	public static readonly IEnumerable<FileType> CanLoad = new FileType[]
	{
		CompressionFileType.Zst
	};
}
