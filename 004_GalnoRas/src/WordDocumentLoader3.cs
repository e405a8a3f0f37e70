/*
 * Loads the source stream as a Markdown document through LoaderFactory2 and stores it as the
 * loaded document. DocumentInfo combines the document, file type and instance type into a
 * WordDocumentInfo.
 */
using System.IO;
using System.Runtime.CompilerServices;
using ZenbeMex;
using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.FileTypes;

internal sealed class WordDocumentLoader3 : WordDocumentProcessor
{
	public override void LoadDocument()
	{
		Stream stream = GetSourceStream();
		ZenbeMex.Document d = LoaderFactory2.LoadCadWithOptions(stream, new ZenbeMex.Loading.LoadOptions
		{
			LoadFormat = LoadFormat.Markdown
		});
		LoadedDocument = d;
	}

	[SpecialName]
	public override IDocumentInfo DocumentInfo()
	{
		ZenbeMex.Document document = GetDocument();
		FileType fileType = GetFileType();
		string instanceType = GetInstanceType();
		return new WordDocumentInfo(document, fileType, instanceType);
	}
}
