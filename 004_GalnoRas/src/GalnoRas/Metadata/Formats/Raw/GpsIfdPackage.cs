using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Raw
{
    /// <summary>
    /// Represents GPS metadata.
    /// </summary>
    [ComVisible(false)]
    public sealed class GpsIfdPackage : RawDictionaryBasePackage
    {
        /// <summary>
        /// Starts with no predefined descriptors, so only entries that are actually set are
        /// described.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            return new PropertyDescriptorCollection();
        }

        #region Properties

        /// <summary>
        /// Gets the versionID.
        /// </summary>
        public byte[] GPSVersionID
        {
            // Each getter and its setter must use the same literal key. If only one side is
            // renamed, the value is written under one name and read under another.
            get { return GetValue("GPSVersionID").ToArray<byte>(); }
        }

        internal void SetGpsVersionId(byte[] value)
        {
            // Every setter stores under the same key that the matching public getter reads.
            SetValue("GPSVersionID", (object)value);
        }

        /// <summary>
        /// Gets the north or south latitude.
        /// </summary>
        public string GPSLatitudeRef
        {
            get { return GetValue("GPSLatitudeRef").ToString(); }
        }

        internal void SetGpsLatitudeRef(string value)
        {
            SetValue("GPSLatitudeRef", (object)value);
        }

        /// <summary>
        /// Gets the latitude.
        /// </summary>
        public double[] GPSLatitude
        {
            // By the Exif convention this holds degrees, minutes and seconds. For example,
            // 48°51'30" is {48, 51, 30}.
            get { return GetValue("GPSLatitude").ToArray<double>(); }
        }

        internal void SetGpsLatitude(double[] value)
        {
            SetValue("GPSLatitude", (object)value);
        }

        /// <summary>
        /// Gets the east or west longitude.
        /// </summary>
        public string GPSLongitudeRef
        {
            get { return GetValue("GPSLongitudeRef").ToString(); }
        }

        internal void SetGpsLongitudeRef(string value)
        {
            SetValue("GPSLongitudeRef", (object)value);
        }

        /// <summary>
        /// Gets the longitude.
        /// </summary>
        public double[] GPSLongitude
        {
            get { return GetValue("GPSLongitude").ToArray<double>(); }
        }

        internal void SetGpsLongitude(double[] value)
        {
            SetValue("GPSLongitude", (object)value);
        }

        /// <summary>
        /// Gets the altitude reference.
        /// </summary>
        public byte GPSAltitudeRef
        {
            // The value is stored as a long and narrowed back to byte here. For example, 1 is
            // stored as 1L and read back as 1.
            get { return (byte)GetValue("GPSAltitudeRef").ToStruct<long>(0L); }
        }

        internal void SetGpsAltitudeRef(byte value)
        {
            // Widened to long so the getter's ToStruct<long> read matches the stored type.
            SetValue("GPSAltitudeRef", (object)(long)value);
        }

        /// <summary>
        /// Gets the altitude.
        /// </summary>
        public float GPSAltitude
        {
            // The stored value is read as a double and narrowed to float, so precision beyond
            // float is lost.
            get { return (float)GetValue("GPSAltitude").ToStruct<double>(0d); }
        }

        internal void SetGpsAltitude(float value)
        {
            SetValue("GPSAltitude", (object)value);
        }

        /// <summary>
        /// Gets the time (UTC 1) of GPS.
        /// </summary>
        public double[] GPSTimeStamp
        {
            // By the Exif convention this holds hours, minutes and seconds. For example, 14:05:30
            // is {14, 5, 30}.
            get { return GetValue("GPSTimeStamp").ToArray<double>(); }
        }

        internal void SetGpsTimeStamp(double[] value)
        {
            SetValue("GPSTimeStamp", (object)value);
        }

        /// <summary>
        /// Gets the Satellites used for measurement.
        /// </summary>
        public string GPSSatellites
        {
            get { return GetValue("GPSSatellites").ToString(); }
        }

        internal void SetGpsSatellites(string value)
        {
            SetValue("GPSSatellites", (object)value);
        }

        /// <summary>
        /// Gets the receiver status.
        /// </summary>
        public string GPSStatus
        {
            get { return GetValue("GPSStatus").ToString(); }
        }

        internal void SetGpsStatus(string value)
        {
            SetValue("GPSStatus", (object)value);
        }

        /// <summary>
        /// Gets measure mode.
        /// </summary>
        public string GPSMeasureMode
        {
            get { return GetValue("GPSMeasureMode").ToString(); }
        }

        internal void SetGpsMeasureMode(string value)
        {
            SetValue("GPSMeasureMode", (object)value);
        }

        /// <summary>
        /// Gets the measurement accuracy.
        /// </summary>
        public float GPSDOP
        {
            // Read as a double and narrowed to float, the same as the other float getters.
            get { return (float)GetValue("GPSDOP").ToStruct<double>(0d); }
        }

        internal void SetGpsDop(float value)
        {
            SetValue("GPSDOP", (object)value);
        }

        /// <summary>
        /// Gets the unit used to express the GPS receiver speed of movement.
        /// </summary>
        public string GPSSpeedRef
        {
            get { return GetValue("GPSSpeedRef").ToString(); }
        }

        internal void SetGpsSpeedRef(string value)
        {
            SetValue("GPSSpeedRef", (object)value);
        }

        /// <summary>
        /// Gets the speed of GPS receiver movement.
        /// </summary>
        public float GPSSpeed
        {
            get { return (float)GetValue("GPSSpeed").ToStruct<double>(0d); }
        }

        internal void SetGpsSpeed(float value)
        {
            SetValue("GPSSpeed", (object)value);
        }

        /// <summary>
        /// Gets the reference for direction of movement.
        /// </summary>
        public string GPSTrackRef
        {
            get { return GetValue("GPSTrackRef").ToString(); }
        }

        internal void SetGpsTrackRef(string value)
        {
            SetValue("GPSTrackRef", (object)value);
        }

        /// <summary>
        /// Gets the direction of GPS receiver movement
        /// </summary>
        public float GPSTrack
        {
            get { return (float)GetValue("GPSTrack").ToStruct<double>(0d); }
        }

        internal void SetGpsTrack(float value)
        {
            SetValue("GPSTrack", (object)value);
        }

        /// <summary>
        /// Gets the reference for direction of image.
        /// </summary>
        public string GPSImgDirectionRef
        {
            get { return GetValue("GPSImgDirectionRef").ToString(); }
        }

        internal void SetGpsImgDirectionRef(string value)
        {
            SetValue("GPSImgDirectionRef", (object)value);
        }

        /// <summary>
        /// Gets the direction of image when it was captured.
        /// </summary>
        public float GPSImgDirection
        {
            get { return (float)GetValue("GPSImgDirection").ToStruct<double>(0d); }
        }

        internal void SetGpsImgDirection(float value)
        {
            SetValue("GPSImgDirection", (object)value);
        }

        /// <summary>
        /// Gets the geodetic survey data used by the GPS receiver.
        /// </summary>
        public string GPSMapDatum
        {
            get { return GetValue("GPSMapDatum").ToString(); }
        }

        internal void SetGpsMapDatum(string value)
        {
            SetValue("GPSMapDatum", (object)value);
        }

        /// <summary>
        /// Gets the north or south of latitude of the destination point.
        /// </summary>
        public string GPSDestLatitudeRef
        {
            get { return GetValue("GPSDestLatitudeRef").ToString(); }
        }

        internal void SetGpsDestLatitudeRef(string value)
        {
            SetValue("GPSDestLatitudeRef", (object)value);
        }

        /// <summary>
        /// Gets the latitude of the destination point.
        /// </summary>
        public double[] GPSDestLatitude
        {
            get { return GetValue("GPSDestLatitude").ToArray<double>(); }
        }

        internal void SetGpsDestLatitude(double[] value)
        {
            SetValue("GPSDestLatitude", (object)value);
        }

        /// <summary>
        /// Gets the east or west of longitude of the destination point.
        /// </summary>
        public string GPSDestLongitudeRef
        {
            get { return GetValue("GPSDestLongitudeRef").ToString(); }
        }

        internal void SetGpsDestLongitudeRef(string value)
        {
            SetValue("GPSDestLongitudeRef", (object)value);
        }

        /// <summary>
        /// Gets the longitude of the destination point.
        /// </summary>
        public double[] GPSDestLongitude
        {
            get { return GetValue("GPSDestLongitude").ToArray<double>(); }
        }

        internal void SetGpsDestLongitude(double[] value)
        {
            SetValue("GPSDestLongitude", (object)value);
        }

        /// <summary>
        /// Gets the reference used for giving the bearing to the destination point.
        /// </summary>
        public string GPSDestBearingRef
        {
            get { return GetValue("GPSDestBearingRef").ToString(); }
        }

        internal void SetGpsDestBearingRef(string value)
        {
            SetValue("GPSDestBearingRef", (object)value);
        }

        /// <summary>
        /// Gets the bearing to the destination point.
        /// </summary>
        public float GPSDestBearing
        {
            get { return (float)GetValue("GPSDestBearing").ToStruct<double>(0d); }
        }

        internal void SetGpsDestBearing(float value)
        {
            SetValue("GPSDestBearing", (object)value);
        }

        /// <summary>
        /// Gets the unit used to express the distance to the destination point.
        /// </summary>
        public string GPSDestDistanceRef
        {
            get { return GetValue("GPSDestDistanceRef").ToString(); }
        }

        internal void SetGpsDestDistanceRef(string value)
        {
            SetValue("GPSDestDistanceRef", (object)value);
        }

        /// <summary>
        /// Gets the distance to the destination point.
        /// </summary>
        public float GPSDestDistance
        {
            get { return (float)GetValue("GPSDestDistance").ToStruct<double>(0d); }
        }

        internal void SetGpsDestDistance(float value)
        {
            SetValue("GPSDestDistance", (object)value);
        }

        /// <summary>
        ///Gets the name of the method used for location finding.
        /// </summary>
        public string GPSProcessingMethod
        {
            get { return GetValue("GPSProcessingMethod").ToString(); }
        }

        internal void SetGpsProcessingMethod(string value)
        {
            SetValue("GPSProcessingMethod", (object)value);
        }

        /// <summary>
        /// Gets the name of the GPS area.
        /// </summary>
        public ushort GPSAreaInformation
        {
            // Stored as a long and narrowed to ushort on read. For example, 2 is stored as 2L.
            get { return (ushort)GetValue("GPSAreaInformation").ToStruct<long>(0L); }
        }

        internal void SetGpsAreaInformation(ushort value)
        {
            // Widened to long to match the getter's ToStruct<long> read.
            SetValue("GPSAreaInformation", (object)(long)value);
        }

        /// <summary>
        /// Gets the GPS date.
        /// </summary>
        public string GPSDateStamp
        {
            get { return GetValue("GPSDateStamp").ToString(); }
        }

        internal void SetGpsDateStamp(string value)
        {
            SetValue("GPSDateStamp", (object)value);
        }

        /// <summary>
        /// Gets the differential correction.
        /// </summary>
        public ushort GPSDifferential
        {
            // Stored as a long and narrowed to ushort on read.
            get { return (ushort)GetValue("GPSDifferential").ToStruct<long>(0L); }
        }

        internal void SetGpsDifferential(ushort value)
        {
            // Widened to long to match the getter's ToStruct<long> read.
            SetValue("GPSDifferential", (object)(long)value);
        }

        /// <summary>
        /// Gets the horizontal positioning errors in meters.
        /// </summary>
        public float GPSHPositioningError
        {
            get { return (float)GetValue("GPSHPositioningError").ToStruct<double>(0d); }
        }

        internal void SetGpsHPositioningError(float value)
        {
            SetValue("GPSHPositioningError", (object)value);
        }
        #endregion
    }
}
