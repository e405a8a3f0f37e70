/*
 * Represents one form XObject placed on a PDF page by name. Its size and position come from the
 * innermost nested form's rectangle, transformed by the placement matrix combined with the form's
 * own matrix. Removing it deletes the form by that name from the page resources.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using DraneZo;

namespace GalnoRas.Watermark.Contents.Pdf
{
	[ComVisible(false)]
	public class PdfXForm : PdfXObject
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly string name;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly XFormCollection forms;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly XForm form;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly XForm contentForm;

		internal override XForm GetValsaVoForm()
		{
			return form;
		}

		internal override XForm GetContentXForm()
		{
			return contentForm;
		}

		internal PdfXForm(string name, XFormCollection forms, Matrix matrix, PdfPage page)
			: base(matrix, page)
		{
			this.name = name;
			this.forms = forms;
			form = forms[name];
			Matrix val = PdfXFormUtilities.GetAccumulatedMatrix(form, matrix);
			contentForm = PdfXFormUtilities.GetInnermostForm(form);
			// A form without contents keeps the zero size and position that the base class starts
			// with.
			if (PdfXFormUtilities.HasContents(contentForm))
			{
				SetSize(PdfXFormUtilities.GetScaledSize(contentForm.Rectangle, val));
				Rectangle val2 = val.Transform(contentForm.Rectangle);
				SetPosition(new DoublePoint2(val2.LLX, val2.LLY));
			}
		}

		internal override void RemoveFromResources()
		{
			forms.Delete(name);
		}
	}
}
