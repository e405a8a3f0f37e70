/*
 * Declares the Exif image properties this program describes for TIFF metadata, one descriptor per
 * tag, produced lazily by an iterator in a fixed order. Each entry is built through tie or tif
 * from a tag ID and the Full access level. Most entries also pass a TIFF field type. Some add an
 * interpreter object for the raw value, and each takes an array of cross-format PropertyTag links.
 * The iterator body runs again on every enumeration, so each pass creates new interpreter objects
 * and new tag arrays. Array.Empty hands back one cached empty array per element type.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Image;
using GalnoRas.Metadata.Tagging;

/// <summary>
/// The whole set lives in the enumerator override, and the class declares no fields, so nothing is
/// kept between enumerations.
/// </summary>
internal sealed class TiffPropertyList : PropertyDescriptorCollection2
{
	/// <summary>
	/// Entries come out in this textual order, so inserting a line moves every later descriptor for
	/// any consumer that depends on position; nothing here checks for a repeated tag ID.
	/// </summary>
	public override IEnumerator<PropertyDescriptor> GetEnumerator()
	{
		// Some tie calls, this one included, pass no TiffTagType, so their field type is whatever
		// that tie overload settles rather than something chosen in this list.
		yield return tie(TiffTagID.CameraOwnerName, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
		// Links the body serial number to Tags.Tool.HardwareVersion, the same tag the LensModel
		// entry near the end carries.
		yield return tie(TiffTagID.BodySerialNumber, PropertyAccessLevels.Full, new PropertyTag[] { Tags.Tool.HardwareVersion });
		// No tif call in this list receives an interpreter object, unlike many tie calls; the
		// pattern is held as an Undefined byte field.
		yield return tif(TiffTagID.CfaPattern, TiffTagType.Undefined, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
		// Exif stores its version as four ASCII characters in an Undefined field, for example
		// 0232, hence a four-character interpreter rather than a numeric reading.
		yield return tie(TiffTagID.ExifVersion, TiffTagType.Undefined, PropertyAccessLevels.Full, new FourCharInterpreter(), Array.Empty<PropertyTag>());
		yield return tif(TiffTagID.FlashpixVersion, TiffTagType.Undefined, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
		// A Short code read through ColorSpace4; in Exif, 1 means sRGB and 0xFFFF means
		// uncalibrated.
		yield return tie(TiffTagID.ColorSpace, TiffTagType.Short, PropertyAccessLevels.Full, new ColorSpace4(), Array.Empty<PropertyTag>());
		yield return tie(TiffTagID.Gamma, TiffTagType.Rational, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
		yield return tie(TiffTagID.PixelXDimension, TiffTagType.Long, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
		yield return tie(TiffTagID.PixelYDimension, TiffTagType.Long, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
		// Four Undefined bytes, one per component channel, turned into a string by
		// ByteArrayStringInterpreter2, which is a different class from the one used for
		// UserComment below.
		yield return tie(TiffTagID.ComponentsConfiguration, TiffTagType.Undefined, PropertyAccessLevels.Full, new ByteArrayStringInterpreter2(), Array.Empty<PropertyTag>());
		// The only entry linked to Tags.PropertyType.Bitrate; no interpreter is passed, so the
		// Rational is described as it stands.
		yield return tie(TiffTagID.CompressedBitsPerPixel, TiffTagType.Rational, PropertyAccessLevels.Full, new PropertyTag[] { Tags.PropertyType.Bitrate });
		yield return tif(TiffTagID.Makernotes, TiffTagType.Undefined, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
		// In Exif these Undefined bytes begin with an eight-byte character-code header before the
		// text, so a byte-to-string interpreter is attached and the entry is linked to
		// Tags.Content.Comment.
		yield return tie(TiffTagID.UserComment, TiffTagType.Undefined, PropertyAccessLevels.Full, new ByteArrayStringInterpreter(), new PropertyTag[] { Tags.Content.Comment });
		yield return tie(TiffTagID.RelatedSoundFile, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
		// Only the original capture time is linked to Tags.Time.Created; the digitized time shares
		// the DateTimeInterpreter but gets no tag. Exif writes these as ASCII in the form
		// YYYY:MM:DD HH:MM:SS.
		yield return tie(TiffTagID.DateTimeOriginal, TiffTagType.Ascii, PropertyAccessLevels.Full, new DateTimeInterpreter(), new PropertyTag[] { Tags.Time.Created });
		yield return tie(TiffTagID.DateTimeDigitized, TiffTagType.Ascii, PropertyAccessLevels.Full, new DateTimeInterpreter(), Array.Empty<PropertyTag>());
		// The offset and subsecond entries are separate properties from the date-time entries
		// above, and nothing in this list joins them, so a value such as +02:00 or 45 is described
		// on its own.
		yield return tie(TiffTagID.OffsetTime, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
		yield return tie(TiffTagID.OffsetTimeOriginal, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
		yield return tie(TiffTagID.OffsetTimeDigitized, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
		yield return tie(TiffTagID.SubsecTime, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
		yield return tie(TiffTagID.SubsecTimeOriginal, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
		yield return tie(TiffTagID.SubsecTimeDigitized, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
		// Plain Rationals with no interpreter, for example 1/250 for an exposure of 1/250 s or
		// 28/10 for f/2.8.
		yield return tie(TiffTagID.ExposureTime, TiffTagType.Rational, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
		yield return tie(TiffTagID.FNumber, TiffTagType.Rational, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
		yield return tie(TiffTagID.ExposureProgram, TiffTagType.Short, PropertyAccessLevels.Full, new ExposureProgramInterpreter(), Array.Empty<PropertyTag>());
		yield return tie(TiffTagID.SpectralSensitivity, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
		yield return tif(TiffTagID.PhotographicSensitivity, TiffTagType.Short, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
		yield return tif(TiffTagID.Oecf, TiffTagType.Undefined, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
		// In Exif, the Short code read through ExposureSensitivity says which of the following
		// Long sensitivity entries hold meaning, such as standard output sensitivity or
		// recommended exposure index.
		yield return tie(TiffTagID.SensitivityType, TiffTagType.Short, PropertyAccessLevels.Full, new ExposureSensitivity(), Array.Empty<PropertyTag>());
		yield return tie(TiffTagID.StandardOutputSensitivity, TiffTagType.Long, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
		yield return tie(TiffTagID.RecommendedExposureIndex, TiffTagType.Long, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
		yield return tie(TiffTagID.IsoSpeed, TiffTagType.Long, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
		yield return tie(TiffTagID.IsoSpeedLatitudeYyy, TiffTagType.Long, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
		yield return tie(TiffTagID.IsoSpeedLatitudeZzz, TiffTagType.Long, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
		// APEX values that can be negative use SRational, for example an exposure bias of -1/3;
		// the aperture entries use unsigned Rational. A shutter value of 7 means 2^-7 s, about
		// 1/128 s.
		yield return tie(TiffTagID.ShutterSpeedValue, TiffTagType.SRational, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
		yield return tie(TiffTagID.ApertureValue, TiffTagType.Rational, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
		yield return tie(TiffTagID.BrightnessValue, TiffTagType.SRational, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
		yield return tie(TiffTagID.ExposureBiasValue, TiffTagType.SRational, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
		yield return tie(TiffTagID.MaxApertureValue, TiffTagType.Rational, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
		yield return tie(TiffTagID.SubjectDistance, TiffTagType.Rational, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
		// Each enumerated Short code gets its own lookup object. In Exif, Flash is a bit field, so
		// 0x19 means the flash fired in auto mode.
		yield return tie(TiffTagID.MeteringMode, TiffTagType.Short, PropertyAccessLevels.Full, new MeteringModeCatalog(), Array.Empty<PropertyTag>());
		yield return tie(TiffTagID.LightSource, TiffTagType.Short, PropertyAccessLevels.Full, new LightSourceNameTable(), Array.Empty<PropertyTag>());
		yield return tie(TiffTagID.Flash, TiffTagType.Short, PropertyAccessLevels.Full, new FlashModeDescriptions(), Array.Empty<PropertyTag>());
		yield return tif(TiffTagID.SubjectArea, TiffTagType.Short, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
		yield return tie(TiffTagID.FocalLength, TiffTagType.Rational, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
		yield return tie(TiffTagID.FlashEnergy, TiffTagType.Rational, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
		yield return tif(TiffTagID.SpatialFrequencyResponse, TiffTagType.Undefined, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
		yield return tie(TiffTagID.FocalPlaneXResolution, TiffTagType.Rational, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
		yield return tie(TiffTagID.FocalPlaneYResolution, TiffTagType.Rational, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
		yield return tie(TiffTagID.FocalPlaneResolutionUnit, TiffTagType.Short, PropertyAccessLevels.Full, new FocalPlaneResolutionUnitInterpreter(), Array.Empty<PropertyTag>());
		// Exif gives SubjectLocation two Shorts, an X and a Y pixel coordinate, while SubjectArea
		// above may hold two, three or four; both go through tif without an interpreter.
		yield return tif(TiffTagID.SubjectLocation, TiffTagType.Short, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
		yield return tie(TiffTagID.ExposureIndex, TiffTagType.Rational, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
		yield return tie(TiffTagID.SensingMethod, TiffTagType.Short, PropertyAccessLevels.Full, new SensorTypeCatalog(), Array.Empty<PropertyTag>());
		yield return tie(TiffTagID.FileSource, TiffTagType.Undefined, PropertyAccessLevels.Full, new FileSourceInterpreter(), Array.Empty<PropertyTag>());
		// SceneType and FileSource are single Undefined bytes, each decoded by its own interpreter
		// rather than read as a number.
		yield return tie(TiffTagID.SceneType, TiffTagType.Undefined, PropertyAccessLevels.Full, new ImageDescriptions(), Array.Empty<PropertyTag>());
		yield return tie(TiffTagID.CustomRendered, TiffTagType.Short, PropertyAccessLevels.Full, new CustomRenderedInterpreter(), Array.Empty<PropertyTag>());
		yield return tie(TiffTagID.ExposureMode, TiffTagType.Short, PropertyAccessLevels.Full, new ExposureMode(), Array.Empty<PropertyTag>());
		yield return tie(TiffTagID.WhiteBalance, TiffTagType.Short, PropertyAccessLevels.Full, new WhiteBalanceInterpreter(), Array.Empty<PropertyTag>());
		yield return tie(TiffTagID.DigitalZoomRatio, TiffTagType.Rational, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
		yield return tie(TiffTagID.FocalLengthIn35MmFilm, TiffTagType.Short, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
		yield return tie(TiffTagID.SceneCaptureType, TiffTagType.Short, PropertyAccessLevels.Full, new SceneTypeNames(), Array.Empty<PropertyTag>());
		yield return tie(TiffTagID.GainControl, TiffTagType.Short, PropertyAccessLevels.Full, new GainLabelSet(), Array.Empty<PropertyTag>());
		// In Exif, Contrast and Sharpness each hold a Short code, 0 normal, 1 soft and 2 hard, and
		// each is read through its own name table.
		yield return tie(TiffTagID.Contrast, TiffTagType.Short, PropertyAccessLevels.Full, new SofthessLevelNames(), Array.Empty<PropertyTag>());
		yield return tie(TiffTagID.Sharpness, TiffTagType.Short, PropertyAccessLevels.Full, new ModeNameTable(), Array.Empty<PropertyTag>());
		yield return tif(TiffTagID.DeviceSettingDescription, TiffTagType.Undefined, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
		// The composite flag is decoded by an interpreter, while its two companion entries go
		// through tif without one.
		yield return tie(TiffTagID.CompositeImage, TiffTagType.Short, PropertyAccessLevels.Full, new CompositeImageInterpreter(), Array.Empty<PropertyTag>());
		yield return tif(TiffTagID.SourceImageNumberOfCompositeImage, TiffTagType.Short, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
		yield return tif(TiffTagID.SourceExposureTimesOfCompositeImage, TiffTagType.Undefined, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
		// Readings that can fall below zero use SRational. Examples are a Temperature of -5/1
		// degrees Celsius, a negative WaterDepth for a camera above the water surface, and a
		// negative elevation angle for a downward tilt. Humidity, pressure and acceleration use
		// unsigned Rational.
		yield return tie(TiffTagID.Temperature, TiffTagType.SRational, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
		yield return tie(TiffTagID.Humidity, TiffTagType.Rational, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
		yield return tie(TiffTagID.Pressure, TiffTagType.Rational, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
		yield return tie(TiffTagID.WaterDepth, TiffTagType.SRational, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
		yield return tie(TiffTagID.Acceleration, TiffTagType.Rational, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
		yield return tie(TiffTagID.CameraElevationAngle, TiffTagType.SRational, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
		// All four closing entries carry links: the unique ID to Identifier, lens make to
		// HardwareManufacturer, lens model to HardwareVersion and lens serial number to Hardware.
		yield return tie(TiffTagID.ImageUniqueId, PropertyAccessLevels.Full, new PropertyTag[] { Tags.PropertyType.Identifier });
		yield return tie(TiffTagID.LensMake, PropertyAccessLevels.Full, new PropertyTag[] { Tags.Tool.HardwareManufacturer });
		yield return tie(TiffTagID.LensModel, PropertyAccessLevels.Full, new PropertyTag[] { Tags.Tool.HardwareVersion });
		yield return tie(TiffTagID.LensSerialNumber, PropertyAccessLevels.Full, new PropertyTag[] { Tags.Tool.Hardware });
	}
}
