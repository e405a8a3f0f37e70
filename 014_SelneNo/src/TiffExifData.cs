/// <summary>
/// Exif data over TIFF options: Orientation and DateTime come from the options when they hold a
/// value, otherwise from the wrapped Exif data. The setters write to both.
/// </summary>
internal sealed class TiffExifData : SelneNo.Exif.ExifData
{
    private readonly SelneNo.ImageOptions.TiffOptions options;

    /// <summary>
    /// The null-conditional reads let a null exifData pass null tag collections to the base.
    /// </summary>
    public TiffExifData( SelneNo.ImageOptions.TiffOptions options, SelneNo.Exif.ExifData exifData ) : base( exifData?.CommonTags, exifData?.ExifTags, exifData?.GPSTags )
    {
        this.options = options;
    }

    public override SelneNo.Exif.Enums.ExifOrientation Orientation
    {
        get => SelneNo.ImageOptions.TiffOptions.cwov( options, out var value ) ? value : base.Orientation;

        set
        {
            base.Orientation = value;

            SelneNo.ImageOptions.TiffOptions.cwow( options, value );
        }
    }

    public override string DateTime
    {
        get => options.DateTime ?? base.DateTime;

        set
        {
            options.DateTime = value;

            base.DateTime = value;
        }
    }
}
