/*
 * Converts a loaded diagram into a Word document, either every page or one chosen page. Both paths
 * create a new document and take its orientation and page size from the diagram's first page. They
 * then render pages through RenderPage and save as Doc when the options name Doc, otherwise as
 * Docx. CanSaveTo pairs each loadable diagram type with each word-processing type outside the
 * excluded list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using ZenbeMex;
using GalnoRas.Conversion.FileTypes;

internal sealed partial class DiagramToWordConverter2 : ConversionJob
{
	public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = PairFileTypes(DiagramLoader2.CanLoad, FileType.CreateExcludingEnumerable<WordProcessingFileType>(WordProcessingFileType.ExcludedTargetTypes));

	protected override void WriteOutput(IConvertibleDocument document, Stream output, CancellationToken cancellationToken = default(CancellationToken))
	{
		DiagramDocumentInfoLoader loader = (DiagramDocumentInfoLoader)(object)document;
		Document wordDocument = LoaderFactory2.CreateWordDocument();
		DocumentBuilder builder = CreateBuilder(loader, wordDocument);
		for (int pageIndex = 0; pageIndex < document.PageCount(); pageIndex++)
		{
			RenderPage(loader, builder, pageIndex);
			// No break follows the last page, so 3 pages get breaks only after indexes 0 and 1,
			// and the document ends without a blank page.
			if (pageIndex < document.PageCount() - 1)
			{
				builder.InsertBreak(BreakType.PageBreak);
			}
		}
		SaveFormat format = GetQuavaLioptions().Format == WordProcessingFileType.Doc ? SaveFormat.Doc : SaveFormat.Docx;
		wordDocument.Save(output, format);
	}

	protected override void WriteOutputPage(IConvertibleDocument document, Stream output, int pageNumber, CancellationToken cancellationToken = default(CancellationToken))
	{
		DiagramDocumentInfoLoader loader = (DiagramDocumentInfoLoader)(object)document;
		Document wordDocument = LoaderFactory2.CreateWordDocument();
		DocumentBuilder builder = CreateBuilder(loader, wordDocument);
		// pageNumber is 1-based while RenderPage takes a 0-based index, so page 1 renders index 0.
		RenderPage(loader, builder, pageNumber - 1);
		SaveFormat format = GetQuavaLioptions().Format == WordProcessingFileType.Doc ? SaveFormat.Doc : SaveFormat.Docx;
		wordDocument.Save(output, format);
	}

	private static DocumentBuilder CreateBuilder(DiagramDocumentInfoLoader loader, Document wordDocument)
	{
		DocumentBuilder builder = new DocumentBuilder(wordDocument);
		// Setup always comes from Pages[0], even when WriteOutputPage renders a later page.
		Aspose.Diagram.Page page = loader.GetDiagram().Pages[0];
		Aspose.Diagram.PrintPageOrientation orientation = page.PageSheet.PrintProps.PrintPageOrientation;
		builder.PageSetup.Orientation = orientation.Value == Aspose.Diagram.PrintPageOrientationValue.Landscape
			? Orientation.Landscape
			: Orientation.Portrait;
		// Multiplying by 72 turns inches into points, rounded to whole points, so a page width of
		// 8.5 gives 612 and a height of 11 gives 792.
		float width = (float)Math.Round(page.PageSheet.PageProps.PageWidth.Value * 72d);
		float height = (float)Math.Round(page.PageSheet.PageProps.PageHeight.Value * 72d);
		builder.PageSetup.PageWidth = width;
		builder.PageSetup.PageHeight = height;
		return builder;
	}
}
