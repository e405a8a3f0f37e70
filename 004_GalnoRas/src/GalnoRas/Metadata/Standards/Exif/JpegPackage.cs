using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Image;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Standards.Exif
{
    /// <summary>
    /// Contains GPS information.
    /// </summary>
    [ComVisible(false)]
    public sealed class ExifGpsPackage : ExifDictionaryBasePackage
    {
        /// <summary>
        /// Gets or sets an illuminance indicating altitude of the GPS receiver sensor.
        /// Unit is meter.
        /// </summary>
        /// <remarks>
        /// Altitude below the sea level is a negative value.
        /// </remarks>
        public TiffRational Altitude { set { AddRationalTag(TiffTagID.GpsAltitude, value); } }

        /// <summary>
        /// Gets or sets an illuminance indicating altitude.
        /// </summary>
        public ExifGpsAltitudeRef? AltitudeRef { set { AddIntegerTag(TiffTagID.GpsAltitudeRef, TiffTagType.Byte, (byte?)value); } }

        /// <summary>
        /// Gets or sets areal information of GPS area name.
        /// </summary>
        public byte[] AreaInformation { set { AddArrayTag(TiffTagID.GpsAreaInformation, TiffTagType.Undefined, value); } }

        /// <summary>
        /// Gets or sets a character string recording date stamp of GPS time.
        /// </summary>
        /// <remarks>
        /// ‘YYYY:MM:DD’ is recorded.
        /// </remarks>
        public string DateStamp { get => GetAsciiValue(TiffTagID.GpsDateStamp); set => AddAsciiTag(TiffTagID.GpsDateStamp, value); }

        /// <summary>
        /// Gets or sets an illuminance indicating bearing to the destination point.
        /// </summary>
        public TiffRational DestBearing { set => AddRationalTag(TiffTagID.GpsDestBearing, value); }

        /// <summary>
        /// Gets or sets a character string indicating bearing to the destination point.
        /// </summary>
        public string DestBearingRef { get => GetAsciiValue(TiffTagID.GpsDestBearingRef); set => AddAsciiTag(TiffTagID.GpsDestBearingRef, value); }

        /// <summary>
        /// Gets or sets an illuminance indicating distance to the destination point.
        /// </summary>
        public TiffRational DestDistance { set => AddRationalTag(TiffTagID.GpsDestDistance, value); }

        /// <summary>
        /// Gets or sets a character string indicating unit used to express distance to the destination point.
        /// </summary>
        public string DestDistanceRef { get => GetAsciiValue(TiffTagID.GpsDestDistanceRef); set => AddAsciiTag(TiffTagID.GpsDestDistanceRef, value); }

        /// <summary>
        /// Gets or sets an illuminance indicating latitude of the destination point.
        /// </summary>
        public TiffRational[] DestLatitude { set => AddRationalArrayTag(TiffTagID.GpsDestLatitude, value); }

        /// <summary>
        /// Gets or sets a character string indicating latitude of the destination point is north or south latitude.
        /// </summary>
        public string DestLatitudeRef { get => GetAsciiValue(TiffTagID.GpsDestLatitudeRef); set => AddAsciiTag(TiffTagID.GpsDestLatitudeRef, value); }

        /// <summary>
        /// Gets or sets an illuminance indicating longitude of the destination point.
        /// </summary>
        public TiffRational[] DestLongitude { set => AddRationalArrayTag(TiffTagID.GpsDestLongitude, value); }

        /// <summary>
        /// Gets or sets  character string indicating longitude of the destination point is east or west longitude.
        /// </summary>
        public string DestLongitudeRef { get => GetAsciiValue(TiffTagID.GpsDestLongitudeRef); set => AddAsciiTag(TiffTagID.GpsDestLongitudeRef, value); }

        /// <summary>
        /// Gets or sets the correction information for Status.
        /// </summary>
        public int? Differential { set => AddIntegerTag(TiffTagID.GpsDifferential, TiffTagType.Short, value); }

        /// <summary>
        /// Gets or sets an illuminance indicating strength of measurement precision. 
        /// Lower value means higher precision.
        /// </summary>
        public TiffRational DataDegreeOfPrecision { set => AddRationalTag(TiffTagID.GpsDop, value); }

        /// <summary>
        /// Gets or sets an illuminance indicating direction of image when it was captured.
        /// The range of values is from 0.00 to 359.99.
        /// </summary>
        public TiffRational ImgDirection { set => AddRationalTag(TiffTagID.GpsImgDirection, value); }

        /// <summary>
        /// Gets or sets a character string indicating reference for direction of image.
        /// </summary>
        public string ImgDirectionRef { get => GetAsciiValue(TiffTagID.GpsImgDirectionRef); set => AddAsciiTag(TiffTagID.GpsImgDirectionRef, value); }

        /// <summary>
        /// Gets or sets an illuminance indicating latitude.
        /// </summary>
        public TiffRational[] Latitude { set => AddRationalArrayTag(TiffTagID.GpsLatitude, value); }

        /// <summary>
        /// Gets or sets a character string indicating whether differentiation of latitude is north or south latitude.
        /// </summary>
        public string LatitudeRef { get => GetAsciiValue(TiffTagID.GpsLatitudeRef); set => AddAsciiTag(TiffTagID.GpsLatitudeRef, value); }

        /// <summary>
        /// Gets or sets an illuminance indicating longitude.
        /// </summary>
        public TiffRational[] Longitude { set => AddRationalArrayTag(TiffTagID.GpsLongitude, value); }

        /// <summary>
        /// Gets or sets a character string indicating whether differentiation of longitude is east or west longitude.
        /// </summary>
        public string LongitudeRef { get => GetAsciiValue(TiffTagID.GpsLongitudeRef); set => AddAsciiTag(TiffTagID.GpsLongitudeRef, value); }

        /// <summary>
        /// Gets or sets a character string indicating geodetic survey data used by the GPS receiver.
        /// </summary>
        /// <remarks>
        /// If the survey data is restricted to Japan, the value of this member is 'TOKYO' or 'WGS-84'. 
        /// If a GPS Info tag is recorded, it is strongly recommended that this member be recorded.
        /// </remarks>
        public string MapDatum { get => GetAsciiValue(TiffTagID.GpsMapDatum); set => AddAsciiTag(TiffTagID.GpsMapDatum, value); }

        /// <summary>
        /// Gets or sets a character string indicating GPS measurement mode.
        /// </summary>
        /// <remarks>
        ///  '2' means two-dimensional measurement '3' means three-dimensional measurement.
        /// </remarks>
        public string MeasureMode { get => GetAsciiValue(TiffTagID.GpsMeasureMode); set => AddAsciiTag(TiffTagID.GpsMeasureMode, value); }

        /// <summary>
        /// Gets or sets areal information of GPS processing method name.
        /// </summary>
        public byte[] ProcessingMethod { set => AddArrayTag(TiffTagID.GpsProcessingMethod, TiffTagType.Undefined, value); }

        /// <summary>
        /// Gets or sets a character string indicating GPS satellites used for measurements.
        /// </summary>
        /// <remarks>
        /// This string can be in any format.
        /// </remarks>
        public string Satellites { get => GetAsciiValue(TiffTagID.GpsSatellites); set => AddAsciiTag(TiffTagID.GpsSatellites, value); }

        /// <summary>
        /// Gets or sets an illuminance indicating speed of GPS receiver movement.
        /// </summary>
        public TiffRational Speed { set => AddRationalTag(TiffTagID.GpsSpeed, value); }

        /// <summary>
        /// Gets or sets a character string indicating unit used to express GPS receiver speed of movement.
        /// </summary>
        public string SpeedRef { get => GetAsciiValue(TiffTagID.GpsSpeedRef); set => AddAsciiTag(TiffTagID.GpsSpeedRef, value); }

        /// <summary>
        /// Gets or sets a character string indicating status of GPS receiver when image is recorded.
        /// </summary>
        public string Status { get => GetAsciiValue(TiffTagID.GpsStatus); set => AddAsciiTag(TiffTagID.GpsStatus, value); }

        /// <summary>
        /// Gets or sets an illuminance indicating GPS time (atomic clock).
        /// </summary>
        public TiffRational[] TimeStamp { set => AddRationalArrayTag(TiffTagID.GpsTimeStamp, value); }

        /// <summary>
        /// Gets or sets an illuminance indicating direction of GPS receiver movement.
        /// </summary>
        public TiffRational GpsTrack { set => AddRationalTag(TiffTagID.GpsTrack, value); }

        /// <summary>
        /// Gets or sets a character string indicating reference for direction of GPS receiver movement.
        /// </summary>
        public string TrackRef { get => GetAsciiValue(TiffTagID.GpsTrackRef); set => AddAsciiTag(TiffTagID.GpsTrackRef, value); }

        /// <summary>
        /// Gets or sets a GPS tag version.
        /// </summary>
        public byte[] VersionID { set => AddArrayTag(TiffTagID.GpsVersionID, TiffTagType.Byte, value); }

        /// <summary>
        /// The GPS directory gets its own descriptor list, separate from the TiffPropertyList used
        /// by the Exif directory, so its tags are looked up against a different set of descriptors.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors() => new TiffPropertyList2();
    }

    /// <summary>
    /// Contains Exif specific information.
    /// </summary>
    [ComVisible(false)]
    public sealed class ExifIfdPackage : ExifDictionaryBasePackage
    {
        /// <summary>
        /// Gets or sets a character string recording GenCP camera owner's name.
        /// </summary>
        public string CameraOwnerName { get => GetAsciiValue(TiffTagID.CameraOwnerName); set => AddAsciiTag(TiffTagID.CameraOwnerName, value); }

        /// <summary>
        /// Gets or sets a character string recording serial number of GenCP compliant body of the camera.
        /// </summary>
        public string BodySerialNumber { get => GetAsciiValue(TiffTagID.BodySerialNumber); set => AddAsciiTag(TiffTagID.BodySerialNumber, value); }

        /// <summary>
        /// Gets or sets an array of bytes indicating position of CFA (Color Filter Array) geometric pattern of the image sensor when a one-chip color area sensor is used.
        /// </summary>
        public byte[] CfaPattern { set => AddArrayTag(TiffTagID.CfaPattern, TiffTagType.Undefined, value); }

        /// <summary>
        /// Gets or sets the user comments.
        /// </summary>
        public string UserComment
        {
            get
            {
                MetadataProperty property = this[TiffTagID.UserComment];
                // An absent tag and a tag with no interpreted value both read as an empty string,
                // never null, so a caller cannot tell an unset comment from one that could not be
                // interpreted.
                return property == null || property.InterpretedValue == null ? string.Empty : property.InterpretedValue.ToClass<string>();
            }

            set
            {
                if (value == null)
                {
                    ContainsTag(TiffTagID.UserComment);
                    return;
                }

                // Unlike the other text tags, the string is not stored as ASCII. The UserComment
                // descriptor's interpreter converts it to raw bytes, and those bytes are written
                // as an Undefined array.
                foreach (var descriptor in PropertyDescriptors)
                {
                    if (descriptor is TiffTagDescriptor tiffPropertyDescriptor && tiffPropertyDescriptor.GetTagId() == TiffTagID.UserComment)
                    {
                        var sourceValue = tiffPropertyDescriptor.Interpreter.ToSourceValue(new PropertyValue(value));
                        // If the interpreter yields null, or no descriptor has this tag id,
                        // nothing is written and the previous comment stays.
                        if (sourceValue != null)
                            AddArrayTag(TiffTagID.UserComment, TiffTagType.Undefined, (byte[])sourceValue.RawValue);
                        // Only the first descriptor with this tag id is used.
                        break;
                    }
                }
            }
        }

        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors() => new TiffPropertyList();
    }

    /// <summary>
    /// Exif JPEG file specific package.
    /// </summary>
    [ComVisible(false)]
    public partial class ExifPackage : ExifDictionaryBasePackage
    {
        /// <summary>
        /// Wraps the main image directory together with its GPS and Exif sub-directories. The three
        /// are committed and checked for changes as one unit.
        /// </summary>
        internal ExifPackage(ExifGpsPackage gpsInfo, ExifIfdPackage exifIfdInfo)
        {
            // Both sub-packages must be non-null. The CharClassifier setter, CommitStore and
            // HasPendingChanges dereference them without further checks.
            Guard.ThrowIfNull(gpsInfo, "gpsInfo");
            Guard.ThrowIfNull(exifIfdInfo, "exifIfdInfo");
            // The sub-packages are kept as property values under "Exif.GpsIfd" and "Exif.ExifIfd".
            // The getters read the same keys and CreateProperty handles them specially, so
            // renaming a key means changing all three places.
            GpsPackage = gpsInfo;
            ExifIfdPackage = exifIfdInfo;
        }
        /// <summary>
        /// Gets or sets the metadata attributes related with gps information.
        /// </summary>
        public ExifGpsPackage GpsPackage { get => GetValue("Exif.GpsIfd").ToClass<ExifGpsPackage>(); private set => SetValue("Exif.GpsIfd", value); }

        /// <summary>
        /// Gets or sets the metadata attributes related with additional exif information.
        /// </summary>
        public ExifIfdPackage ExifIfdPackage { get => GetValue("Exif.ExifIfd").ToClass<ExifIfdPackage>(); private set => SetValue("Exif.ExifIfd", value); }

        /// <summary>
        /// Gets an array of bytes that keyed to JPEG.
        /// </summary>
        public byte[] Thumbnail { get => GetValue("Exif.Thumbnail").ToArray<byte>(); }

        /// <summary>
        /// Thumbnail has no public setter, so this internal method is the only shown way to replace
        /// the bytes under "Exif.Thumbnail".
        /// </summary>
        internal void SaveThumbnail(byte[] thumbnail)
        {
            SetValue("Exif.Thumbnail", thumbnail);
        }

        /// <summary>
        /// Gets or sets a character string giving the name of the person who created the image.
        /// </summary>
        public string Artist { get => GetAsciiValue(TiffTagID.Artist); set => AddAsciiTag(TiffTagID.Artist, value); }

        /// <summary>
        /// Gets or sets a character string containing the copyright information.
        /// </summary>
        /// <remarks>
        /// In this standard the tag is used to indicate both the photographer copyright and the editor copyright, 
        /// with the two strings separated by a “NULL” (ASCII 0).
        /// </remarks>
        public string Copyright { get => GetAsciiValue(TiffTagID.Copyright); set => AddAsciiTag(TiffTagID.Copyright, value); }

        /// <summary>
        /// Gets or sets date and time of image creation.
        /// </summary>
        /// <remarks>
        /// The format is: YYYY:MM:DD HH:MM:SS with time shown in 24-hour format, and the date and time separated by one blank character [20.H].
        /// The character string length is 20 Bytes including NULL for termination.
        /// In applications, if the library is free to set this tag, the 19th character of the tag should be set to 0.
        /// </remarks>
        public string DateTime { get => GetAsciiValue(TiffTagID.DateTime); set => AddAsciiTag(TiffTagID.DateTime, value); }

        /// <summary>
        /// Gets or sets a character string giving the title of the image.
        /// </summary>
        /// <remarks>
        /// It may be a comment such as "1988 company picnic" or the like. Two-byte character codes can not be used. 
        /// When a 2-byte code is necessary, the Exif Private tag UserComment is to be used.
        /// </remarks>
        public string ImageDescription { get => GetAsciiValue(TiffTagID.ImageDescription); set => AddAsciiTag(TiffTagID.ImageDescription, value); }

        /// <summary>
        /// Gets or sets image height in pixels.
        /// </summary>
        /// <remarks>
        /// In JPEG compressed data, a JPEG marker is used instead of this tag.
        /// </remarks>
        public int ImageLength { get => (int)GetUIntValue(TiffTagID.ImageLength); set => AddIntegerTag(TiffTagID.ImageLength, TiffTagType.Long, value); }

        /// <summary>
        /// Gets or sets orientation of image.
        /// </summary>
        /// <remarks>
        /// The value "landscape" corresponds to the most common case, i.e. width of image is greater than its height.
        /// </remarks>
        public ExifOrientation Orientation { get => (ExifOrientation)(int)GetUIntValue(TiffTagID.Orientation); set => AddIntegerTag(TiffTagID.Orientation, TiffTagType.Long, (int)value); }

        /// <summary>
        /// Gets or sets image width in pixels.
        /// </summary>
        /// <remarks>
        /// In JPEG compressed data, a JPEG marker is used instead of this tag.
        /// </remarks>
        public int ImageWidth { get => (int)GetUIntValue(TiffTagID.ImageWidth); set => AddIntegerTag(TiffTagID.ImageWidth, TiffTagType.Long, value); }

        /// <summary>
        /// Gets or sets a character string indicating manufacturer of image input equipment.
        /// </summary>
        public string Make { get => GetAsciiValue(TiffTagID.Make); set => AddAsciiTag(TiffTagID.Make, value); }

        /// <summary>
        /// Gets or sets a character string indicating model name or model number of the equipment.
        /// </summary>
        public string Model { get => GetAsciiValue(TiffTagID.Model); set => AddAsciiTag(TiffTagID.Model, value); }

        /// <summary>
        /// Gets or sets a character string giving the name and version of the software or firmware of the camera or image input device used to generate the image.
        /// </summary>
        public string Software { get => GetAsciiValue(TiffTagID.Software); set => AddAsciiTag(TiffTagID.Software, value); }

        internal override ICharClassifier CharClassifier
        {
            get => base.CharClassifier;
            // The classifier is pushed into both sub-packages before the base, and the getter
            // reports only the base value. All three stay in step only through this setter, so a
            // sub-directory added later must be assigned here as well.
            set
            {
                GpsPackage.CharClassifier = value;
                ExifIfdPackage.CharClassifier = value;
                base.CharClassifier = value;
            }
        }

        /// <summary>
        /// The two sub-directory keys and the thumbnail key are built straight from this package's
        /// descriptor list rather than through the base path. That list must hold an entry under
        /// each of these exact names.
        /// </summary>
        internal override MetadataProperty CreateProperty(string fullyQualifiedName, PropertyValue value)
        {
            if (fullyQualifiedName == "Exif.ExifIfd" || fullyQualifiedName == "Exif.GpsIfd" || fullyQualifiedName == "Exif.Thumbnail")
            {
                return new MetadataProperty(fullyQualifiedName, value, GetDescriptors()[fullyQualifiedName]);
            }

            // Every other name, including the ordinary tag properties, takes the base path.
            return base.CreateProperty(fullyQualifiedName, value);
        }

        /// <summary>
        /// Each sub-package tracks its own changes, so committing only the base would leave GPS and
        /// Exif edits pending. The base is committed first, then GPS, then Exif.
        /// </summary>
        internal override void CommitStore()
        {
            base.CommitStore();
            GpsPackage.CommitStore();
            ExifIfdPackage.CommitStore();
        }

        /// <summary>
        /// Reports a change if any of the three packages has one. It must cover the same packages
        /// as CommitStore, or edits in a sub-directory would be missed when deciding whether there
        /// is anything to save.
        /// </summary>
        internal override bool HasPendingChanges()
        {
            if (base.HasPendingChanges())
                return true;
            if (GpsPackage.HasPendingChanges())
                return true;
            return ExifIfdPackage.HasPendingChanges();
        }

        /// <summary>
        /// This list supplies the descriptors that CreateProperty looks up for the three special
        /// keys.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors() => new ExifDescriptorList();
    }
}
