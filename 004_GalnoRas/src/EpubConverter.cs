/*
 * Loader for EPUB input that creates converters bound to the loader's options.
 */
using System.Collections.Generic;
using System.Collections;
using GalnoRas.Conversion;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Load;

#pragma warning disable
internal sealed partial class EpubConverter : LoaderBase
{
	public new static readonly IEnumerable<FileType> CanLoad = new FileType[]{EBookFileType.Epub};

	/// <summary>
	/// Options that are not EpubLoadOptions, null included, are replaced with new defaults, so the
	/// converter always receives EPUB-specific options.
	/// </summary>
	public override IConvertibleDocument CreateConverter(ConversionLoader loader) => new ConvertedDocument(loader.WithLoadOptions(loader.GetLoadOptions() as EpubLoadOptions ?? new EpubLoadOptions()));

	public static EpubConverter Create(ConverterSettings settings)
	{
		return new EpubConverter(settings);
	}
}
#pragma warning restore
