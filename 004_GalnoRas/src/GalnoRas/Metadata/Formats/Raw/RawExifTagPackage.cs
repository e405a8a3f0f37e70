using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Raw.Cr2;

namespace GalnoRas.Metadata.Formats.Raw
{
    /// <summary>
    /// Represents a package that contains Exif related tags.
    /// </summary>
    [ComVisible(false)]
    public abstract class RawExifTagPackage : RawDictionaryBasePackage
    {
        /// <summary>
        /// Dictionary key for the maker note package. The public getter and SetRawMakerNotePackage
        /// both read this field when they run, so it must hold the same key when the value is
        /// stored and when it is read back. Otherwise the getter looks in a different slot.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string makerNoteKey;

        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            // A new ExifDescriptorProvider is built on every call, so no provider instance is
            // shared between callers.
            return new ExifDescriptorProvider();
        }

        /// <summary>
        /// Gets maker note tag value.
        /// </summary>
        public virtual RawMakerNotePackage RawMakerNotePackage { get { return GetValue(makerNoteKey).ToClass<Cr2MakerNotePackage>(); } }

        /// <summary>
        /// Stores whatever RawMakerNotePackage it is given, but the public getter reads the slot
        /// back through ToClass&lt;Cr2MakerNotePackage&gt;. Both members are virtual. A subclass
        /// that stores a different maker note type should override them together so that writing
        /// and reading agree on both key and type.
        /// </summary>
        internal virtual void SetRawMakerNotePackage(RawMakerNotePackage value) { SetValue(makerNoteKey, value); }

        /// <summary>
        /// Gets InteroperabilityIFDPointer tag related package.
        /// </summary>
        public InteroperabilityIFDPointerPackage InteroperabilityIFDPointerPackage { get { return GetValue("InteroperabilityIFDPointerPackage").ToClass<InteroperabilityIFDPointerPackage>(); } }

        /// <summary>
        /// Kept under its own key, apart from the "InteroperabilityIFDPointer" slot that holds the
        /// pointer as a long, so setting one never replaces the other.
        /// </summary>
        internal void SetInteroperabilityIFDPointerPackage(InteroperabilityIFDPointerPackage value) { SetValue("InteroperabilityIFDPointerPackage", value); }

        /// <summary>
        /// Gets InteroperabilityIFDPointer tag value.
        /// </summary>
        public long InteroperabilityIFDPointer { get { return GetValue("InteroperabilityIFDPointer").ToStruct<long>(0L); } }

        /// <summary>
        /// Stored as a long to match the getter's ToStruct&lt;long&gt;. Neither side narrows the
        /// value, so any long survives the round trip.
        /// </summary>
        internal void SetInteroperabilityIFDPointer(long value) { SetValue("InteroperabilityIFDPointer", value); }

        /// <summary>
        /// Gets ExposureTime tag value.
        /// </summary>
        public float ExposureTime { get { return (float)GetValue("ExposureTime").ToStruct<double>(0d); } }

        /// <summary>
        /// Float tags are stored as float, but their getters read them through
        /// ToStruct&lt;double&gt; and narrow back to float. Every float is exactly representable as
        /// a double, so a widened value narrows back unchanged: 0.004f stored comes back as 0.004f.
        /// </summary>
        internal void SetExposureTime(float value) { SetValue("ExposureTime", value); }

        /// <summary>
        /// Gets FNumber tag value.
        /// </summary>
        public float FNumber { get { return (float)GetValue("FNumber").ToStruct<double>(0d); } }

        internal void SetFNumber(float value) { SetValue("FNumber", value); }

        /// <summary>
        /// Gets ExposureProgram tag value.
        /// </summary>
        public ushort ExposureProgram { get { return (ushort)GetValue("ExposureProgram").ToStruct<long>(0L); } }

        /// <summary>
        /// Ushort tags are widened to long before storing because the getter reads them with
        /// ToStruct&lt;long&gt; and then casts to ushort. In an unchecked context that cast keeps
        /// only the low 16 bits, so a slot holding 70000 would read as 4464. Values written through
        /// this setter are always 0 to 65535 and read back exactly.
        /// </summary>
        internal void SetExposureProgram(ushort value) { SetValue("ExposureProgram", (long)value); }

