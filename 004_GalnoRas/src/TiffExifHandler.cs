/*
 * Reads and rewrites EXIF data in a TIFF stream through the SelneNo image classes. Each read or
 * write rewinds the shared stream and reloads the image. Exif merges the image's ExifData with the
 * frame tags passing IsDigit. Save replaces ExifData, swaps the frame tags passing IsLetter for
 * those of the package, and overwrites the stream with the re-encoded image. Clear is Save with no
 * package.
 */
using System.Collections.Generic;
using System.IO;

using SelneNo.FileFormats.Tiff;
using SelneNo.ImageOptions;
using SelneNo.Exif;

using GalnoRas.Metadata.Formats.Image;
using GalnoRas.Metadata.Standards.Exif;

internal sealed class TiffExifHandler : ByteOrderedReader, IExifHolder
{
	private readonly ExifPackageConverter extractor;
	private readonly TiffTagTypes validator;
	private readonly TiffTagConverter2 tiffHandling;

	/// <summary>
	/// The byte order is read from offset 0 before the base reader is built.
	/// </summary>
	public TiffExifHandler(Stream stream)
		: base(stream, System.Text.Encoding.UTF8, TiffByteOrderReader.ReadByteOrder(stream, 0L))
	{
		this.extractor = new ExifPackageConverter();
		this.tiffHandling = new TiffTagConverter2();
		this.validator = new TiffTagTypes();
	}

	public bool HasExif()
	{
		return true;
	}

	public ExifPackage Exif()
	{
		ActiveStream().Seek(0, SeekOrigin.Begin);
		using (var loader = new ImageLoader2(ActiveStream()))
		{
			var tiffImage = (TiffImage)loader.Load();
			// A missing ExifData yields an empty package so frame tags can still be added.
			var exifPackage = extractor.ToPackage(tiffImage.ExifData) ?? new ExifPackage();
			List<TiffTag> validTags = new List<TiffTag>(tiffImage.ActiveFrame.FrameOptions.Tags.Length);
			foreach (var tag in tiffImage.ActiveFrame.FrameOptions.Tags)
			{
				if (validator.IsDigit(tag.Id))
				{
					validTags.Add(tiffHandling.ToTag(tag));
				}
			}
			exifPackage.AddTags(validTags.ToArray());
			return exifPackage;
		}
	}

	public byte[] ExifBytes()
	{
		return null;
	}

	public void SetExif(ExifPackage package)
	{
		Guard.ThrowIfNull(package, "exif");
		Save(package);
	}

	public void Clear()
	{
		Save(null);
	}

	private void Save(ExifPackage package)
	{
		ActiveStream().Seek(0, SeekOrigin.Begin);
		using (var loader = new ImageLoader2(ActiveStream()))
		{
			var tiffImage = (TiffImage)loader.Load();
			ExifData exifData = null;
			if (package != null)
			{
				// When both the EXIF and GPS parts are empty, ExifData stays null and the image is
				// saved without it.
				if (package.ExifIfdPackage.Count > 0 || package.GpsPackage.Count > 0)
				{
					exifData = new ExifData();
					exifData.ExifTags = tiffHandling.ToDataTypes(package.ExifIfdPackage.ToList());
					exifData.GPSTags = tiffHandling.ToDataTypes(package.GpsPackage.ToList());
				}
			}
			tiffImage.ExifData = exifData;
			TiffOptions tiffOptions = tiffImage.ActiveFrame.FrameOptions;
			TiffDataType[] tags = tiffOptions.Tags;
			for (var i = tags.Length - 1; i >= 0; i--)
			{
				if (validator.IsLetter(tags[i].Id))
					tiffOptions.RemoveTag(tags[i].TagId);
			}
			if (package != null)
			{
				foreach (TiffTag tag in package.ToList())
				{
					if (validator.IsLetter((ushort)tag.TagID))
					{
						tiffOptions.AddTag(tiffHandling.ToDataType(tag));
					}
				}
			}

			// The image is fully encoded into memory before the source stream is truncated and
			// refilled.
			using (var ms = new MemoryStream())
			{
				tiffImage.Save(ms, tiffOptions);
				ActiveStream().SetLength(0);
				BinaryCodec.CopyStream(ms, ActiveStream());
			}
		}
	}
}
