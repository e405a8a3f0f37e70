using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Raw.Cr2
{
    /// <summary>
    /// Represents the CR2 shot information. Consists of the EXIF tags and custom ones.
    /// </summary>
    [ComVisible(false)]
    public sealed class Cr2ShotInfoPackage : RawDictionaryBasePackage
    {

        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            // A new descriptor collection is built on every call, and nothing in this method
            // caches it. Any reuse of the result has to happen in whatever calls this method.
            return new Cr2ShotInfoDescriptors();
        }

        /// <summary>
        /// AutoISO.
        /// </summary>
        public ushort AutoISO => (ushort)this.GetValue("AutoISO").ToStruct<long>(0L);

        /// <summary>
        /// Sets AutoISO property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetAutoISO(ushort value) => this.SetValue("AutoISO", (long)value);

        /// <summary>
        /// Base ISO
        /// </summary>
        public ushort BaseISO => (ushort)this.GetValue("BaseISO").ToStruct<long>(0L);

        /// <summary>
        /// Sets BaseISO property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetBaseISO(ushort value) => this.SetValue("BaseISO", (long)value);

        /// <summary>
        /// Measured EV.
        /// </summary>
        public ushort MeasuredEV => (ushort)this.GetValue("MeasuredEV").ToStruct<long>(0L);

        /// <summary>
        /// Sets MeasuredEV property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetMeasuredEV(ushort value) => this.SetValue("MeasuredEV", (long)value);

        /// <summary>
        /// Target aperture.
        /// </summary>
        public ushort TargetAperture => (ushort)this.GetValue("TargetAperture").ToStruct<long>(0L);

        /// <summary>
        /// Sets TargetAperture property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetTargetAperture(ushort value) => this.SetValue("TargetAperture", (long)value);

        /// <summary>
        /// Target exposure time.
        /// </summary>
        public ushort TargetExposureTime => (ushort)this.GetValue("TargetExposureTime").ToStruct<long>(0L);

        /// <summary>
        /// Sets TargetExposureTime property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetTargetExposureTime(ushort value) => this.SetValue("TargetExposureTime", (long)value);

        /// <summary>
        /// Exposure compensation.
        /// </summary>
        public ushort ExposureCompensation => (ushort)this.GetValue("ExposureCompensation").ToStruct<long>(0L);

        /// <summary>
        /// Sets ExposureCompensation property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetExposureCompensation(ushort value) => this.SetValue("ExposureCompensation", (long)value);

        /// <summary>
        /// White balance.
        /// </summary>
        public ushort WhiteBalance => (ushort)this.GetValue("WhiteBalance").ToStruct<long>(0L);

        /// <summary>
        /// Sets WhiteBalance property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetWhiteBalance(ushort value) => this.SetValue("WhiteBalance", (long)value);

        /// <summary>
        /// 0 for normal shutter,; 1 for slow shutter.
        /// </summary>
        public ushort SlowShutter => (ushort)this.GetValue("SlowShutter").ToStruct<long>(0L);

        /// <summary>
        /// Sets SlowShutter property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetSlowShutter(ushort value) => this.SetValue("SlowShutter", (long)value);

        /// <summary>
        /// Sequence number.
        /// </summary>
        public ushort SequenceNumber => (ushort)this.GetValue("SequenceNumber").ToStruct<long>(0L);

        /// <summary>
        /// Sets SequenceNumber property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetSequenceNumber(ushort value) => this.SetValue("SequenceNumber", (long)value);

        /// <summary>
        /// Optical zoom code.
        /// </summary>
        public ushort OpticalZoomCode => (ushort)this.GetValue("OpticalZoomCode").ToStruct<long>(0L);

        /// <summary>
        /// Sets OpticalZoomCode property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetOpticalZoomCode(ushort value) => this.SetValue("OpticalZoomCode", (long)value);

        /// <summary>
        /// Camera temperature.
        /// </summary>
        public ushort CameraTemperature => (ushort)this.GetValue("CameraTemperature").ToStruct<long>(0L);

        /// <summary>
        /// Sets CameraTemperature property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetCameraTemperature(ushort value) => this.SetValue("CameraTemperature", (long)value);

        /// <summary>
        /// Flash guide number.
        /// </summary>
        public ushort FlashGuideNumber => (ushort)this.GetValue("FlashGuideNumber").ToStruct<long>(0L);

        /// <summary>
        /// Sets FlashGuideNumber property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetFlashGuideNumber(ushort value) => this.SetValue("FlashGuideNumber", (long)value);

        /// <summary>
        /// AF points in focus, in lower word.
        /// </summary>
        public ushort AFPointsInFocus => (ushort)this.GetValue("AFPointsInFocus").ToStruct<long>(0L);

        /// <summary>
        /// Sets AFPointsInFocus property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetAFPointsInFocus(ushort value) => this.SetValue("AFPointsInFocus", (long)value);

        /// <summary>
        /// Flash exposure compensation.
        /// </summary>
        public ushort FlashExposureComp => (ushort)this.GetValue("FlashExposureComp").ToStruct<long>(0L);

        /// <summary>
        /// Sets FlashExposureComp property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetFlashExposureComp(ushort value) => this.SetValue("FlashExposureComp", (long)value);

        /// <summary>
        /// Auto exposure bracketing.
        /// </summary>
        public ushort AutoExposureBracketing => (ushort)this.GetValue("AutoExposureBracketing").ToStruct<long>(0L);

        /// <summary>
        /// Sets AutoExposureBracketing property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetAutoExposureBracketing(ushort value) => this.SetValue("AutoExposureBracketing", (long)value);

        /// <summary>
        /// AEB bracket value.
        /// </summary>
        public ushort AEBBracketValue => (ushort)this.GetValue("AEBBracketValue").ToStruct<long>(0L);

        /// <summary>
        /// Sets AEBBracketValue property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetAEBBracketValue(ushort value) => this.SetValue("AEBBracketValue", (long)value);

        /// <summary>
        /// Control mode.
        /// </summary>
        public ushort ControlMode => (ushort)this.GetValue("ControlMode").ToStruct<long>(0L);

        /// <summary>
        /// Sets ControlMode property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetControlMode(ushort value) => this.SetValue("ControlMode", (long)value);

        /// <summary>
        /// Focus distance upper.
        /// </summary>
        public ushort FocusDistanceUpper => (ushort)this.GetValue("FocusDistanceUpper").ToStruct<long>(0L);

        /// <summary>
        /// Sets FocusDistanceUpper property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetFocusDistanceUpper(ushort value) => this.SetValue("FocusDistanceUpper", (long)value);

        /// <summary>
        /// Focus distance lower.
        /// </summary>
        public ushort FocusDistanceLower => (ushort)this.GetValue("FocusDistanceLower").ToStruct<long>(0L);

        /// <summary>
        /// Sets FocusDistanceLower property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetFocusDistanceLower(ushort value) => this.SetValue("FocusDistanceLower", (long)value);

        /// <summary>
        /// F-number
        /// </summary>
        public ushort FNumber => (ushort)this.GetValue("FNumber").ToStruct<long>(0L);

        /// <summary>
        /// Sets FNumber property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetFNumber(ushort value) => this.SetValue("FNumber", (long)value);

        /// <summary>
        /// Exposure time.
        /// </summary>
        public ushort ExposureTime => (ushort)this.GetValue("ExposureTime").ToStruct<long>(0L);

        /// <summary>
        /// Sets ExposureTime property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetExposureTime(ushort value) => this.SetValue("ExposureTime", (long)value);

        /// <summary>
        /// Measured EV2.
        /// </summary>
        public ushort MeasuredEV2 => (ushort)this.GetValue("MeasuredEV2").ToStruct<long>(0L);

        /// <summary>
        /// Sets MeasuredEV2 property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetMeasuredEV2(ushort value) => this.SetValue("MeasuredEV2", (long)value);

        /// <summary>
        /// Bulb duration.
        /// </summary>
        public ushort BulbDuration => (ushort)this.GetValue("BulbDuration").ToStruct<long>(0L);

        /// <summary>
        /// Sets BulbDuration property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetBulbDuration(ushort value) => this.SetValue("BulbDuration", (long)value);

        /// <summary>
        /// Camera type.
        /// </summary>
        public ushort CameraType => (ushort)this.GetValue("CameraType").ToStruct<long>(0L);

        /// <summary>
        /// Sets CameraType property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetCameraType(ushort value) => this.SetValue("CameraType", (long)value);

        /// <summary>
        /// Auto rotate.
        /// </summary>
        public ushort AutoRotate => (ushort)this.GetValue("AutoRotate").ToStruct<long>(0L);

        /// <summary>
        /// Sets AutoRotate property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetAutoRotate(ushort value) => this.SetValue("AutoRotate", (long)value);

        /// <summary>
        /// ND filter.
        /// </summary>
        public ushort NDFilter => (ushort)this.GetValue("NDFilter").ToStruct<long>(0L);

        /// <summary>
        /// Sets NDFilter property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetNDFilter(ushort value) => this.SetValue("NDFilter", (long)value);

        /// <summary>
        /// Self timer 2.
        /// </summary>
        public ushort SelfTimer2 => (ushort)this.GetValue("SelfTimer2").ToStruct<long>(0L);

        /// <summary>
        /// Sets SelfTimer2 property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetSelfTimer2(ushort value) => this.SetValue("SelfTimer2", (long)value);

        /// <summary>
        /// Flash output.
        /// </summary>
        public ushort FlashOutput => (ushort)this.GetValue("FlashOutput").ToStruct<long>(0L);

        /// <summary>
        /// Sets FlashOutput property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetFlashOutput(ushort value) => this.SetValue("FlashOutput", (long)value);
    }
}
