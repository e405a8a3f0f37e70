/*
 * Wraps a TiffImage as a SignatureContainer that exposes the image as content, saves it and
 * produces signed copies. Add3 renders a source, either a preview image or the current TIFF, into
 * memory and reloads it as a new TiffImage. It then draws onto each frame the first entry image
 * the filter picks and returns a new TiffPageImage over the result. Close disposes the image and
 * clears the field.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SelneNo;
using SelneNo.FileFormats.Tiff;

internal sealed partial class TiffPageImage : SignatureContainer
{
	private TiffImage tiffImage;

	public TiffPageImage(Stream stream)
	{
		Image image = ImageLoader4.LoadImage(stream);
		SetTiffImage(image as TiffImage);
		// Frames are registered with zero-based indices; the constructor taking a TiffImage
		// registers none.
		for (int i = 0; i < GetTiffImage().Frames.Length; i++)
		{
			IImageFrame frame = new TiffFrameStream(GetTiffImage().Frames[i], i);
			__ne3b28eacd5856ed17f431fc7().Add(frame);
		}
	}

	public TiffPageImage(TiffImage image)
	{
		SetTiffImage(image);
	}

	internal TiffImage GetTiffImage()
	{
		return tiffImage;
	}

	internal void SetTiffImage(TiffImage image)
	{
		tiffImage = image;
	}

	public override SignatureInfo Settings()
	{
		return new SignatureInfo();
	}

	public override ISignatureHost Add3(IDocumentProperties2 properties)
	{
		ImageSignature2 signature = properties as ImageSignature2;
		MemoryStream memoryStream = new MemoryStream();
		if (signature != null && signature.GetPreviewImage() != null)
		{
			signature.GetPreviewImage().Save(memoryStream, System.Drawing.Imaging.ImageFormat.Tiff);
		}
		else
		{
			((DataStreamSupporter)GetTiffImage()).Save(memoryStream);
		}
		TiffImage signedImage = ImageLoader4.LoadImage(memoryStream) as TiffImage;
		FrameIndexHolder holder = new FrameIndexHolder();
		holder.FrameIndex = 1;
		// FrameIndex is 1-based, so three frames give passes 1, 2 and 3 over Frames[0] to
		// Frames[2]. The filter is bound to holder, and the query runs fully inside
		// FirstOrDefault, so any use of FrameIndex in spt sees the current pass's value.
		while (holder.FrameIndex <= signedImage.Frames.Length)
		{
			Image image = ((IEnumerable<DocumentResultState>)properties.GetEntries())
				.Where(new Func<DocumentResultState, bool>(holder.spt))
				.Select(DelegateCache.cachedSelector ?? (DelegateCache.cachedSelector = new Func<DocumentResultState, Image>(DelegateCache.Instance.spr)))
				.FirstOrDefault();
			if (image != null)
			{
				signature?.LogResult(image);
				new Graphics(signedImage.Frames[holder.FrameIndex - 1]).DrawImage(image, 0, 0);
			}
			holder.FrameIndex++;
		}
		if (signature != null)
		{
			signature.LogResult(signedImage);
		}
		return new TiffPageImage(signedImage);
	}

	protected override object CreateContent()
	{
		TiffImage result = GetTiffImage();
		return result;
	}

	/// <summary>
	/// Uses the options recorded when the image was loaded if there are any, otherwise the image's
	/// default Save.
	/// </summary>
	public override void Save7(Stream stream, GalnoRas.Signature.Options.SaveOptions options = null)
	{
		ImageOptionsBase originalOptions = ((Image)GetTiffImage()).GetOriginalOptions();
		if (originalOptions != null)
		{
			((Image)GetTiffImage()).Save(stream, originalOptions);
			return;
		}
		((DataStreamSupporter)GetTiffImage()).Save(stream);
	}

	public override void Close()
	{
		base.Close();
		((DisposableObject)GetTiffImage())?.Dispose();
		// Clearing the field after disposal leaves GetTiffImage returning null afterwards.
		SetTiffImage((TiffImage)null);
	}

	[Serializable]
	private sealed partial class DelegateCache
	{
		/// <summary>
		/// Created on first use and reused by every later Add3 call.
		/// </summary>
		public static Func<DocumentResultState, Image> cachedSelector;

		public static readonly DelegateCache Instance = new DelegateCache();
	}

	private sealed partial class FrameIndexHolder
	{
		public int FrameIndex;
	}
}
