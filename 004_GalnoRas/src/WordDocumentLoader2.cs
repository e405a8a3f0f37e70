/*
 * Loads the source stream into m_document through LoaderFactory2 with default load options. It
 * reports document info built from the Word document, its file type and its size.
 */
using System.IO;
using ZenbeMex;
using ZenbeMex.Loading;
using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.FileTypes;

internal sealed class WordDocumentLoader2 : WordDocumentProcessor
{
	public override void LoadDocument()
	{
		m_document = LoaderFactory2.LoadCadWithOptions((Stream)GetSourceStream(), new LoadOptions());
	}

	public override IDocumentInfo DocumentInfo
	{
		get
		{
			Document document = GetWordDocument();
			FileType fileType = GetFileType();
			return new WordDocumentInfo(document, fileType, GetDocumentSize());
		}
	}
}
