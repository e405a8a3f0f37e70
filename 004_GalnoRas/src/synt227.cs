/*
 * HandlerBase only stores a document format and a name. WorksheetPdfExporter2 copies the chosen
 * sheets to the end of the workbook, hides every sheet before the first copy, and saves the whole
 * workbook as PDF, so the caller's workbook keeps the added copies.
 */
using System;
using System.IO;
using Aspose.Cells;

internal abstract class HandlerBase
{
	private DocumentFormat payload;

	private string name;

	protected HandlerBase(DocumentFormat format, string handlerName)
	{
		SetPayload(format);
		SetName(handlerName);
	}

	public DocumentFormat GetPayload()
	{
		return payload;
	}

	public void SetPayload(DocumentFormat format)
	{
		payload = format;
	}

	public string GetName()
	{
		return name;
	}

	public void SetName(string handlerName)
	{
		name = handlerName;
	}
}

internal sealed class WorksheetPdfExporter2 : IPdfExporter
{
	private readonly Workbook workbook;

	private readonly int[] sheetIndices;

	public WorksheetPdfExporter2(Workbook sourceWorkbook, int[] indices)
	{
		workbook = sourceWorkbook;
		sheetIndices = indices;
	}

	public void Export(Stream output, PdfSaveOptions options)
	{
		int num = 0;
		int[] array = sheetIndices;
		foreach (int num2 in array)
		{
			// AddCopy returns the new sheet's index. For example, with three sheets and indices
			// {2, 0}, the copies land at 3 and 4, and sheets 0 to 2 are hidden.
			int num3 = workbook.Worksheets.AddCopy(num2);
			if (num == 0)
			{
				num = num3;
			}
		}
		HideOriginalSheets(num);
		workbook.Save(output, options);
	}

	private void HideOriginalSheets(int firstCopyIndex)
	{
		foreach (Worksheet worksheet in workbook.Worksheets)
		{
			if (worksheet.Index < firstCopyIndex)
			{
				worksheet.VisibilityType = VisibilityType.Hidden;
			}
		}
	}
}