        /// <summary>
        /// Gets SpectralSensitivity tag value.
        /// </summary>
        public string SpectralSensitivity { get { return GetValue("SpectralSensitivity").ToString(); } }

        /// <summary>
        /// Stored as the string itself. The getter calls ToString on what it reads, which for a
        /// string returns the same text.
        /// </summary>
        internal void SetSpectralSensitivity(string value) { SetValue("SpectralSensitivity", value); }

        /// <summary>
        /// Gets PhotographicSensitivity tag value.
        /// </summary>
        public ushort PhotographicSensitivity { get { return (ushort)GetValue("PhotographicSensitivity").ToStruct<long>(0L); } }

        internal void SetPhotographicSensitivity(ushort value) { SetValue("PhotographicSensitivity", (long)value); }

        /// <summary>
        /// Gets OECF tag value.
        /// </summary>
        public byte[] OECF { get { return GetValue("OECF").ToArray<byte>(); } }

        /// <summary>
        /// Byte-array tags are stored as the array passed in, and the getter reads them with
        /// ToArray&lt;byte&gt;. The stored element type has to stay byte for the two sides to
        /// match.
        /// </summary>
        internal void SetOECF(byte[] value) { SetValue("OECF", value); }

        /// <summary>
        /// Gets SensitivityType tag value.
        /// </summary>
        public ushort SensitivityType { get { return (ushort)GetValue("SensitivityType").ToStruct<long>(0L); } }

        internal void SetSensitivityType(ushort value) { SetValue("SensitivityType", (long)value); }

        /// <summary>
        /// Gets StandardOutputSensitivity tag value.
        /// </summary>
        public long StandardOutputSensitivity { get { return GetValue("StandardOutputSensitivity").ToStruct<long>(0L); } }

        internal void SetStandardOutputSensitivity(long value) { SetValue("StandardOutputSensitivity", value); }

        /// <summary>
        /// Gets RecommendedExposureIndex tag value.
        /// </summary>
        public long RecommendedExposureIndex { get { return GetValue("RecommendedExposureIndex").ToStruct<long>(0L); } }

        internal void SetRecommendedExposureIndex(long value) { SetValue("RecommendedExposureIndex", value); }

        /// <summary>
        /// Gets ISOSpeed tag value.
        /// </summary>
        public long ISOSpeed { get { return GetValue("ISOSpeed").ToStruct<long>(0L); } }

        internal void SetISOSpeed(long value) { SetValue("ISOSpeed", value); }

        /// <summary>
        /// Gets ISOSpeedLatitudeyyy tag value.
        /// </summary>
        public long ISOSpeedLatitudeyyy { get { return GetValue("ISOSpeedLatitudeyyy").ToStruct<long>(0L); } }

        internal void SetISOSpeedLatitudeyyy(long value) { SetValue("ISOSpeedLatitudeyyy", value); }

        /// <summary>
        /// Gets ISOSpeedLatitudezzz tag value.
        /// </summary>
        public long ISOSpeedLatitudezzz { get { return GetValue("ISOSpeedLatitudezzz").ToStruct<long>(0L); } }

        internal void SetISOSpeedLatitudezzz(long value) { SetValue("ISOSpeedLatitudezzz", value); }

        /// <summary>
        /// Gets ExifVersion tag value.
        /// </summary>
        public byte[] ExifVersion { get { return GetValue("ExifVersion").ToArray<byte>(); } }

        internal void SetExifVersion(byte[] value) { SetValue("ExifVersion", value); }

        /// <summary>
        /// Gets DateTimeOriginal tag value.
        /// </summary>
        public string DateTimeOriginal { get { return GetValue("DateTimeOriginal").ToString(); } }

        /// <summary>
        /// Exif date strings are kept as text and not parsed. This setter applies no format check,
        /// so any string is accepted.
        /// </summary>
        internal void SetDateTimeOriginal(string value) { SetValue("DateTimeOriginal", value); }

