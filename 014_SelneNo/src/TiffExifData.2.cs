/*
 * Exposes EXIF data whose orientation and date-time prefer the values held in TiffOptions. Reads
 * fall back to the wrapped tags only when the options hold none, and writes update both. A null
 * exifData passes null tag sets to the base.
 */
using SelneNo.Exif;
using SelneNo.Exif.Enums;
using SelneNo.ImageOptions;

internal sealed class TiffExifData : ExifData
{
	private readonly TiffOptions tiffOptions;

	public TiffExifData(TiffOptions options, ExifData exifData)
		: base(exifData?.CommonTags, exifData?.ExifTags, exifData?.GPSTags)
	{
		tiffOptions = options;
	}

	public override ExifOrientation Orientation
	{
		get
		{
			if (!TiffOptions.donf(tiffOptions, out var orientation))
			{
				return base.Orientation;
			}
			return orientation;
		}
		set
		{
			base.Orientation = value;
			TiffOptions.dong(tiffOptions, value);
		}
	}

	public override string DateTime
	{
		get
		{
			return tiffOptions.DateTime ?? base.DateTime;
		}
		set
		{
			base.DateTime = tiffOptions.DateTime = value;
		}
	}
}
