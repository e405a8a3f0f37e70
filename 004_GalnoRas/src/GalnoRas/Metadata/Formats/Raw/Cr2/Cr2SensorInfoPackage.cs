using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Raw.Cr2
{
    /// <summary>
    /// Represents the CR2 sensor information. Consists of the EXIF tags only.
    /// </summary>
    [ComVisible(false)]
    public sealed class Cr2SensorInfoPackage : RawDictionaryBasePackage
    {
        /// <summary>
        /// Width value, in pixels.
        /// </summary>
        public ushort SensorWidth => (ushort)this.GetValue("SensorWidth").ToStruct<long>(0L);

        /// <summary>
        /// Sets SensorWidth property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetSensorWidth(ushort value) => this.SetValue("SensorWidth", (long)value);

        /// <summary>
        /// Height value, in pixels.
        /// </summary>
        public ushort SensorHeight => (ushort)this.GetValue("SensorHeight").ToStruct<long>(0L);

        /// <summary>
        /// Sets SensorHeight property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetSensorHeight(ushort value) => this.SetValue("SensorHeight", (long)value);

        /// <summary>
        /// Left border.
        /// </summary>
        public ushort SensorLeftBorder => (ushort)this.GetValue("SensorLeftBorder").ToStruct<long>(0L);

        /// <summary>
        /// Sets SensorLeftBorder property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetSensorLeftBorder(ushort value) => this.SetValue("SensorLeftBorder", (long)value);

        /// <summary>
        /// Top border.
        /// </summary>
        public ushort SensorTopBorder => (ushort)this.GetValue("SensorTopBorder").ToStruct<long>(0L);

        /// <summary>
        /// Sets SensorTopBorder property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetSensorTopBorder(ushort value) => this.SetValue("SensorTopBorder", (long)value);

        /// <summary>
        /// Right border.
        /// </summary>
        public ushort SensorRightBorder => (ushort)this.GetValue("SensorRightBorder").ToStruct<long>(0L);

        /// <summary>
        /// Sets SensorRightBorder property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetSensorRightBorder(ushort value) => this.SetValue("SensorRightBorder", (long)value);

        /// <summary>
        /// Bottom border
        /// </summary>
        public ushort SensorBottomBorder => (ushort)this.GetValue("SensorBottomBorder").ToStruct<long>(0L);

        /// <summary>
        /// Sets SensorBottomBorder property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetSensorBottomBorder(ushort value) => this.SetValue("SensorBottomBorder", (long)value);

        /// <summary>
        /// Black mask left border.
        /// </summary>
        public ushort BlackMaskLeftBorder => (ushort)this.GetValue("BlackMaskLeftBorder").ToStruct<long>(0L);

        /// <summary>
        /// Sets BlackMaskLeftBorder property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetBlackMaskLeftBorder(ushort value) => this.SetValue("BlackMaskLeftBorder", (long)value);

        /// <summary>
        /// Black mask top border.
        /// </summary>
        public ushort BlackMaskTopBorder => (ushort)this.GetValue("BlackMaskTopBorder").ToStruct<long>(0L);

        /// <summary>
        /// Sets BlackMaskTopBorder property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetBlackMaskTopBorder(ushort value) => this.SetValue("BlackMaskTopBorder", (long)value);

        /// <summary>
        /// Black mask right border.
        /// </summary>
        public ushort BlackMaskRightBorder => (ushort)this.GetValue("BlackMaskRightBorder").ToStruct<long>(0L);

        /// <summary>
        /// Sets BlackMaskRightBorder property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetBlackMaskRightBorder(ushort value) => this.SetValue("BlackMaskRightBorder", (long)value);

        /// <summary>
        /// Black mask bottom border
        /// </summary>
        public ushort BlackMaskBottomBorder => (ushort)this.GetValue("BlackMaskBottomBorder").ToStruct<long>(0L);

        /// <summary>
        /// Sets BlackMaskBottomBorder property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetBlackMaskBottomBorder(ushort value) => this.SetValue("BlackMaskBottomBorder", (long)value);
    }
}