        /// <summary>
        /// Gets DateTimeDigitized tag value.
        /// </summary>
        public string DateTimeDigitized { get { return GetValue("DateTimeDigitized").ToString(); } }

        internal void SetDateTimeDigitized(string value) { SetValue("DateTimeDigitized", value); }

        /// <summary>
        /// Gets OffsetTime tag value.
        /// </summary>
        public string OffsetTime { get { return GetValue("OffsetTime").ToString(); } }

        internal void SetOffsetTime(string value) { SetValue("OffsetTime", value); }

        /// <summary>
        /// Gets OffsetTimeOriginal tag value.
        /// </summary>
        public string OffsetTimeOriginal { get { return GetValue("OffsetTimeOriginal").ToString(); } }

        internal void SetOffsetTimeOriginal(string value) { SetValue("OffsetTimeOriginal", value); }

        /// <summary>
        /// Gets OffsetTimeDigitized tag value.
        /// </summary>
        public string OffsetTimeDigitized { get { return GetValue("OffsetTimeDigitized").ToString(); } }

        internal void SetOffsetTimeDigitized(string value) { SetValue("OffsetTimeDigitized", value); }

        /// <summary>
        /// Gets ComponentsConfiguration tag value.
        /// </summary>
        public byte[] ComponentsConfiguration { get { return GetValue("ComponentsConfiguration").ToArray<byte>(); } }

        internal void SetComponentsConfiguration(byte[] value) { SetValue("ComponentsConfiguration", value); }

        /// <summary>
        /// Gets ShutterSpeedValue tag value.
        /// </summary>
        public float ShutterSpeedValue { get { return (float)GetValue("ShutterSpeedValue").ToStruct<double>(0d); } }

        internal void SetShutterSpeedValue(float value) { SetValue("ShutterSpeedValue", value); }

        /// <summary>
        /// Gets ApertureValue tag value.
        /// </summary>
        public float ApertureValue { get { return (float)GetValue("ApertureValue").ToStruct<double>(0d); } }

        internal void SetApertureValue(float value) { SetValue("ApertureValue", value); }

        /// <summary>
        /// Gets BrightnessValue tag value.
        /// </summary>
        public float BrightnessValue { get { return (float)GetValue("BrightnessValue").ToStruct<double>(0d); } }

        /// <summary>
        /// Stored as float, so a negative value such as -1.5 is kept. None of the ushort-typed tags
        /// in this package can carry a sign.
        /// </summary>
        internal void SetBrightnessValue(float value) { SetValue("BrightnessValue", value); }

        /// <summary>
        /// Gets ExposureBiasValue tag value.
        /// </summary>
        public float ExposureBiasValue { get { return (float)GetValue("ExposureBiasValue").ToStruct<double>(0d); } }

        /// <summary>
        /// Signed like BrightnessValue; a bias of -0.7 is stored and read back as the same float.
        /// </summary>
        internal void SetExposureBiasValue(float value) { SetValue("ExposureBiasValue", value); }

        /// <summary>
        /// Gets MaxApertureValue tag value.
        /// </summary>
        public float MaxApertureValue { get { return (float)GetValue("MaxApertureValue").ToStruct<double>(0d); } }

        internal void SetMaxApertureValue(float value) { SetValue("MaxApertureValue", value); }

        /// <summary>
        /// Gets SubjectDistance tag value.
        /// </summary>
        public float SubjectDistance { get { return (float)GetValue("SubjectDistance").ToStruct<double>(0d); } }

        internal void SetSubjectDistance(float value) { SetValue("SubjectDistance", value); }

        /// <summary>
        /// Gets MeteringMode tag value.
        /// </summary>
        public ushort MeteringMode { get { return (ushort)GetValue("MeteringMode").ToStruct<long>(0L); } }

        internal void SetMeteringMode(ushort value) { SetValue("MeteringMode", (long)value); }

        /// <summary>
        /// Gets LightSource tag value.
        /// </summary>
        public ushort LightSource { get { return (ushort)GetValue("LightSource").ToStruct<long>(0L); } }

        internal void SetLightSource(ushort value) { SetValue("LightSource", (long)value); }

