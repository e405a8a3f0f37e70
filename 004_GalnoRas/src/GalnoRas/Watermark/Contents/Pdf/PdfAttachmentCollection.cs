/*
 * Mirrors a PDF's embedded files as PdfAttachment wrappers, each holding a reference back to this
 * collection. The library collection is indexed from 1. Add checks its input, then adds the file
 * both to the library collection and to the wrapper list. Removing an item deletes the embedded
 * file by name.
 */
using System;
using System.Runtime.InteropServices;
using DraneZo;
using GalnoRas.Watermark.Common;
using System.IO;

namespace GalnoRas.Watermark.Contents.Pdf
{
	/// <summary>
	/// Represents a collection of attachments in a PDF document. Allows to add and remove an attachment from this collection.
	/// </summary>
	[ComVisible(false)]
	public class PdfAttachmentCollection : RemoveOnlyListBase<PdfAttachment>
	{
		private EmbeddedFileCollection embeddedFiles;

		internal PdfAttachmentCollection(EmbeddedFileCollection embeddedFiles)
		{
			SetEmbeddedFiles(embeddedFiles);
			// Indexing runs from 1 to Count inclusive.
			for (int num = 1; num <= embeddedFiles.Count; num++)
			{
				GetItems().Add(new PdfAttachment(this, embeddedFiles[num]));
			}
		}

		internal EmbeddedFileCollection GetEmbeddedFiles()
		{
			return embeddedFiles;
		}

		private void SetEmbeddedFiles(EmbeddedFileCollection value)
		{
			embeddedFiles = value;
		}

		/// <summary>
		/// Adds attachment.
		/// </summary>
		/// <param name="fileContent">File content.</param>
		/// <param name="name">Name.</param>
		/// <param name="description">Description.</param>
		public void Add(byte[] fileContent, string name, string description)
		{
			// Checks run before any stream is created: evaluation limit, then a non-null,
			// non-empty name, then name uniqueness.
			EvaluationLimits.ValidatePartChange();
			ArgumentGuard2.RequireNotNullOrEmpty(nameof(name), name);
			EnsureUniqueName(name);
			using (MemoryStream contentStream = new MemoryStream(fileContent))
			{
				DraneZo.FileSpecification fileSpecification = new DraneZo.FileSpecification(contentStream, name, description);
				GetEmbeddedFiles().Add(fileSpecification);
				GetItems().Add(new PdfAttachment(this, fileSpecification));
			}
		}

		internal override void OnItemRemoving(PdfAttachment attachment)
		{
			// Deletes by name; Add keeps names unique, but the collection's loader does not check
			// this.
			GetEmbeddedFiles().Delete(attachment.Name);
		}

		internal void EnsureUniqueName(string name)
		{
			// Linear scan with ordinal, case-sensitive ==, so "a.pdf" and "A.PDF" can both be
			// added.
			foreach (DraneZo.FileSpecification fileSpecification in GetEmbeddedFiles())
			{
				if (fileSpecification.Name == name)
				{
					throw new InvalidOperationException("Attachment with the same name already exists.");
				}
			}
		}
	}
}
