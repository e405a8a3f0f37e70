/*
 * Verification criteria for PDF text annotations: a title, a subject and contents. The constructor
 * starts all three as empty strings rather than null.
 */
using GalnoRas.Signature.Domain.Extensions;
using System.Runtime.InteropServices;

namespace GalnoRas.Signature.Options
{
	[ComVisible(false)]
	public class PdfTextAnnotationVerifyExtensions : VerifyExtensions
	{
		private string title;

		private string subject;

		private string contents;

		public string Title
		{
			get
			{
				return title;
			}
			set
			{
				title = value;
			}
		}

		public string Subject
		{
			get
			{
				return subject;
			}
			set
			{
				subject = value;
			}
		}

		public string Contents
		{
			get
			{
				return contents;
			}
			set
			{
				contents = value;
			}
		}

		/// <summary>
		/// Empty strings let code read these values without a null check until a caller sets them.
		/// </summary>
		public PdfTextAnnotationVerifyExtensions()
		{
			Title = string.Empty;
			Subject = string.Empty;
			Contents = string.Empty;
		}
	}
}
