/*
 * Builds Aspose.Note image save options from the requested image file type. Each supported type
 * maps to its save format, and anything else falls back to PNG.
 */
using System.Collections.Generic;
using Aspose.Note;
using Aspose.Note.Saving;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Convert;

internal sealed class NoteImageOptionsConverter : LoadConverterBase<Document, ImageSaveOptions>
{
	public override ImageSaveOptions ConvertItem(Document document, QuavaLioptions options)
	{
		Dictionary<ImageFileType, SaveFormat> dictionary = new Dictionary<ImageFileType, SaveFormat>();
		dictionary.Add(ImageFileType.Bmp, SaveFormat.Bmp);
		dictionary.Add(ImageFileType.Jpeg, SaveFormat.Jpeg);
		dictionary.Add(ImageFileType.Jpg, SaveFormat.Jpeg);
		dictionary.Add(ImageFileType.Gif, SaveFormat.Gif);
		dictionary.Add(ImageFileType.Tiff, SaveFormat.Tiff);
		dictionary.Add(ImageFileType.Tif, SaveFormat.Tiff);
		dictionary.Add(ImageFileType.Png, SaveFormat.Png);
		// Jpg and Jpeg share one format, as do Tif and Tiff. A Format value that is missing from
		// the table yields Png instead of throwing.
		return new ImageSaveOptions(dictionary.ContainsKey((ImageFileType)options.Format) ? dictionary[(ImageFileType)options.Format] : SaveFormat.Png);
	}
}
