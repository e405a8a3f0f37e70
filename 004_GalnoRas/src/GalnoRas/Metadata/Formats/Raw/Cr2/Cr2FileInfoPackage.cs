namespace GalnoRas.Metadata.Formats.Raw.Cr2
{
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using Common;

	/// <summary>
	/// Represents CanonFileInfo Dictionary part of CR2 file.
	/// </summary>
    [ComVisible(false)]
    public sealed class Cr2FileInfoPackage : RawDictionaryBasePackage
    {
        /// <inheritdoc />
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors() => new Cr2FileInfoDescriptors();

        /// <summary>
        /// Gets File Size
        /// </summary>
        public long Size { get; set; }
        /// <summary>
        /// Gets File Number Or ShutterCount
        /// </summary>
        public int FileNumberOrShutterCount => (int)this.GetValue("FileNumberOrShutterCount").ToStruct<long>(0L);
        /// <summary>
        /// Sets File Number Or ShutterCount
        /// </summary>
        internal void SetFileNumberOrShutterCount(int item) => this.SetValue("FileNumberOrShutterCount", (long)item);
        /// <summary>
        /// Gets Bracket Mode
        /// </summary>
        public ushort BracketMode => (ushort)this.GetValue("BracketMode").ToStruct<long>(0L);
        /// <summary>
        /// Sets Bracket Mode
        /// </summary>
        internal void SetBracketMode(ushort item) => this.SetValue("BracketMode", (long)item);
        /// <summary>
        /// Gets Bracket Value
        /// </summary>
        public ushort BracketValue => (ushort)this.GetValue("BracketValue").ToStruct<long>(0L);
        /// <summary>
        /// Sets Bracket Value
        /// </summary>
        internal void SetBracketValue(ushort item) => this.SetValue("BracketValue", (long)item);
        /// <summary>
        /// Gets Bracket Shot Number
        /// </summary>
        public ushort BracketShotNumber => (ushort)this.GetValue("BracketShotNumber").ToStruct<long>(0L);
        /// <summary>
        /// Sets Bracket Shot Number
        /// </summary>
        internal void SetBracketShotNumber(ushort item) => this.SetValue("BracketShotNumber", (long)item);
        /// <summary>
        /// Gets Raw Jpg Quality
        /// </summary>
        public ushort RawJpgQuality => (ushort)this.GetValue("RawJpgQuality").ToStruct<long>(0L);
        /// <summary>
        /// Sets Raw Jpg Quality
        /// </summary>
        internal void SetRawJpgQuality(ushort item) => this.SetValue("RawJpgQuality", (long)item);
        /// <summary>
        /// Gets Raw Jpg Size
        /// </summary>
        public ushort RawJpgSize => (ushort)this.GetValue("RawJpgSize").ToStruct<long>(0L);
        /// <summary>
        /// Sets Raw Jpg Size
        /// </summary>
        internal void SetRawJpgSize(ushort item) => this.SetValue("RawJpgSize", (long)item);
        /// <summary>
        /// Gets Long Exposure Noise Reduction2
        /// </summary>
        public ushort LongExposureNoiseReduction2 => (ushort)this.GetValue("LongExposureNoiseReduction2").ToStruct<long>(0L);
        /// <summary>
        /// Sets Long Exposure Noise Reduction2
        /// </summary>
        internal void SetLongExposureNoiseReduction2(ushort item) => this.SetValue("LongExposureNoiseReduction2", (long)item);
        /// <summary>
        /// Gets WB BracketMode
        /// </summary>
        public ushort WBBracketMode => (ushort)this.GetValue("WBBracketMode").ToStruct<long>(0L);
        /// <summary>
        /// Sets WB BracketMode
        /// </summary>
        internal void SetWBBracketMode(ushort item) => this.SetValue("WBBracketMode", (long)item);
        /// <summary>
        /// Gets WB BracketValue AB
        /// </summary>
        public ushort WBBracketValueAB => (ushort)this.GetValue("WBBracketValueAB").ToStruct<long>(0L);
        /// <summary>
        /// Sets WB BracketValue AB
        /// </summary>
        internal void SetWBBracketValueAB(ushort item) => this.SetValue("WBBracketValueAB", (long)item);
        /// <summary>
        /// Gets WB BracketValue GM
        /// </summary>
        public ushort WBBracketValueGM => (ushort)this.GetValue("WBBracketValueGM").ToStruct<long>(0L);
        /// <summary>
        /// Sets WB BracketValue GM
        /// </summary>
        internal void SetWBBracketValueGM(ushort item) => this.SetValue("WBBracketValueGM", (long)item);
        /// <summary>
        /// Gets Filter Effect
        /// </summary>
        public ushort FilterEffect => (ushort)this.GetValue("FilterEffect").ToStruct<long>(0L);
        /// <summary>
        /// Sets Filter Effect
        /// </summary>
        internal void SetFilterEffect(ushort item) => this.SetValue("FilterEffect", (long)item);
        /// <summary>
        /// Gets Toning Effect
        /// </summary>
        public ushort ToningEffect => (ushort)this.GetValue("ToningEffect").ToStruct<long>(0L);
        /// <summary>
        /// Sets Toning Effect
        /// </summary>
        internal void SetToningEffect(ushort item) => this.SetValue("ToningEffect", (long)item);
        /// <summary>
        /// Gets Macro Magnification
        /// </summary>
        public ushort MacroMagnification => (ushort)this.GetValue("MacroMagnification").ToStruct<long>(0L);
        /// <summary>
        /// Sets Macro Magnification
        /// </summary>
        internal void SetMacroMagnification(ushort item) => this.SetValue("MacroMagnification", (long)item);
        /// <summary>
        /// Gets Live View Shooting
        /// </summary>
        public ushort LiveViewShooting => (ushort)this.GetValue("LiveViewShooting").ToStruct<long>(0L);
        /// <summary>
        /// Sets Live View Shooting
        /// </summary>
        internal void SetLiveViewShooting(ushort item) => this.SetValue("LiveViewShooting", (long)item);
        /// <summary>
        /// Gets Focus Distance Upper
        /// </summary>
        public ushort FocusDistanceUpper => (ushort)this.GetValue("FocusDistanceUpper").ToStruct<long>(0L);
        /// <summary>
        /// Sets Focus Distance Upper
        /// </summary>
        internal void SetFocusDistanceUpper(ushort item) => this.SetValue("FocusDistanceUpper", (long)item);
        /// <summary>
        /// Gets Focus Distance Lower
        /// </summary>
        public ushort FocusDistanceLower => (ushort)this.GetValue("FocusDistanceLower").ToStruct<long>(0L);
        /// <summary>
        /// Sets Focus Distance Lower
        /// </summary>
        internal void SetFocusDistanceLower(ushort item) => this.SetValue("FocusDistanceLower", (long)item);
        /// <summary>
        /// Gets Shutter Mode
        /// </summary>
        public ushort ShutterMode => (ushort)this.GetValue("ShutterMode").ToStruct<long>(0L);
        /// <summary>
        /// Sets Shutter Mode
        /// </summary>
        internal void SetShutterMode(ushort item) => this.SetValue("ShutterMode", (long)item);
        /// <summary>
        /// Gets Flash Exposure Lock
        /// </summary>
        public ushort FlashExposureLock => (ushort)this.GetValue("FlashExposureLock").ToStruct<long>(0L);
        /// <summary>
        /// Sets Flash Exposure Lock
        /// </summary>
        internal void SetFlashExposureLock(ushort item) => this.SetValue("FlashExposureLock", (long)item);
        /// <summary>
        /// Gets RF LensType
        /// </summary>
        public ushort RFLensType => (ushort)this.GetValue("RFLensType").ToStruct<long>(0L);
        /// <summary>
        /// Sets RF LensType
        /// </summary>
        internal void SetRFLensType(ushort item) => this.SetValue("RFLensType", (long)item);
    }
}
