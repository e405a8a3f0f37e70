using System.Collections.Generic;
using SelneNo.Exif;
using GalnoRas.Metadata.Formats.Image;
using GalnoRas.Metadata.Standards.Exif;

/// <summary>
/// Converts between SelneNo ExifData and an ExifPackage. GPS and Exif IFD tags go into their
/// own sub-packages, and common tags go on the package itself.
/// </summary>
internal sealed class ExifPackageConverter {
    private readonly TiffTagConverter2 tagConverter;

    public ExifPackageConverter() {
        this.tagConverter = new TiffTagConverter2();
    }

    /// <summary>
    /// A null input gives null instead of an empty package, so callers must check the result.
    /// </summary>
    public ExifPackage ToPackage(ExifData exifData) {
        if (exifData == null) {
            return null;
        }
        ExifGpsPackage gpsPackage = new ExifGpsPackage(this.tagConverter.ToTags(exifData.GPSTags));
        ExifIfdPackage ifdPackage = new ExifIfdPackage(this.tagConverter.ToTags(exifData.ExifTags));
        ExifPackage package = new ExifPackage(gpsPackage, ifdPackage);
        package.AddTags((IEnumerable<TiffTag>)this.tagConverter.ToTags(exifData.CommonTags));
        return package;
    }

    /// <summary>
    /// Every tag set in exifData is replaced, none merged. A null package or sub-package throws
    /// NullReferenceException.
    /// </summary>
    public void ApplyToExif(ExifPackage package, ExifData exifData) {
        exifData.ExifTags = this.tagConverter.ToDataTypes((IEnumerable<TiffTag>)package.ExifIfdPackage.ToList());
        // package.ToList() is taken to hold only the root-level tags, matching how ToPackage added
        // the common tags.
        exifData.CommonTags = this.tagConverter.ToDataTypes((IEnumerable<TiffTag>)package.ToList());
        exifData.GPSTags = this.tagConverter.ToDataTypes((IEnumerable<TiffTag>)package.GpsPackage.ToList());
    }
}
