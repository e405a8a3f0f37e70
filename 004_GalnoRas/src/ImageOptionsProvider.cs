/*
 * Builds image save options for a load-and-convert step. ConvertItem chooses an options object
 * from the requested format, then passes it to CadPageSetup.ApplyCadOptions along with the image,
 * the source load options and the conversion options. Six 3D formats map to factory delegates held
 * in FactoryCache. Every other format falls back to PNG.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Convert;
using GalnoRas.Conversion.Options.Load;
using ZenviNor;
using ZenviNor.ImageOptions;
using ZenviNor.FileFormats.Png;

internal sealed partial class ImageOptionsProvider : LoadConverterBase<Image, ImageOptionsBase>
{
	public override ImageOptionsBase ConvertItem(Image image, QuavaLioptions quavaLioptions)
	{
		ImageOptionsBase imageOptionsBase = CreateImageOptions(quavaLioptions.Format);
		CadPageSetup.ApplyCadOptions(imageOptionsBase, image, SourceLoadOptions, quavaLioptions);
		return imageOptionsBase;
	}

	private static ImageOptionsBase CreateImageOptions(FileType fileType)
	{
		Dictionary<FileType, Func<ImageOptionsBase>> dictionary = new Dictionary<FileType, Func<ImageOptionsBase>>();
		// Each delegate is bound to a FactoryCache.Instance method the first time and then stored
		// in its static field. Later calls reuse the stored delegate, although the dictionary
		// itself is rebuilt on every call.
		dictionary.Add(ThreeDFileType.Fbx, FactoryCache.FbxOptionsFactory ?? (FactoryCache.FbxOptionsFactory = FactoryCache.Instance.CreateFbxOptions));
		dictionary.Add(ThreeDFileType.Glb, FactoryCache.GlbOptionsFactory ?? (FactoryCache.GlbOptionsFactory = FactoryCache.Instance.CreateGlbOptions));
		dictionary.Add(ThreeDFileType.Gltf, FactoryCache.GltfOptionsFactory ?? (FactoryCache.GltfOptionsFactory = FactoryCache.Instance.CreateGltfOptions));
		dictionary.Add(ThreeDFileType.Obj, FactoryCache.ObjOptionsFactory ?? (FactoryCache.ObjOptionsFactory = FactoryCache.Instance.CreateObjOptions));
		dictionary.Add(ThreeDFileType.ThreeDS, FactoryCache.ThreeDSOptionsFactory ?? (FactoryCache.ThreeDSOptionsFactory = FactoryCache.Instance.CreateThreeDSOptions));
		dictionary.Add(ThreeDFileType.U3d, FactoryCache.U3dOptionsFactory ?? (FactoryCache.U3dOptionsFactory = FactoryCache.Instance.CreateU3dOptions));
		// Any format outside the six 3D types, including ordinary raster ones, gets PNG with
		// truecolor plus alpha.
		if (!dictionary.ContainsKey(fileType))
		{
			return new PngOptions
			{
				ColorType = PngColorType.TruecolorWithAlpha
			};
		}
		return dictionary[fileType]();
	}

	[Serializable]
	private sealed partial class FactoryCache
	{
		/// <summary>
		/// These fields stay null until CreateImageOptions first runs.
		/// </summary>
		public static Func<ImageOptionsBase> FbxOptionsFactory;

		public static Func<ImageOptionsBase> GlbOptionsFactory;

		public static Func<ImageOptionsBase> GltfOptionsFactory;

		public static Func<ImageOptionsBase> ObjOptionsFactory;

		public static Func<ImageOptionsBase> ThreeDSOptionsFactory;

		public static Func<ImageOptionsBase> U3dOptionsFactory;

		/// <summary>
		/// This is the single instance whose methods the cached delegates target.
		/// </summary>
		public static readonly FactoryCache Instance = new FactoryCache();
	}
}
