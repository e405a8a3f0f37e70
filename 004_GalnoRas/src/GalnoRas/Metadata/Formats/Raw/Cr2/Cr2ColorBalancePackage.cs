namespace GalnoRas.Metadata.Formats.Raw.Cr2
{
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using Common;

	/// <summary>
	/// Represents CanonColorBalance Dictionary part of CR2 file.
	/// </summary>
    [ComVisible(false)]
    public sealed class Cr2ColorBalancePackage : RawDictionaryBasePackage
    {
        /// <summary>
        /// Gets white balance RGGB levels Auto
        /// </summary>
        public ushort WB_RGGBLevelsAuto => (ushort)this.GetValue("WB_RGGBLevelsAuto").ToStruct<long>(0L);
        /// <summary>
        /// Sets white balance RGGB levels Auto
        /// </summary>
        internal void SetWBRGGBLevelsAuto(ushort item) => this.SetValue("WB_RGGBLevelsAuto", (long)item);
        /// <summary>
        /// Gets white balance RGGB levels Daylight
        /// </summary>
        public ushort WB_RGGBLevelsDaylight => (ushort)this.GetValue("WB_RGGBLevelsDaylight").ToStruct<long>(0L);
        /// <summary>
        /// Sets white balance RGGB levels Daylight
        /// </summary>
        internal void SetWBRGGBLevelsDaylight(ushort item) => this.SetValue("WB_RGGBLevelsDaylight", (long)item);
        /// <summary>
        /// Gets white balance RGGB levels Shade
        /// </summary>
        public ushort WB_RGGBLevelsShade => (ushort)this.GetValue("WB_RGGBLevelsShade").ToStruct<long>(0L);
        /// <summary>
        /// Sets white balance RGGB levels Shade
        /// </summary>
        internal void SetWBRGGBLevelsShade(ushort item) => this.SetValue("WB_RGGBLevelsShade", (long)item);
        /// <summary>
        /// Gets white balance RGGB levels Cloudy
        /// </summary>
        public ushort WB_RGGBLevelsCloudy => (ushort)this.GetValue("WB_RGGBLevelsCloudy").ToStruct<long>(0L);
        /// <summary>
        /// Sets white balance RGGB levels Cloudy
        /// </summary>
        internal void SetWBRGGBLevelsCloudy(ushort item) => this.SetValue("WB_RGGBLevelsCloudy", (long)item);
        /// <summary>
        /// Gets white balance RGGB levels Tungsten
        /// </summary>
        public ushort WB_RGGBLevelsTungsten => (ushort)this.GetValue("WB_RGGBLevelsTungsten").ToStruct<long>(0L);
        /// <summary>
        /// Sets white balance RGGB levels Tungsten
        /// </summary>
        internal void SetWBRGGBLevelsTungsten(ushort item) => this.SetValue("WB_RGGBLevelsTungsten", (long)item);
        /// <summary>
        /// Gets white balance RGGB levels Fluorescent
        /// </summary>
        public ushort WB_RGGBLevelsFluorescent => (ushort)this.GetValue("WB_RGGBLevelsFluorescent").ToStruct<long>(0L);
        /// <summary>
        /// Sets white balance RGGB levels Fluorescent
        /// </summary>
        internal void SetWBRGGBLevelsFluorescent(ushort item) => this.SetValue("WB_RGGBLevelsFluorescent", (long)item);
        /// <summary>
        /// Gets white balance RGGB levels Flash
        /// </summary>
        public ushort WB_RGGBLevelsFlash => (ushort)this.GetValue("WB_RGGBLevelsFlash").ToStruct<long>(0L);
        /// <summary>
        /// Sets white balance RGGB levels Flash
        /// </summary>
        internal void SetWBRGGBLevelsFlash(ushort item) => this.SetValue("WB_RGGBLevelsFlash", (long)item);
        /// <summary>
        /// Gets white balance RGGB levels Kelvin
        /// </summary>
        public ushort WB_RGGBLevelsKelvin => (ushort)this.GetValue("WB_RGGBLevelsKelvin").ToStruct<long>(0L);
        /// <summary>
        /// Sets white balance RGGB levels Kelvin
        /// </summary>
        internal void SetWBRGGBLevelsKelvin(ushort item) => this.SetValue("WB_RGGBLevelsKelvin", (long)item);
        /// <summary>
        /// Gets white balance RGGB black levels
        /// </summary>
        public ushort WB_RGGBBlackLevels => (ushort)this.GetValue("WB_RGGBBlackLevels").ToStruct<long>(0L);
        /// <summary>
        /// Sets white balance RGGB black levels
        /// </summary>
        internal void SetWBRGGBBlackLevels(ushort item) => this.SetValue("WB_RGGBBlackLevels", (long)item);
    }
}
