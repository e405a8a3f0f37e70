/*
 * Loads UUE files as UueDocument instances and always hands them compression load options.
 */
using GalnoRas.Conversion;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Load;
using System.Collections.Generic;
internal sealed partial class CompressionLoader5 : LoaderBase {
	public static readonly IEnumerable<FileType> CanLoad = new FileType[]{CompressionFileType.Uue};
	public override IConvertibleDocument LoadDocument(ConversionLoader loader) {
		CompressionLoadOptions options;
		// Because of the `as` cast, missing options and options of any other type are both
		// replaced by a default CompressionLoadOptions.
		CompressionLoadOptions givenOptions = loader.GetLoadOptions() as CompressionLoadOptions;
		if(givenOptions==null)
			options = new CompressionLoadOptions();
		else
			options = givenOptions;
		return new UueDocument(loader.WithLoadOptions(options));
	}
	public static CompressionLoader5 Create(ConverterSettings settings) {
		return new CompressionLoader5(settings);
	}
}
