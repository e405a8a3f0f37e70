/*
 * Exposes one embedded file of a PDF through a library file specification kept in the owning
 * collection's embedded files. Name, description and content reads go to the current
 * specification. Changing the description or content does not edit it in place. Instead it deletes
 * the entry by name, builds a new specification with the same name, adds that, and swaps the
 * stored reference.
 */
using System.Runtime.InteropServices;
using System.IO;
using GalnoRas.Watermark.Common;

namespace GalnoRas.Watermark.Contents.Pdf
{
	/// <summary>
	/// Represents a PDF attachment.
	/// </summary>
	[ComVisible(false)]
	public class PdfAttachment : Common.Attachment
	{
		private readonly PdfAttachmentCollection attachments;

		private DraneZo.FileSpecification fileSpecification;

		internal PdfAttachment(PdfAttachmentCollection attachments, DraneZo.FileSpecification fileSpecification)
		{
			this.attachments = attachments;
			this.fileSpecification = fileSpecification;
		}

		/// <summary>
		/// Gets the name.
		/// </summary>
		public string Name
		{
			get
			{
				return fileSpecification.Name;
			}
		}

		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		public string Description
		{
			get
			{
				return fileSpecification.Description;
			}
			set
			{
				// Rebuilds the specification, reusing the current contents stream with the new
				// description.
				ReplaceFileSpecification(fileSpecification.Contents, value);
			}
		}

		/// <summary>
		/// Gets the content.
		/// </summary>
		public override byte[] Content
		{
			get
			{
				return StreamSlice.ReadAllBytes(fileSpecification.Contents);
			}
		}

		internal override void SetContentFromStream(Stream stream)
		{
			// Keeps the current description while replacing the content.
			ReplaceFileSpecification(stream, Description);
		}

		internal override Stream OpenContentStream()
		{
			return StreamSlice.CopyToMemory(fileSpecification.Contents);
		}

		private void ReplaceFileSpecification(Stream contents, string description)
		{
			// A null name becomes an empty string, so both the delete and the new specification
			// get a non-null name.
			string name = ((fileSpecification.Name != null) ? fileSpecification.Name : string.Empty);
			attachments.GetEmbeddedFiles().Delete(name);
			DraneZo.FileSpecification newFileSpecification = new DraneZo.FileSpecification(contents, name, description);
			attachments.GetEmbeddedFiles().Add(newFileSpecification);
			// Swapped last, so later reads see the entry that was just added.
			fileSpecification = newFileSpecification;
		}
	}
}
