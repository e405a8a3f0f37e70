/*
 * Verification criteria for PDF text stickers: a title, a subject and contents, plus an optional
 * icon. The three strings start empty and the icon starts null. The class is sealed, so it cannot
 * be extended further.
 */
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Extensions;
using System.Runtime.InteropServices;

namespace GalnoRas.Signature.Options
{
	[ComVisible(false)]
	public sealed class PdfTextStickerVerifyExtensions : VerifyExtensions
	{
		private string title;

		private string subject;

		private string contents;

		/// <summary>
		/// Nullable, so an icon that was never set can be told apart from every real
		/// PdfTextStickerIcon value.
		/// </summary>
		private PdfTextStickerIcon? icon;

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

		public PdfTextStickerIcon? Icon
		{
			get
			{
				return icon;
			}
			set
			{
				icon = value;
			}
		}

		public PdfTextStickerVerifyExtensions()
		{
			Title = string.Empty;
			Subject = string.Empty;
			Contents = string.Empty;
			Icon = null;
		}
	}
}
