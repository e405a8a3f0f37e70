using Aspose.OMR.Api;
using Aspose.OMR.Exceptions;
using Aspose.OMR.Generation;
using DraneZo;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Aspose.OMR.BatchProcessings;

/// <summary>
/// Осуществляет последовательную обработку каждого сгенерированного оптического шаблона (бланка тестирования),
/// позволяющую экспортировать представление шаблона в другом формате, например, в формате PDF или PNG, а также сохранить состояние шаблона,
/// позволяющее распознавать отсканированные анкеты, соответствующие данному шаблону.
/// </summary>
public class TemplateExporter
{
	/// <summary>
	/// Forms are walked forward only; there is no way back to an earlier form.
	/// </summary>
	private readonly IEnumerator<GenerationResult> _variants;
	private IEnumerator<Bitmap> _renderer;
	/// <summary>
	/// One provider takes in data from every form visited, and ExportRecognitionPattern saves
	/// whatever it holds at that moment.
	/// </summary>
	private readonly ColumnProvider _result;

	/// <summary>
	/// Последние предупреждения, возникшие в процессе экспорта.
	/// </summary>
	public List<string> Warnings;

	/// <summary>
	/// Код формы для текущего шаблона.
	/// </summary>
	public string FormId;

	/// <summary>
	/// Stays -1 until the first form; reset to -1 for each form and advanced together with the page
	/// enumerator.
	/// </summary>
	private int _pageNumber = -1;

	internal TemplateExporter(BatchGenerationResult results, ColumnProvider exporter)
	{
		_variants = results.GetGenerations().GetEnumerator();
		_result = exporter;
		Warnings = new List<string>(1);
	}

	/// <summary>
	/// Сдвигает текущую позицию экспортера на один шаблон вперед.
	/// </summary>
	/// <returns>При удачном перемещении этот метод возвращает значение true;
	/// в противном случае возвращается значение false.</returns>
	public bool MoveToNextForm()
	{
		// Warnings and page state are reset only when another form exists.
		var result = _variants.MoveNext();
		if (!result)
		{
			return false;
		}

		// The new page enumerator starts before the first page, so MoveToNextPage must be called
		// before any page export.
		_renderer = _variants.Current!.MultipageTemplateImages.GetEnumerator();
		_pageNumber = -1;
		Warnings.Clear();
		FormId = _variants.Current!.rawTemplate;

		// Throws RuntimeExceptionOMR if generation failed, after that form's warnings are already
		// copied into Warnings.
		InitArtifactExporter(_variants.Current);
		return true;
	}

	/// <summary>
	/// Сдвигает текущую позицию экспортера на одну страницу вперед.
	/// </summary>
	/// <returns>При удачном перемещении этот метод возвращает значение true;
	/// в противном случае возвращается значение false.</returns>
	public bool MoveToNextPage()
	{
		_pageNumber++;
		return _renderer.MoveNext();
	}

	/// <summary>
	/// Экспортирует текущую форму в PDF-документ.
	/// </summary>
	/// <param name="writeable">Поток, в который необходимо записать PDF-документ.</param>
	public void ExportFormPdf(Stream writeable)
	{
		// Whole-form exports need only a current form, not a current page.
		if (_variants == null || _variants.Current == null)
		{
			throw new InvalidOperationException("Сначала используйте MoveToNextForm.");
		}

		// All pages of the form go into one document.
		Document document = PdfConverter.CreatePdfFromBitmaps(_variants.Current.MultipageTemplateImages);
		document.Save(writeable);
	}

	/// <summary>
	/// Экспортирует текущую форму в интерактивный PDF-документ.
	/// Интерактивный документ является редактируемым и аннотируемым.
	/// </summary>
	/// <param name="writeable">Поток, в который необходимо записать PDF-документ.</param>
	public void ExportFormInteractivePdf(Stream writeable)
	{
		if (_variants == null || _variants.Current == null)
		{
			throw new InvalidOperationException("Сначала используйте MoveToNextForm.");
		}

		var exporter = new PdfBuilder(_variants.Current);
		var document = exporter.CreateMultipagePdf(_variants.Current.layout);
		document.Save(writeable);
	}

	/// <summary>
	/// Экспортирует текущую страницу в PNG.
	/// </summary>
	/// <param name="writeable">Поток, в который необходимо записать PNG.</param>
	public void ExportPagePng(Stream writeable)
	{
		ValidateState();
		_renderer.Current!.Save(writeable, ImageFormat.Png);
	}

	/// <summary>
	/// Экспортирует текущую страницу в PDF.
	/// </summary>
	/// <param name="writeable">Поток, в который необходимо записать PDF-документ.</param>
	public void ExportPagePdf(Stream writeable)
	{
		ValidateState();
		Document document = PdfConverter.CreatePdfFromBitmap(_renderer.Current!);
		document.Save(writeable);
	}

	/// <summary>
	/// Экспортирует текущую страницу в интерактивный PDF.
	/// Интерактивный документ является редактируемым и аннотируемым.
	/// </summary>
	/// <param name="writeable">Поток, в который необходимо записать PDF-документ.</param>
	public void ExportPageInteractivePdf(Stream writeable)
	{
		ValidateState();
		var exporter = new PdfBuilder(_variants.Current!);
		// The layout page is chosen by _pageNumber and paired with the bitmap at the renderer's
		// current position.
		var document = exporter.CreatePdf(_variants.Current!.layout.Pages[_pageNumber], _renderer.Current!);
		document.Save(writeable);
	}

	/// <summary>
	/// Экспортирует образец шаблона для распознавания.
	/// </summary>
	/// <param name="writeable">Поток, в который необходимо записать образец.</param>
	public void ExportRecognitionPattern(Stream writeable)
	{
		// Needs no current form; the output reflects every form taken in so far.
		_result.Save(writeable);
	}

	private void ValidateState()
	{
		// Page exports need both a form and a page selected.
		if (_variants == null || _variants.Current == null || _renderer == null || _renderer.Current == null)
		{
			throw new InvalidOperationException("Сначала используйте MoveToNextForm и MoveToNextPage.");
		}
	}

	private void InitArtifactExporter(GenerationResult result)
	{
		if (result.Warnings != null && result.Warnings.Count > 0)
		{
			Warnings.AddRange(result.Warnings);
		}

		// Warnings are kept even when the form failed, so the caller can still read them after the
		// exception.
		if (result.ErrorCode != 0)
		{
			throw new RuntimeExceptionOMR(result.ErrorMessage);
		}

		// Template state is updated only for forms without an error code.
		_result.SetBarcode(result.rawLayout);
		_result.SetSource(result.rawSource);
		_result.AddFromGeneration(result);
	}
}
