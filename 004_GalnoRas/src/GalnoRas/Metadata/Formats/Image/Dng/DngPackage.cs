/*
 * Holds properties of a Digital Negative raw image as named values in the CustomPackage base
 * store, each read by a public getter and written by an internal setter that use the same key.
 * Getters convert stored values back: uint values are kept as long, and floating values are read
 * as double and narrowed to float. FetchKnownPropertyDescriptors lists one descriptor per key with
 * its metadata type, access level and tags, so its names must stay in step with the keys the
 * accessors use.
 */
using System.Collections.Generic;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Tagging;

namespace GalnoRas.Metadata.Formats.Image.Dng
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Provide access to properties associated with a Digital negative image format.
    /// </summary>
    [ComVisible(false)]
    public sealed class DngPackage : CustomPackage
    {
        /// <summary>
        /// Gets a camera manufacturer
        /// </summary>
        public string? CameraManufacturer => this.GetValue(nameof(CameraManufacturer)).ToString();

        /// <summary>
        /// Stores the manufacturer under the key from nameof, so renaming the property also renames
        /// the stored key and the matching descriptor entry.
        /// </summary>
        internal void SetCameraManufacturer(string? value)
        {
            this.SetValue(nameof(CameraManufacturer), value);
        }

        /// <summary>
        /// Gets the overall number of colors
        /// </summary>
        public int ColorsCount => this.GetValue(nameof(ColorsCount)).ToStruct<int>();

        /// <summary>
        /// Stored as int, matching the getter's ToStruct&lt;int&gt; and the Integer descriptor
        /// type.
        /// </summary>
        internal void SetColorsCount(int value)
        {
            this.SetValue(nameof(ColorsCount), value);
        }

        /// <summary>
        /// Gets colors Description
        /// </summary>
        public string? Description => this.GetValue("ColorsDescription").ToString();

        /// <summary>
        /// Uses the key "ColorsDescription" rather than the property name; the getter and the
        /// descriptor list must keep using that same literal or the value will not be found.
        /// </summary>
        internal void SetDescription(string? value)
        {
            this.SetValue("ColorsDescription", value);
        }

        /// <summary>
        /// Gets the DNG version
        /// </summary>
        public uint DngVersion => (uint)this.GetValue(nameof(DngVersion)).ToStruct<long>();

        /// <summary>
        /// The uint is widened to long before storing because the getter reads a long and casts
        /// back; for example, 3000000000 stays 3000000000 as a long, while an int could not hold
        /// it.
        /// </summary>
        internal void SetDngVersion(uint value)
        {
            this.SetValue(nameof(DngVersion), (long)value);
        }

        /// <summary>
        /// Gets filters value
        /// </summary>
        public uint Filters => (uint)this.GetValue(nameof(Filters)).ToStruct<long>();

        /// <summary>
        /// Widened to long like the other uint setters, so any uint value fits without turning
        /// negative.
        /// </summary>
        internal void SetFilters(uint value)
        {
            this.SetValue(nameof(Filters), (long)value);
        }

        /// <summary>
        /// Gets foveon version
        /// </summary>
        public uint IsFoveon => (uint)this.GetValue(nameof(IsFoveon)).ToStruct<long>();

        /// <summary>
        /// Holds a uint, not a bool, so a version number can be kept; stored as long for the same
        /// round trip as DngVersion.
        /// </summary>
        internal void SetIsFoveon(uint value)
        {
            this.SetValue(nameof(IsFoveon), (long)value);
        }

        /// <summary>
        /// Gets a camera model
        /// </summary>
        public string? Model => this.GetValue(nameof(Model)).ToString();

        /// <summary>
        /// Camera model string stored under its own key, separate from CameraManufacturer.
        /// </summary>
        internal void SetModel(string? value)
        {
            this.SetValue(nameof(Model), value);
        }

        /// <summary>
        /// Gets a raw count
        /// </summary>
        public uint RawCount => (uint)this.GetValue(nameof(RawCount)).ToStruct<long>();

        /// <summary>
        /// Widened to long so the getter's ToStruct&lt;long&gt; followed by a uint cast returns the
        /// original count.
        /// </summary>
        internal void SetRawCount(uint value)
        {
            this.SetValue(nameof(RawCount), (long)value);
        }

        /// <summary>
        /// Gets a raw software name
        /// </summary>
        public string? Software => this.GetValue(nameof(Software)).ToString();

        /// <summary>
        /// Stored under the key "Software", which the descriptor list also uses.
        /// </summary>
        internal void SetSoftware(string? value)
        {
            this.SetValue(nameof(Software), value);
        }

        /// <summary>
        /// Gets a CFA Type
        /// </summary>
        public string[] TranslationCfaDng => this.GetValue(nameof(TranslationCfaDng)).ToArray<string>();

        /// <summary>
        /// Stores the whole array under one key; the descriptor declares it as a StringArray.
        /// </summary>
        internal void SetTranslationCfaDng(string[]? value)
        {
            this.SetValue(nameof(TranslationCfaDng), value);
        }

        /// <summary>
        /// Gets the camera Aperture
        /// </summary>
        public float Aperture => (float)this.GetValue(nameof(Aperture)).ToStruct<double>();

        /// <summary>
        /// The float is stored as passed, while the getter reads it as a double and casts to float,
        /// and the descriptor declares the type Double.
        /// </summary>
        internal void SetAperture(float value)
        {
            this.SetValue(nameof(Aperture), value);
        }

        /// <summary>
        /// Gets the artist
        /// </summary>
        public string? Artist => this.GetValue(nameof(Artist)).ToString();

        /// <summary>
        /// Artist is the only property whose descriptor carries the person artist tag.
        /// </summary>
        internal void SetArtist(string? value)
        {
            this.SetValue(nameof(Artist), value);
        }

        /// <summary>
        /// Gets the focal length
        /// </summary>
        public float FocalLength => (float)this.GetValue(nameof(FocalLength)).ToStruct<double>();

        /// <summary>
        /// Follows the same float-in, double-out pattern as SetAperture.
        /// </summary>
        internal void SetFocalLength(float value)
        {
            this.SetValue(nameof(FocalLength), value);
        }

        /// <summary>
        /// Gets the GPS data
        /// </summary>
        public uint[] GpsData => this.GetValue(nameof(GpsData)).ToArray<uint>();

        /// <summary>
        /// GPS values are kept as one uint array under a single key and tagged as a location
        /// property in the descriptor list.
        /// </summary>
        internal void SetGpsData(uint[]? value)
        {
            this.SetValue(nameof(GpsData), value);
        }

        /// <summary>
        /// Gets the ISO Speed
        /// </summary>
        public float IsoSpeed => (float)this.GetValue(nameof(IsoSpeed)).ToStruct<double>();

        /// <summary>
        /// Follows the same float-in, double-out pattern as SetAperture.
        /// </summary>
        internal void SetIsoSpeed(float value)
        {
            this.SetValue(nameof(IsoSpeed), value);
        }

        /// <summary>
        /// Gets the shot order
        /// </summary>
        public uint ShotOrder => (uint)this.GetValue(nameof(ShotOrder)).ToStruct<long>();

        /// <summary>
        /// Widened to long to match the getter, which reads a long and casts back to uint.
        /// </summary>
        internal void SetShotOrder(uint value)
        {
            this.SetValue(nameof(ShotOrder), (long)value);
        }

        /// <summary>
        /// Gets the shutter speed
        /// </summary>
        public float ShutterSpeed => (float)this.GetValue(nameof(ShutterSpeed)).ToStruct<double>();

        /// <summary>
        /// Follows the same float-in, double-out pattern as SetAperture.
        /// </summary>
        internal void SetShutterSpeed(float value)
        {
            this.SetValue(nameof(ShutterSpeed), value);
        }

        /// <summary>
        /// Gets the time stamp
        /// </summary>
        public long Timestamp => this.GetValue(nameof(Timestamp)).ToStruct<long>();

        /// <summary>
        /// Stored as long with no conversion, matching the getter and the Long descriptor type.
        /// </summary>
        internal void SetTimestamp(long value)
        {
            this.SetValue(nameof(Timestamp), value);
        }

        /// <summary>
        /// Yields 18 descriptors, one for each property in this class, all with full access; the
        /// Color, Location, Content.Description and Person.Artist tags mark some of them for
        /// grouping.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            yield return new PropertyDescriptor(nameof(Artist), MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Person.Artist);
            yield return new PropertyDescriptor(nameof(Aperture), MetadataPropertyType.Double, PropertyAccessLevels.Full);
            yield return new PropertyDescriptor(nameof(CameraManufacturer), MetadataPropertyType.String, PropertyAccessLevels.Full);
            yield return new PropertyDescriptor(nameof(ColorsCount), MetadataPropertyType.Integer, PropertyAccessLevels.Full, Tags.PropertyType.Color);
            // This entry is the only one with two tags, description and color, and it uses the
            // literal key that SetDescription writes.
            yield return new PropertyDescriptor("ColorsDescription", MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.Content.Description, Tags.PropertyType.Color);
            yield return new PropertyDescriptor(nameof(DngVersion), MetadataPropertyType.Integer, PropertyAccessLevels.Full);
            yield return new PropertyDescriptor(nameof(Filters), MetadataPropertyType.Integer, PropertyAccessLevels.Full);
            yield return new PropertyDescriptor(nameof(FocalLength), MetadataPropertyType.Double, PropertyAccessLevels.Full);
            // Declared as IntegerArray to match the uint array held under GpsData.
            yield return new PropertyDescriptor(nameof(GpsData), MetadataPropertyType.IntegerArray, PropertyAccessLevels.Full, Tags.PropertyType.Location);
            yield return new PropertyDescriptor(nameof(IsFoveon), MetadataPropertyType.Integer, PropertyAccessLevels.Full);
            yield return new PropertyDescriptor(nameof(IsoSpeed), MetadataPropertyType.Double, PropertyAccessLevels.Full);
            yield return new PropertyDescriptor(nameof(Model), MetadataPropertyType.String, PropertyAccessLevels.Full);
            yield return new PropertyDescriptor(nameof(RawCount), MetadataPropertyType.Integer, PropertyAccessLevels.Full);
            yield return new PropertyDescriptor(nameof(ShotOrder), MetadataPropertyType.Integer, PropertyAccessLevels.Full);
            yield return new PropertyDescriptor(nameof(ShutterSpeed), MetadataPropertyType.Double, PropertyAccessLevels.Full);
            yield return new PropertyDescriptor(nameof(Software), MetadataPropertyType.String, PropertyAccessLevels.Full);
            yield return new PropertyDescriptor(nameof(Timestamp), MetadataPropertyType.Long, PropertyAccessLevels.Full);
            yield return new PropertyDescriptor(nameof(TranslationCfaDng), MetadataPropertyType.StringArray, PropertyAccessLevels.Full);
        }
    }
}
#nullable disable
