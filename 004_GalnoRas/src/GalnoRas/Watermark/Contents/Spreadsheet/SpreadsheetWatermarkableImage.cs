/*
 * Holds one image's bytes together with every spreadsheet object that shows them (pictures,
 * worksheet backgrounds, header/footer sections and texture fills), so a single write updates all
 * of them. Each constructor starts with one owner and caches that owner's current bytes. Add
 * methods attach further owners and push the cached bytes to them; Remove methods only detach an
 * owner and leave its image unchanged. ReadBytes and WriteBytes need at least one attached owner,
 * or they log and throw DetachedImageException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Aspose.Cells;
using Aspose.Cells.Drawing;
using GalnoRas.Watermark.Contents.Image;
using GalnoRas.Watermark.Exceptions;

namespace GalnoRas.Watermark.Contents.Spreadsheet
{
	[ComVisible(false)]
	public class SpreadsheetWatermarkableImage : WatermarkableImage
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private byte[] imageData;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly IList<TextureFill> textureFills = new List<TextureFill>();

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly IList<SpreadsheetHeaderFooterSection> headerFooterSections = new List<SpreadsheetHeaderFooterSection>();

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly IList<Picture> pictures = new List<Picture>();

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly IList<Worksheet> worksheets = new List<Worksheet>();

		internal SpreadsheetWatermarkableImage(Picture picture, Content parentContent)
			: base(parentContent)
		{
			pictures.Add(picture);
			imageData = picture.Data;
		}

		internal SpreadsheetWatermarkableImage(Worksheet worksheet, Content parentContent)
			: base(parentContent)
		{
			worksheets.Add(worksheet);
			imageData = worksheet.BackgroundImage;
		}

		internal SpreadsheetWatermarkableImage(SpreadsheetHeaderFooterSection section, Content parentContent)
			: base(parentContent)
		{
			headerFooterSections.Add(section);
			imageData = section.GetPictureData();
		}

		internal SpreadsheetWatermarkableImage(TextureFill textureFill, Content parentContent)
			: base(parentContent)
		{
			textureFills.Add(textureFill);
			imageData = textureFill.ImageData;
		}

		/// <summary>
		/// Adding the same fill twice does nothing. A new fill takes the shared bytes at once,
		/// which replaces whatever image it had.
		/// </summary>
		internal void AddTextureFill(TextureFill textureFill)
		{
			if (!textureFills.Contains(textureFill))
			{
				textureFills.Add(textureFill);
				textureFill.ImageData = imageData;
			}
		}

		/// <summary>
		/// Detaching leaves the fill's current image in place; later writes simply stop reaching
		/// it.
		/// </summary>
		internal void RemoveTextureFill(TextureFill textureFill)
		{
			if (textureFills.Contains(textureFill))
			{
				textureFills.Remove(textureFill);
			}
		}

		internal void AddWorksheet(Worksheet worksheet)
		{
			if (!worksheets.Contains(worksheet))
			{
				worksheets.Add(worksheet);
				worksheet.BackgroundImage = imageData;
			}
		}

		internal void RemoveWorksheet(Worksheet worksheet)
		{
			if (worksheets.Contains(worksheet))
			{
				worksheets.Remove(worksheet);
			}
		}

		internal void AddPicture(Picture picture)
		{
			if (!pictures.Contains(picture))
			{
				pictures.Add(picture);
				AssignPictureData(picture, imageData);
			}
		}

		internal void RemovePicture(Picture picture)
		{
			if (pictures.Contains(picture))
			{
				pictures.Remove(picture);
			}
		}

		internal void AddHeaderFooterSection(SpreadsheetHeaderFooterSection section)
		{
			if (!headerFooterSections.Contains(section))
			{
				headerFooterSections.Add(section);
				section.SetPictureData(imageData);
			}
		}

		internal void RemoveHeaderFooterSection(SpreadsheetHeaderFooterSection section)
		{
			if (headerFooterSections.Contains(section))
			{
				headerFooterSections.Remove(section);
			}
		}

		internal override void WriteBytes(byte[] data)
		{
			// The check comes first, so a detached image throws before any owner or the cache is
			// touched.
			EnsureAttached();
			UpdatePictures(data);
			UpdateWorksheets(data);
			UpdateHeaderFooterSections(data);
			UpdateTextureFills(data);
			// The cache is updated last. If an owner update throws, the cache keeps the old bytes
			// even though owners updated earlier already hold the new ones.
			imageData = data;
		}

		internal override byte[] ReadBytes()
		{
			EnsureAttached();
			// The cached array itself is returned, so the caller gets the same instance that was
			// stored or written.
			return imageData;
		}

		private void UpdatePictures(byte[] data)
		{
			foreach (Picture item in pictures)
			{
				AssignPictureData(item, data);
			}
		}

		private void UpdateWorksheets(byte[] data)
		{
			foreach (Worksheet item in worksheets)
			{
				item.BackgroundImage = data;
			}
		}

		private void UpdateHeaderFooterSections(byte[] data)
		{
			foreach (SpreadsheetHeaderFooterSection item in headerFooterSections)
			{
				item.SetPictureData(data);
			}
		}

		private void UpdateTextureFills(byte[] data)
		{
			foreach (TextureFill item in textureFills)
			{
				item.ImageData = data;
			}
		}

		private void EnsureAttached()
		{
			// All four lists can be empty only after every owner, including the one given to the
			// constructor, has been removed.
			if (pictures.Count == 0 && worksheets.Count == 0 && headerFooterSections.Count == 0 && textureFills.Count == 0)
			{
				DetachedImageException ex = new DetachedImageException();
				// When no settings are available, the logging is skipped but the exception is
				// still thrown.
				GetSettings()?.LogError(ex, "No spreadsheet objects reference this image.", Array.Empty<object>());
				throw ex;
			}
		}

		private static void AssignPictureData(Picture picture, byte[] data)
		{
			picture.Data = data;
		}
	}
}