        /// <summary>
        /// Gets Flash tag value.
        /// </summary>
        public ushort Flash { get { return (ushort)GetValue("Flash").ToStruct<long>(0L); } }

        internal void SetFlash(ushort value) { SetValue("Flash", (long)value); }

        /// <summary>
        /// Gets FocalLength tag value.
        /// </summary>
        public float FocalLength { get { return (float)GetValue("FocalLength").ToStruct<double>(0d); } }

        internal void SetFocalLength(float value) { SetValue("FocalLength", value); }

        /// <summary>
        /// Gets SubjectArea tag value.
        /// </summary>
        public ushort SubjectArea { get { return (ushort)GetValue("SubjectArea").ToStruct<long>(0L); } }

        internal void SetSubjectArea(ushort value) { SetValue("SubjectArea", (long)value); }

        /// <summary>
        /// Gets UserComment tag value.
        /// </summary>
        public byte[] UserComment { get { return GetValue("UserComment").ToArray<byte>(); } }

        internal void SetUserComment(byte[] value) { SetValue("UserComment", value); }

        /// <summary>
        /// Gets SubSecTime tag value.
        /// </summary>
        public string SubSecTime { get { return GetValue("SubSecTime").ToString(); } }

        internal void SetSubSecTime(string value) { SetValue("SubSecTime", value); }

        /// <summary>
        /// Gets SubSecTimeOriginal tag value.
        /// </summary>
        public string SubSecTimeOriginal { get { return GetValue("SubSecTimeOriginal").ToString(); } }

        internal void SetSubSecTimeOriginal(string value) { SetValue("SubSecTimeOriginal", value); }

        /// <summary>
        /// Gets SubSecTimeDigitized tag value.
        /// </summary>
        public string SubSecTimeDigitized { get { return GetValue("SubSecTimeDigitized").ToString(); } }

        internal void SetSubSecTimeDigitized(string value) { SetValue("SubSecTimeDigitized", value); }

        /// <summary>
        /// Gets Temperature tag value.
        /// </summary>
        public float Temperature { get { return (float)GetValue("Temperature").ToStruct<double>(0d); } }

        internal void SetTemperature(float value) { SetValue("Temperature", value); }

        /// <summary>
        /// Gets Humidity tag value.
        /// </summary>
        public float Humidity { get { return (float)GetValue("Humidity").ToStruct<double>(0d); } }

        internal void SetHumidity(float value) { SetValue("Humidity", value); }

        /// <summary>
        /// Gets Pressure tag value.
        /// </summary>
        public float Pressure { get { return (float)GetValue("Pressure").ToStruct<double>(0d); } }

        internal void SetPressure(float value) { SetValue("Pressure", value); }

        /// <summary>
        /// Gets WaterDepth tag value.
        /// </summary>
        public float WaterDepth { get { return (float)GetValue("WaterDepth").ToStruct<double>(0d); } }

        internal void SetWaterDepth(float value) { SetValue("WaterDepth", value); }

        /// <summary>
        /// Gets Acceleration tag value.
        /// </summary>
        public float Acceleration { get { return (float)GetValue("Acceleration").ToStruct<double>(0d); } }

        internal void SetAcceleration(float value) { SetValue("Acceleration", value); }

        /// <summary>
        /// Gets CameraElevationAngle tag value.
        /// </summary>
        public float CameraElevationAngle { get { return (float)GetValue("CameraElevationAngle").ToStruct<double>(0d); } }

        internal void SetCameraElevationAngle(float value) { SetValue("CameraElevationAngle", value); }

        /// <summary>
        /// Gets FlashpixVersion tag value.
        /// </summary>
        public byte[] FlashpixVersion { get { return GetValue("FlashpixVersion").ToArray<byte>(); } }

        internal void SetFlashpixVersion(byte[] value) { SetValue("FlashpixVersion", value); }

        /// <summary>
        /// Gets ColorSpace tag value.
        /// </summary>
        public ushort ColorSpace { get { return (ushort)GetValue("ColorSpace").ToStruct<long>(0L); } }

        internal void SetColorSpace(ushort value) { SetValue("ColorSpace", (long)value); }

