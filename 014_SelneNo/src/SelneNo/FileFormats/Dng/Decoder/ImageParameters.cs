/*
 * Holds the values a DNG decode reports about an image: a version, camera and software strings,
 * counts, a filters value, XMP text and a string array. Each value sits in a private field with a
 * public read-only property, and has an internal setter, so only code in this assembly can fill
 * the object. Newtonsoft.Json reads and writes the private fields directly, so a serialized object
 * can be read back even though it has no public setters.
 */
using Newtonsoft.Json;

namespace SelneNo.FileFormats.Dng.Decoder
{
    /// <summary>
    /// In opt-in mode only members marked JsonProperty are serialized, and the properties below
    /// carry no mark, so each value appears once, by default under its field name such as
    /// dngVersion.
    /// </summary>
    [JsonObject(memberSerialization: MemberSerialization.OptIn)]
    public class ImageParameters
    {
        [JsonProperty]
        private uint dngVersion;

        public uint DngVersion
        {
            get { return dngVersion; }
        }

        internal void SetDngVersion(uint dngVersion)
        {
            this.dngVersion = dngVersion;
        }

        [JsonProperty]
        private string description;

        public string Description
        {
            get { return description; }
        }

        internal void SetDescription(string description)
        {
            this.description = description;
        }

        [JsonProperty]
        private string model;

        public string Model
        {
            get { return model; }
        }

        internal void SetModel(string model)
        {
            this.model = model;
        }

        [JsonProperty]
        private string cameraManufacturer;

        public string CameraManufacturer
        {
            get { return cameraManufacturer; }
        }

        internal void SetCameraManufacturer(string cameraManufacturer)
        {
            this.cameraManufacturer = cameraManufacturer;
        }

        [JsonProperty]
        private uint isFoveon;

        public uint IsFoveon
        {
            get { return isFoveon; }
        }

        internal void SetIsFoveon(uint isFoveon)
        {
            this.isFoveon = isFoveon;
        }

        [JsonProperty]
        private string software;

        public string Software
        {
            get { return software; }
        }

        internal void SetSoftware(string software)
        {
            this.software = software;
        }

        [JsonProperty]
        private uint rawCount;

        public uint RawCount
        {
            get { return rawCount; }
        }

        internal void SetRawCount(uint rawCount)
        {
            this.rawCount = rawCount;
        }
        
        [JsonProperty]
        private uint filters;

        public uint Filters
        {
            get { return filters; }
        }

        internal void SetFilters(uint filters)
        {
            this.filters = filters;
        }
        
        [JsonProperty]
        private int colorsCount;
        
        public int ColorsCount => colorsCount;

        internal void SetColorsCount(int colorsCount)
        {
            this.colorsCount = colorsCount;
        }

        [JsonProperty]
        private string xmpData;

        public string XmpData
        {
            get { return xmpData; }
        }

        internal void SetXmpData(string xmpData)
        {
            this.xmpData = xmpData;
        }

        [JsonProperty]
        private string[] translationCfaDng;

        /// <summary>
        /// Returns the stored array itself rather than a copy, so changing its elements through
        /// this property changes the values held here.
        /// </summary>
        public string[] TranslationCfaDng
        {
            get { return translationCfaDng; }
        }

        internal void SetTranslationCfaDng(string[] translationCfaDng)
        {
            // Keeps the caller's array reference, so later changes the caller makes to that array
            // also show up here.
            this.translationCfaDng = translationCfaDng;
        }

        [JsonProperty]
        private uint xmpLength;

        /// <summary>
        /// Unlike the other values, the XMP length has no public property, yet its field is still
        /// marked for JSON and so is serialized.
        /// </summary>
        internal uint GetXmpLength()
        {
            return xmpLength;
        }

        internal void SetXmpLength(uint xmpLength)
        {
            this.xmpLength = xmpLength;
        }
    }
}
