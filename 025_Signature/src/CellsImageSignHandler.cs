/*
 * Places an image signature on worksheets of an Aspose.Cells workbook. Apply ignores documents
 * that are not workbooks and options that are not CellsSignImageOptions. For each remaining option
 * it resolves the selected sheets, and RenderCellsImageSignature computes an anchor, inserts the
 * picture, then sets its size and position. Progress is raised after each sheet, and the option's
 * resources are cleared even if rendering throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Aspose.Cells;
using Aspose.Cells.Drawing;
using GalnoRas.Signature.Options;

internal sealed class CellsImageSignHandler : SingletonBase<CellsImageSignHandler>, ISignHandler
{
	private static void RenderCellsImageSignature(Worksheet worksheet, CellsSignImageOptions options)
	{
		PageMargins inputSettings = CellAnchorCalculator.CalculateCellAnchor(worksheet, options);
		Stream stream = options.EnsureImageStream();
		int num = worksheet.Pictures.Add(inputSettings.Left(), inputSettings.Top(), stream);
		Picture picture = worksheet.Pictures[num];
		picture.Width = options.Width;
		picture.Height = options.Height;
		picture.Top = inputSettings.Right();
		picture.Left = inputSettings.Bottom();
		if (options.RotationAngle != 0)
		{
			picture.RotationAngle = options.RotationAngle;
		}
	}

	public void Apply(SigningContext context)
	{
		if (!(context.GetDocument() is Workbook workbook))
		{
			return;
		}
		foreach (SignOptions signEntity in context.GetSignatureAppearance().GetImageOptions())
		{
			CellsSignImageOptions cellsSignImageOptions = signEntity as CellsSignImageOptions;
			if (cellsSignImageOptions == null)
			{
				continue;
			}
			try
			{
				// Sheet numbers from GetPageNumbers are 1-based, hence item - 1 on the Worksheets
				// indexer.
				IList<int> worksheets = signEntity.GetPageNumbers(((CollectionBase)workbook.Worksheets).Count);
				foreach (int item in worksheets)
				{
					Worksheet worksheet = workbook.Worksheets[item - 1];
					RenderCellsImageSignature(worksheet, cellsSignImageOptions);
					context.RaiseProgress();
				}
			}
			finally
			{
				cellsSignImageOptions.ClearResources();
			}
		}
	}
}