        /// <summary>
        /// Gets PixelXDimension tag value.
        /// </summary>
        public long PixelXDimension { get { return (long)(ushort)GetValue("PixelXDimension").ToStruct<long>(0L); } }

        /// <summary>
        /// The setter takes a long, but the getter narrows through ushort before widening again.
        /// Only values from 0 to 65535 read back unchanged; a stored 70000 would read as 4464. Keep
        /// values within that range.
        /// </summary>
        internal void SetPixelXDimension(long value) { SetValue("PixelXDimension", value); }

        /// <summary>
        /// Gets PixelYDimension tag value.
        /// </summary>
        public long PixelYDimension { get { return (long)(ushort)GetValue("PixelYDimension").ToStruct<long>(0L); } }

        /// <summary>
        /// Same 0 to 65535 read-back range as PixelXDimension, because the getter narrows through
        /// ushort in the same way.
        /// </summary>
        internal void SetPixelYDimension(long value) { SetValue("PixelYDimension", value); }

        /// <summary>
        /// Gets RelatedSoundFile tag value.
        /// </summary>
        public string RelatedSoundFile { get { return GetValue("RelatedSoundFile").ToString(); } }

        internal void SetRelatedSoundFile(string value) { SetValue("RelatedSoundFile", value); }

        /// <summary>
        /// Gets FlashEnergy tag value.
        /// </summary>
        public float FlashEnergy { get { return (float)GetValue("FlashEnergy").ToStruct<double>(0d); } }

        internal void SetFlashEnergy(float value) { SetValue("FlashEnergy", value); }

        /// <summary>
        /// Gets SpatialFrequencyResponse tag value.
        /// </summary>
        public byte[] SpatialFrequencyResponse { get { return GetValue("SpatialFrequencyResponse").ToArray<byte>(); } }

        internal void SetSpatialFrequencyResponse(byte[] value) { SetValue("SpatialFrequencyResponse", value); }

        /// <summary>
        /// Gets FocalPlaneXResolution tag value.
        /// </summary>
        public float FocalPlaneXResolution { get { return (float)GetValue("FocalPlaneXResolution").ToStruct<double>(0d); } }

        internal void SetFocalPlaneXResolution(float value) { SetValue("FocalPlaneXResolution", value); }

        /// <summary>
        /// Gets FocalPlaneYResolution tag value.
        /// </summary>
        public float FocalPlaneYResolution { get { return (float)GetValue("FocalPlaneYResolution").ToStruct<double>(0d); } }

        internal void SetFocalPlaneYResolution(float value) { SetValue("FocalPlaneYResolution", value); }

        /// <summary>
        /// Gets FocalPlaneResolutionUnit tag value.
        /// </summary>
        public ushort FocalPlaneResolutionUnit { get { return (ushort)GetValue("FocalPlaneResolutionUnit").ToStruct<long>(0L); } }

        internal void SetFocalPlaneResolutionUnit(ushort value) { SetValue("FocalPlaneResolutionUnit", (long)value); }

        /// <summary>
        /// Gets SubjectLocation tag value.
        /// </summary>
        public ushort SubjectLocation { get { return (ushort)GetValue("SubjectLocation").ToStruct<long>(0L); } }

        internal void SetSubjectLocation(ushort value) { SetValue("SubjectLocation", (long)value); }

        /// <summary>
        /// Gets ExposureIndex tag value.
        /// </summary>
        public float ExposureIndex { get { return (float)GetValue("ExposureIndex").ToStruct<double>(0d); } }

        internal void SetExposureIndex(float value) { SetValue("ExposureIndex", value); }

        /// <summary>
        /// Gets SensingMethod tag value.
        /// </summary>
        public ushort SensingMethod { get { return (ushort)GetValue("SensingMethod").ToStruct<long>(0L); } }

        internal void SetSensingMethod(ushort value) { SetValue("SensingMethod", (long)value); }

        /// <summary>
        /// Gets FileSource tag value.
        /// </summary>
        public byte[] FileSource { get { return GetValue("FileSource").ToArray<byte>(); } }

