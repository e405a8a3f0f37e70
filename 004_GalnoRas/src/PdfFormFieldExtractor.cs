/*
 * Deletes every form field from the context document, or converts each field through one mapper
 * created with the instance. Fields that fail conversion are logged and skipped.
 */
using DraneZo.Annotations;
using DraneZo.Forms;
using GalnoRas.Metadata.Formats.Document;
using GalnoRas.Metadata.Logging;
using System.Collections.Generic;

internal sealed class PdfFormFieldExtractor : ContextualOperation
{
	private readonly PdfFormFieldMapper mapper;

	public PdfFormFieldExtractor(PdfMetadataHandler handler)
		: base(handler)
	{
		mapper = new PdfFormFieldMapper();
	}

	public override void Run()
	{
		// Walks the 1-based indexes from Count down to 1 and deletes each widget by its full name.
		for (int index = GetContext().GetValue().Form.Count; index >= 1; index--)
		{
			WidgetAnnotation widgetAnnotation = GetContext().GetValue().Form[index];
			GetContext().GetValue().Form.Delete(widgetAnnotation.FullName);
		}
	}

	public PdfFormField[] GetFormFields()
	{
		List<PdfFormField> list = new List<PdfFormField>();
		foreach (Field field in GetContext().GetValue().Form.Fields)
		{
			try
			{
				list.Add(mapper.ConvertFormField(field));
			}
			catch
			{
				Logging.LogWarning("Get PdfFormField Error");
			}
		}
		// No converted fields, including when every conversion failed, yields null rather than an
		// empty array.
		if (list.Count <= 0)
		{
			return null;
		}
		return list.ToArray();
	}
}
