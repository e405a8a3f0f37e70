/*
 * Wraps one image of a PDF document so its bytes can be read and replaced for watermarking. Create
 * reuses the wrapper that the content already holds for the same image, so one wrapper can be
 * registered in several image collections, with one name per collection. ReadBytes and WriteBytes
 * both need at least one registration. WriteBytes swaps the image in the first collection where
 * the stored name still resolves to the held image, then re-reads it from that collection.
 * AddImageToCollection is the only path that starts from raw bytes with no collection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using DraneZo;
using GalnoRas.Watermark.Contents.Image;
using GalnoRas.Watermark.Exceptions;

namespace GalnoRas.Watermark.Contents.Pdf
{
	[ComVisible(false)]
	public class PdfWatermarkableImage : WatermarkableImage
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private byte[] imageBytes;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XImage image;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly IDictionary<XImageCollection, string> collections = new Dictionary<XImageCollection, string>();

		private PdfWatermarkableImage(XImageCollection images, string name, PdfContent content)
			: base(content)
		{
			SetImage(images[name]);
			RegisterInCollection(images, name);
		}

		internal XImage GetImage()
		{
			return image;
		}

		private void SetImage(XImage image)
		{
			this.image = image;
		}

		internal static PdfWatermarkableImage Create(XImageCollection images, string name, PdfContent content)
		{
			// Looking up an existing wrapper first keeps one wrapper per image, so a repeated
			// Create only adds another collection registration.
			PdfWatermarkableImage pdfWatermarkableImage = content.FindWatermarkableImage(images[name]);
			if (pdfWatermarkableImage == null)
			{
				pdfWatermarkableImage = new PdfWatermarkableImage(images, name, content);
				content.AddWatermarkableImage(pdfWatermarkableImage);
			}
			else
			{
				pdfWatermarkableImage.RegisterInCollection(images, name);
			}
			return pdfWatermarkableImage;
		}

		internal override void WriteBytes(byte[] contentBytes)
		{
			EnsureAttached();
			using (MemoryStream stream = new MemoryStream(contentBytes))
			{
				foreach (KeyValuePair<XImageCollection, string> item in collections)
				{
					XImageCollection key = item.Key;
					string value = item.Value;
					XImage val = PdfXFormUtilities.FindImage(key, value);
					// Skips entries whose name no longer resolves, or now resolves to a different
					// image object.
					if (val != null && val.IsTheSameObject(GetImage()))
					{
						int num = GetImageIndex(key, value);
						key.Replace(num, stream);
						// The cached image is re-read from the collection by name after the
						// replacement, so later reads see the new content.
						SetImage(key[value]);
						break;
					}
				}
			}
		}

		internal override byte[] ReadBytes()
		{
			EnsureAttached();
			return PdfXFormUtilities.ToPngBytes(GetImage());
		}

		internal void RegisterInCollection(XImageCollection collection, string name)
		{
			if (!collections.ContainsKey(collection))
			{
				collections.Add(collection, name);
			}
		}

		internal void UnregisterFromCollection(XImageCollection collection)
		{
			if (collections.ContainsKey(collection))
			{
				collections.Remove(collection);
			}
		}

		internal string AddImageToCollection(XImageCollection imageCollection)
		{
			string result = null;
			// Only a wrapper with no image, no registrations and pending raw bytes can be added;
			// in every other case the exception below is thrown.
			if (GetImage() == null && imageBytes != null && collections.Count == 0)
			{
				using (MemoryStream mstm = new MemoryStream(imageBytes))
				{
					string text = imageCollection.Add(mstm);
					result = text;
				}
				SetImage(imageCollection[result]);
				RegisterInCollection(imageCollection, result);
				// Dropping the bytes makes a second call fail the check above.
				imageBytes = null;
				return result;
			}
			throw new InvalidOperationException("The image has already been initialized.");
		}

		private static int GetImageIndex(XImageCollection collection, string name)
		{
			// Indexes run from 1 to Count inclusive, and the match is found by comparing each
			// image's name in the collection.
			for (int i = 1; i <= collection.Count; i++)
			{
				if (collection[i].GetNameInCollection() == name)
				{
					return i;
				}
			}
			throw new InvalidOperationException("Image collection doesn't contain the image.");
		}

		private void EnsureAttached()
		{
			if (collections.Count == 0)
			{
				DetachedImageException ex = new DetachedImageException();
				WatermarkerSettings settings = GetSettings();
				if (settings != null)
				{
					settings.LogError(ex, "No collections reference this image.", Array.Empty<object>());
				}
				throw ex;
			}
		}
	}
}
