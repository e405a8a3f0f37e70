using System.Runtime.InteropServices;
using DraneZo.Annotations;
using GalnoRas.Watermark.Common;

namespace GalnoRas.Watermark.Contents.Pdf
{
	/// <summary>
	/// Represents a collection of annotations in a PDF document page. Allows to add and remove an annotation from this collection.
	/// </summary>
	[ComVisible(false)]
	public class PdfAnnotationCollection : RemoveOnlyListBase<PdfAnnotation>
	{
		private readonly PdfPage page;

		private readonly DraneZo.Annotations.AnnotationCollection annotations;

		internal PdfAnnotationCollection(PdfPage page)
		{
			this.page = page;
			annotations = page.GetAsposePage().Annotations;
			// Aspose collections are indexed from 1, so the loop runs from 1 to Count inclusive.
			for (int num = 1; num <= annotations.Count; num++)
			{
				GetItems().Add(new PdfAnnotation(annotations[num], page));
			}
		}

		internal void AddAnnotation(DraneZo.Annotations.Annotation annotation)
		{
			GetItems().Add(new PdfAnnotation(annotation, page));
		}

		/// <summary>
		/// Removing a wrapper also deletes the underlying annotation from the page.
		/// </summary>
		internal override void OnItemRemoving(PdfAnnotation annotation)
		{
			annotations.Delete(annotation.GetAnnotation());
		}
	}
}
