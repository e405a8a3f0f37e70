/*
 * Loads a CPIO archive for conversion. It uses the caller's compression load options when given
 * and otherwise creates default options set to CPIO. It then wraps the loader settings carrying
 * those options in a CpioArchiveWriter document.
 */
using GalnoRas.Conversion;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Load;
using System.Collections.Generic;

internal sealed partial class CompressionConverter : LoaderBase
{
    public static readonly IEnumerable<FileType> CanLoad = new FileType[] { CompressionFileType.Cpio };

    public override IConvertibleDocument Load(ConversionLoader settings)
	{
		if (!((settings.GetLoadOptions() is CompressionLoadOptions loadOpt)))
		{
			loadOpt = new CompressionLoadOptions();
			loadOpt.Format = CompressionFileType.Cpio;
		}

		return new CpioArchiveWriter(settings.WithLoadOptions(loadOpt));
	}

    public static CompressionConverter Create(ConverterSettings settings)
    {
		return new CompressionConverter(settings);
	}
}