        internal void SetFileSource(byte[] value) { SetValue("FileSource", value); }

        /// <summary>
        /// Gets SceneType tag value.
        /// </summary>
        public byte[] SceneType { get { return GetValue("SceneType").ToArray<byte>(); } }

        internal void SetSceneType(byte[] value) { SetValue("SceneType", value); }

        /// <summary>
        /// Gets CFAPattern tag value.
        /// </summary>
        public byte[] CFAPattern { get { return GetValue("CFAPattern").ToArray<byte>(); } }

        internal void SetCFAPattern(byte[] value) { SetValue("CFAPattern", value); }

        /// <summary>
        /// Gets CustomRendered tag value.
        /// </summary>
        public ushort CustomRendered { get { return (ushort)GetValue("CustomRendered").ToStruct<long>(0L); } }

        internal void SetCustomRendered(ushort value) { SetValue("CustomRendered", (long)value); }

        /// <summary>
        /// Gets ExposureMode tag value.
        /// </summary>
        public ushort ExposureMode { get { return (ushort)GetValue("ExposureMode").ToStruct<long>(0L); } }

        internal void SetExposureMode(ushort value) { SetValue("ExposureMode", (long)value); }

        /// <summary>
        /// Gets WhiteBalance tag value.
        /// </summary>
        public ushort WhiteBalance { get { return (ushort)GetValue("WhiteBalance").ToStruct<long>(0L); } }

        internal void SetWhiteBalance(ushort value) { SetValue("WhiteBalance", (long)value); }

        /// <summary>
        /// Gets DigitalZoomRatio tag value.
        /// </summary>
        public float DigitalZoomRatio { get { return (float)GetValue("DigitalZoomRatio").ToStruct<double>(0d); } }

        internal void SetDigitalZoomRatio(float value) { SetValue("DigitalZoomRatio", value); }

        /// <summary>
        /// Gets FocalLengthIn35mmFilm tag value.
        /// </summary>
        public ushort FocalLengthIn35mmFilm { get { return (ushort)GetValue("FocalLengthIn35mmFilm").ToStruct<long>(0L); } }

        internal void SetFocalLengthIn35mmFilm(ushort value) { SetValue("FocalLengthIn35mmFilm", (long)value); }

        /// <summary>
        /// Gets SceneCaptureType tag value.
        /// </summary>
        public ushort SceneCaptureType { get { return (ushort)GetValue("SceneCaptureType").ToStruct<long>(0L); } }

        internal void SetSceneCaptureType(ushort value) { SetValue("SceneCaptureType", (long)value); }

        /// <summary>
        /// Gets GainControl tag value.
        /// </summary>
        public float GainControl { get { return (float)GetValue("GainControl").ToStruct<double>(0d); } }

        internal void SetGainControl(float value) { SetValue("GainControl", value); }

        /// <summary>
        /// Gets Contrast tag value.
        /// </summary>
        public ushort Contrast { get { return (ushort)GetValue("Contrast").ToStruct<long>(0L); } }

        internal void SetContrast(ushort value) { SetValue("Contrast", (long)value); }

        /// <summary>
        /// Gets Saturation tag value.
        /// </summary>
        public ushort Saturation { get { return (ushort)GetValue("Saturation").ToStruct<long>(0L); } }

        internal void SetSaturation(ushort value) { SetValue("Saturation", (long)value); }

        /// <summary>
        /// Gets Sharpness tag value.
        /// </summary>
        public ushort Sharpness { get { return (ushort)GetValue("Sharpness").ToStruct<long>(0L); } }

        internal void SetSharpness(ushort value) { SetValue("Sharpness", (long)value); }

        /// <summary>
        /// Gets DeviceSettingDescription tag value.
        /// </summary>
        public byte[] DeviceSettingDescription { get { return GetValue("DeviceSettingDescription").ToArray<byte>(); } }

        internal void SetDeviceSettingDescription(byte[] value) { SetValue("DeviceSettingDescription", value); }

        /// <summary>
        /// Gets SubjectDistanceRange tag value.
        /// </summary>
        public ushort SubjectDistanceRange { get { return (ushort)GetValue("SubjectDistanceRange").ToStruct<long>(0L); } }

