/// <summary>
/// CanSaveTo gives the source and target file types for image conversion and is built once, when
/// the class is first used. The sources are the CanLoad lists of four loaders chained with
/// Enumerable.Concat in this order: ImageConverter4, EpsLoader, HeicLoadHandler, IcoFileLoader.
/// Concat does not remove a type that appears in more than one list. The targets are a fixed array
/// of twenty image types, including both Tiff and Tif, Jpeg and Jpg, and Dcm and Dicom.
/// PairFileTypes turns the sources and targets into the key-value pairs.
/// </summary>
internal sealed class SaveTargets : ConversionJob
{
	public static readonly global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.KeyValuePair<global::GalnoRas.Conversion.FileTypes.FileType, global::GalnoRas.Conversion.FileTypes.FileType>> CanSaveTo =
		PairFileTypes(
		global::System.Linq.Enumerable.Concat<global::GalnoRas.Conversion.FileTypes.FileType>(
		global::System.Linq.Enumerable.Concat<global::GalnoRas.Conversion.FileTypes.FileType>(
		global::System.Linq.Enumerable.Concat<global::GalnoRas.Conversion.FileTypes.FileType>(ImageConverter4.CanLoad, EpsLoader.CanLoad),
		HeicLoadHandler.CanLoad),
		IcoFileLoader.CanLoad),
		new global::GalnoRas.Conversion.FileTypes.FileType[] { global::GalnoRas.Conversion.FileTypes.ImageFileType.Tiff, global::GalnoRas.Conversion.FileTypes.ImageFileType.Tif, global::GalnoRas.Conversion.FileTypes.ImageFileType.Jpeg, global::GalnoRas.Conversion.FileTypes.ImageFileType.Jpg, global::GalnoRas.Conversion.FileTypes.ImageFileType.Png, global::GalnoRas.Conversion.FileTypes.ImageFileType.Gif, global::GalnoRas.Conversion.FileTypes.ImageFileType.Bmp, global::GalnoRas.Conversion.FileTypes.ImageFileType.Ico, global::GalnoRas.Conversion.FileTypes.ImageFileType.Psd, global::GalnoRas.Conversion.FileTypes.ImageFileType.Webp, global::GalnoRas.Conversion.FileTypes.ImageFileType.Jp2, global::GalnoRas.Conversion.FileTypes.ImageFileType.Emf, global::GalnoRas.Conversion.FileTypes.ImageFileType.Wmf, global::GalnoRas.Conversion.FileTypes.ImageFileType.Dcm, global::GalnoRas.Conversion.FileTypes.ImageFileType.Dicom, global::GalnoRas.Conversion.FileTypes.ImageFileType.Emz, global::GalnoRas.Conversion.FileTypes.ImageFileType.Wmz, global::GalnoRas.Conversion.FileTypes.ImageFileType.Tga, global::GalnoRas.Conversion.FileTypes.ImageFileType.Jfif, global::GalnoRas.Conversion.FileTypes.ImageFileType.J2k });
}
