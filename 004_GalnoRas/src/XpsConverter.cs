/*
 * Loader for XPS and OXPS files. It advertises those two file types and creates a converter object
 * over the given conversion loader.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed partial class XpsConverter : LoaderBase
	{
		public static readonly IEnumerable<FileType> CanLoad = new FileType[2]
		{
			PageDescriptionLanguageFileType.Xps,
			PageDescriptionLanguageFileType.Oxps
		};

		public override IConvertibleDocument CreateConverter(ConversionLoader a)
		{
			return new mfh(a);
		}

		public static XpsConverter FromSettings(GalnoRas.Conversion.ConverterSettings a)
		{
			return new XpsConverter(a);
		}
	}