        internal void SetSubjectDistanceRange(ushort value) { SetValue("SubjectDistanceRange", (long)value); }

        /// <summary>
        /// Gets ImageUniqueID tag value.
        /// </summary>
        public string ImageUniqueID { get { return GetValue("ImageUniqueID").ToString(); } }

        internal void SetImageUniqueID(string value) { SetValue("ImageUniqueID", value); }

        /// <summary>
        /// Gets CameraOwnerName tag value.
        /// </summary>
        public string CameraOwnerName { get { return GetValue("CameraOwnerName").ToString(); } }

        internal void SetCameraOwnerName(string value) { SetValue("CameraOwnerName", value); }

        /// <summary>
        /// Gets BodySerialNumber tag value.
        /// </summary>
        public string BodySerialNumber { get { return GetValue("BodySerialNumber").ToString(); } }

        internal void SetBodySerialNumber(string value) { SetValue("BodySerialNumber", value); }

        /// <summary>
        /// Gets LensSpecification tag value.
        /// </summary>
        public double[] LensSpecification { get { return GetValue("LensSpecification").ToArray<double>(); } }

        /// <summary>
        /// Stored as a double array and read with ToArray&lt;double&gt;, so the element type must
        /// stay double for the getter to match.
        /// </summary>
        internal void SetLensSpecification(double[] value) { SetValue("LensSpecification", value); }

        /// <summary>
        /// Gets LensModel tag value.
        /// </summary>
        public string LensModel { get { return GetValue("LensModel").ToString(); } }

        internal void SetLensModel(string value) { SetValue("LensModel", value); }

        /// <summary>
        /// Gets LensMake tag value.
        /// </summary>
        public string LensMake { get { return GetValue("LensMake").ToString(); } }

        internal void SetLensMake(string value) { SetValue("LensMake", value); }

        /// <summary>
        /// Gets LensSerialNumber tag value.
        /// </summary>
        public string LensSerialNumber { get { return GetValue("LensSerialNumber").ToString(); } }

        internal void SetLensSerialNumber(string value) { SetValue("LensSerialNumber", value); }

        /// <summary>
        /// Gets CompositeImage tag value.
        /// </summary>
        public ushort CompositeImage { get { return (ushort)GetValue("CompositeImage").ToStruct<long>(0L); } }

        internal void SetCompositeImage(ushort value) { SetValue("CompositeImage", (long)value); }

        /// <summary>
        /// Gets SourceImageNumberOfCompositeImage tag value.
        /// </summary>
        public ushort SourceImageNumberOfCompositeImage { get { return (ushort)GetValue("SourceImageNumberOfCompositeImage").ToStruct<long>(0L); } }

        internal void SetSourceImageNumberOfCompositeImage(ushort value) { SetValue("SourceImageNumberOfCompositeImage", (long)value); }

        /// <summary>
        /// Gets SourceExposureTimesOfCompositeImage tag value.
        /// </summary>
        public byte[] SourceExposureTimesOfCompositeImage { get { return GetValue("SourceExposureTimesOfCompositeImage").ToArray<byte>(); } }

        internal void SetSourceExposureTimesOfCompositeImage(byte[] value) { SetValue("SourceExposureTimesOfCompositeImage", value); }

        /// <summary>
        /// Gets Gamma tag value.
        /// </summary>
        public float Gamma { get { return (float)GetValue("Gamma").ToStruct<double>(0d); } }

        internal void SetGamma(float value) { SetValue("Gamma", value); }

        /// <summary>
        /// Gets MakerNote tag value.
        /// </summary>
        public long MakerNote { get { return GetValue("MakerNote").ToStruct<long>(0L); } }

        /// <summary>
        /// Stored as a long under the literal key "MakerNote", separate from the package slot named
        /// by makerNoteKey. The two share a slot only if makerNoteKey holds "MakerNote". In that
        /// case a long and a package would overwrite each other, and each getter would read a value
        /// of the wrong type.
        /// </summary>
        internal void SetMakerNote(long value) { SetValue("MakerNote", value); }
    }
}
