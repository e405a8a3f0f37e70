/*
 * Holds a CR2 file's processing settings, such as tone curve, sharpness, sensor levels and white
 * balance figures, as UInt16 properties backed by the keyed store of RawDictionaryBasePackage.
 * Each public getter reads its entry under a string key as long and narrows it to UInt16. Each
 * internal setter widens the value to long and writes it under the same key, so only code in this
 * assembly fills the package. The class also supplies its known property descriptors through an
 * override.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Raw.Cr2
{
    // A metadata package provides information about a ProcessingSection.
    [ComVisible(false)]
    public sealed class Cr2ProcessingPackage : RawDictionaryBasePackage
    {
        // Gets Tone Curve.
        public UInt16 ToneCurve
        {
            // As with each getter here, the long from the store is cast to UInt16, which keeps the
            // low 16 bits in an unchecked context. Values written by the setters stay within 0 to
            // 65535 and read back exactly.
            get { return (UInt16)GetValue("ToneCurve").ToStruct<long>(0L); }
        }
        internal void SetToneCurve(UInt16 value)
        {
            // Stored as long under the literal key the getter uses; both strings must stay
            // identical.
            SetValue("ToneCurve", (long)value);
        }

        // Gets Sharpness strength.
        public UInt16 Sharpness
        {
            get { return (UInt16)GetValue("Sharpness").ToStruct<long>(0L); }
        }
        internal void SetSharpness(UInt16 value)
        {
            SetValue("Sharpness", (long)value);
        }

        // Gets Sharpness frequency.
        public UInt16 SharpnessFrequency
        {
            get { return (UInt16)GetValue("SharpnessFrequency").ToStruct<long>(0L); }
        }
        internal void SetSharpnessFrequency(UInt16 value)
        {
            SetValue("SharpnessFrequency", (long)value);
        }

        // Gets Sensor Red Level.
        public UInt16 SensorRedLevel
        {
            get { return (UInt16)GetValue("SensorRedLevel").ToStruct<long>(0L); }
        }
        internal void SetSensorRedLevel(UInt16 value)
        {
            SetValue("SensorRedLevel", (long)value);
        }

        // Gets Sensor Blue Level.
        public UInt16 SensorBlueLevel
        {
            get { return (UInt16)GetValue("SensorBlueLevel").ToStruct<long>(0L); }
        }
        internal void SetSensorBlueLevel(UInt16 value)
        {
            SetValue("SensorBlueLevel", (long)value);
        }

        // Gets White Balance Red.
        public UInt16 WhiteBalanceRed
        {
            get { return (UInt16)GetValue("WhiteBalanceRed").ToStruct<long>(0L); }
        }
        internal void SetWhiteBalanceRed(UInt16 value)
        {
            SetValue("WhiteBalanceRed", (long)value);
        }

        // Gets White Balance Blue.
        public UInt16 WhiteBalanceBlue
        {
            get { return (UInt16)GetValue("WhiteBalanceBlue").ToStruct<long>(0L); }
        }
        internal void SetWhiteBalanceBlue(UInt16 value)
        {
            SetValue("WhiteBalanceBlue", (long)value);
        }

        // Gets White Balance.
        public UInt16 WhiteBalance
        {
            get { return (UInt16)GetValue("WhiteBalance").ToStruct<long>(0L); }
        }
        internal void SetWhiteBalance(UInt16 value)
        {
            SetValue("WhiteBalance", (long)value);
        }

        // Gets Color Temperature.
        public UInt16 ColorTemperature
        {
            // The number is returned as stored; no scaling or unit conversion is applied here.
            get { return (UInt16)GetValue("ColorTemperature").ToStruct<long>(0L); }
        }
        internal void SetColorTemperature(UInt16 value)
        {
            SetValue("ColorTemperature", (long)value);
        }

        // Gets PictureStyle
        public UInt16 PictureStyle
        {
            get { return (UInt16)GetValue("PictureStyle").ToStruct<long>(0L); }
        }
        internal void SetPictureStyle(UInt16 value)
        {
            SetValue("PictureStyle", (long)value);
        }

        // Gets Digital Gain
        public UInt16 DigitalGain
        {
            get { return (UInt16)GetValue("DigitalGain").ToStruct<long>(0L); }
        }
        internal void SetDigitalGain(UInt16 value)
        {
            SetValue("DigitalGain", (long)value);
        }

        // Gets WBShiftAB
        public UInt16 WBShiftAB
        {
            // Shift values come back as unsigned numbers: the cast yields 0 to 65535, so a stored
            // -1 would read as 65535 in an unchecked context.
            get { return (UInt16)GetValue("WBShiftAB").ToStruct<long>(0L); }
        }
        internal void SetWBShiftAB(UInt16 value)
        {
            SetValue("WBShiftAB", (long)value);
        }

        // Gets WBShiftGM
        public UInt16 WBShiftGM
        {
            get { return (UInt16)GetValue("WBShiftGM").ToStruct<long>(0L); }
        }
        internal void SetWBShiftGM(UInt16 value)
        {
            SetValue("WBShiftGM", (long)value);
        }

        /// <summary>
        /// A new CameraTagCatalog is created on every call and returned as the descriptor sequence;
        /// nothing is cached between calls.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            return new CameraTagCatalog();
        }
    }
}
