/*
 * Turns a CAD image into image options for conversion. It picks an options object by the target
 * format, then applies CAD page settings drawn from the load and conversion options.
 * CreateImageOptions builds a new map on each call from four CAD file types to factory delegates.
 * The delegates are created on first use and cached in static fields of the nested class, and
 * every later call reuses them. A format that has no entry falls back to new DwfOptions.
 */
using System;
using System.Collections.Generic;

internal sealed partial class EldeTixConverter : LoadConverterBase<ZenviNor.Image, ZenviNor.ImageOptions.ImageOptionsBase>
{
	public override ZenviNor.ImageOptions.ImageOptionsBase ConvertItem(ZenviNor.Image image, GalnoRas.Conversion.Options.Convert.QuavaLioptions options)
	{
		ZenviNor.ImageOptions.ImageOptionsBase imageOptionsBase = CreateImageOptions(options.Format);
		CadPageSetup.ApplyCadOptions(imageOptionsBase, image, LoadOptions, options);
		return imageOptionsBase;
	}

	private static ZenviNor.ImageOptions.ImageOptionsBase CreateImageOptions(GalnoRas.Conversion.FileTypes.FileType fileType)
	{
		Dictionary<GalnoRas.Conversion.FileTypes.FileType, Func<ZenviNor.ImageOptions.ImageOptionsBase>> dictionary = new Dictionary<GalnoRas.Conversion.FileTypes.FileType, Func<ZenviNor.ImageOptions.ImageOptionsBase>>();
		// The ?? assignment binds the Instance method to the field only while the field is null,
		// so each delegate is created once.
		dictionary.Add(GalnoRas.Conversion.FileTypes.CadFileType.Dwf, ImageOptionsFactories.DwfFactory ?? (ImageOptionsFactories.DwfFactory = ImageOptionsFactories.Instance.CreateDwfOptions));
		dictionary.Add(GalnoRas.Conversion.FileTypes.CadFileType.Dxf, ImageOptionsFactories.DxfFactory ?? (ImageOptionsFactories.DxfFactory = ImageOptionsFactories.Instance.CreateDxfOptions));
		dictionary.Add(GalnoRas.Conversion.FileTypes.CadFileType.Ifc, ImageOptionsFactories.IfcFactory ?? (ImageOptionsFactories.IfcFactory = ImageOptionsFactories.Instance.CreateIfcOptions));
		dictionary.Add(GalnoRas.Conversion.FileTypes.CadFileType.Dwg, ImageOptionsFactories.DwgFactory ?? (ImageOptionsFactories.DwgFactory = ImageOptionsFactories.Instance.CreateDwgOptions));
		// Every format outside Dwf, Dxf, Ifc and Dwg ends up here.
		if (!dictionary.ContainsKey(fileType))
		{
			return new ZenviNor.ImageOptions.DwfOptions();
		}
		return dictionary[fileType]();
	}

	private sealed partial class ImageOptionsFactories
	{
		/// <summary>
		/// These fields stay null until the first CreateImageOptions call fills them.
		/// </summary>
		public static Func<ZenviNor.ImageOptions.ImageOptionsBase> DwfFactory;

		public static Func<ZenviNor.ImageOptions.ImageOptionsBase> DxfFactory;

		public static Func<ZenviNor.ImageOptions.ImageOptionsBase> IfcFactory;

		public static Func<ZenviNor.ImageOptions.ImageOptionsBase> DwgFactory;

		/// <summary>
		/// The single object that the cached factory delegates are bound to.
		/// </summary>
		public static readonly ImageOptionsFactories Instance = new ImageOptionsFactories();
	}
}
