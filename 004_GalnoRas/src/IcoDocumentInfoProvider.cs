/*
 * Loads the source stream as an image and wraps that image input, its file type and the
 * document-info options in an IcoDocumentInfo.
 */
using GalnoRas.Conversion.Contracts;
using SelneNo;
using FileType = GalnoRas.Conversion.FileTypes.FileType;

internal sealed class IcoDocumentInfoProvider : ImageFrameSource
{
	public override void LoadDocument()
	{
		loadedImage = LoaderFactory2.LoadImage(GetSourceStream());
	}

	public override IDocumentInfo CreateDocumentInfo()
	{
		Image imageInput = getImageInput();
		FileType fileType = getFileType();
		IcoDocumentInfo icoDocumentInfo = new IcoDocumentInfo(imageInput, fileType, getDocumentInfoOptions());

		return icoDocumentInfo;
	}
}
