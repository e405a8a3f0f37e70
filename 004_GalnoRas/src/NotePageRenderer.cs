/*
 * Renders single pages of a OneNote document as preview images. The constructor chooses the image
 * format once: PNG, BMP, or JPEG for any other preview format.
 */
using System.IO;
using GalnoRas.Metadata.Options;
using Aspose.Note;
using Aspose.Note.Saving;

internal sealed class NotePageRenderer : PreviewGenerator4
{
	private readonly Aspose.Note.Document document;
	private readonly Aspose.Note.SaveFormat saveFormat;

	public NotePageRenderer(PreviewOptions previewOptions, Document model) : base(previewOptions)
	{
		document = model;

		if (previewOptions.PreviewFormat == PreviewOptions.PreviewFormats.PNG)
		{
			saveFormat = Aspose.Note.SaveFormat.Png;
		}
		else if (previewOptions.PreviewFormat == PreviewOptions.PreviewFormats.BMP)
		{
			saveFormat = Aspose.Note.SaveFormat.Bmp;
		}
		else
		{
			saveFormat = Aspose.Note.SaveFormat.Jpeg;
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override int GetPageCount()
	{
		return document.GetChildNodes<Page>().Count;
	}

	/// <summary>
	/// num is a 1-based page number and ImageSaveOptions takes a 0-based index, so page 1 saves
	/// with PageIndex 0.
	/// </summary>
	protected override void __n0c09af9a175a4fb1efbe1fc0(int num, Stream st)
	{
		var imageSaveOptions = new ImageSaveOptions(saveFormat)
		{
			PageIndex = num - 1
		};

		document.Save(st, imageSaveOptions);
	}
}
