using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Raw.Cr2
{
    /// <summary>
    /// Represents the CR2 white balance information. Consists of the custom tags only.
    /// </summary>
    [ComVisible(false)]
    public sealed class Cr2WBInfoPackage : RawDictionaryBasePackage
    {
        /// <summary>
        /// White balance auto levels.
        /// </summary>
        public int[] WB_GRBGLevelsAuto => this.GetValue("WB_GRBGLevelsAuto").ToArray<int>();

        /// <summary>
        /// Sets WB_GRBGLevelsAuto property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetWbGrbgLevelsAuto(int[] value) => this.SetValue("WB_GRBGLevelsAuto", value);

        /// <summary>
        /// White balance daylight levels.
        /// </summary>
        public int[] WB_GRBGLevelsDaylight => this.GetValue("WB_GRBGLevelsDaylight").ToArray<int>();

        /// <summary>
        /// Sets WB_GRBGLevelsDaylight property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetWbGrbgLevelsDaylight(int[] value) => this.SetValue("WB_GRBGLevelsDaylight", value);

        /// <summary>
        /// White balance cloudy levels.
        /// </summary>
        public int[] WB_GRBGLevelsCloudy => this.GetValue("WB_GRBGLevelsCloudy").ToArray<int>();

        /// <summary>
        /// Sets WB_GRBGLevelsCloudy property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetWbGrbgLevelsCloudy(int[] value) => this.SetValue("WB_GRBGLevelsCloudy", value);

        /// <summary>
        /// White balance tungsten levels.
        /// </summary>
        public int[] WB_GRBGLevelsTungsten => this.GetValue("WB_GRBGLevelsTungsten").ToArray<int>();

        /// <summary>
        /// Sets WB_GRBGLevelsTungsten property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetWbGrbgLevelsTungsten(int[] value) => this.SetValue("WB_GRBGLevelsTungsten", value);

        /// <summary>
        /// White balance fluorescent levels.
        /// </summary>
        public int[] WB_GRBGLevelsFluorescent => this.GetValue("WB_GRBGLevelsFluorescent").ToArray<int>();

        /// <summary>
        /// Sets WB_GRBGLevelsFluorescent property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetWbGrbgLevelsFluorescent(int[] value) => this.SetValue("WB_GRBGLevelsFluorescent", value);

        /// <summary>
        /// White balance high fluorescent levels.
        /// </summary>
        public int[] WB_GRBGLevelsFluorHigh => this.GetValue("WB_GRBGLevelsFluorHigh").ToArray<int>();

        /// <summary>
        /// Sets WB_GRBGLevelsFluorHigh property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetWbGrbgLevelsFluorHigh(int[] value) => this.SetValue("WB_GRBGLevelsFluorHigh", value);

        /// <summary>
        /// White balance flash levels.
        /// </summary>
        public int[] WB_GRBGLevelsFlash => this.GetValue("WB_GRBGLevelsFlash").ToArray<int>();

        /// <summary>
        /// Sets WB_GRBGLevelsFlash property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetWbGrbgLevelsFlash(int[] value) => this.SetValue("WB_GRBGLevelsFlash", value);

        /// <summary>
        /// White balance underwater levels.
        /// </summary>
        public int[] WB_GRBGLevelsUnderwater => this.GetValue("WB_GRBGLevelsUnderwater").ToArray<int>();

        /// <summary>
        /// Sets WB_GRBGLevelsUnderwater property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetWbGrbgLevelsUnderwater(int[] value) => this.SetValue("WB_GRBGLevelsUnderwater", value);

        /// <summary>
        /// White balance custom 1 levels.
        /// </summary>
        public int[] WB_GRBGLevelsCustom1 => this.GetValue("WB_GRBGLevelsCustom1").ToArray<int>();

        /// <summary>
        /// Sets WB_GRBGLevelsCustom1 property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetWbGrbgLevelsCustom1(int[] value) => this.SetValue("WB_GRBGLevelsCustom1", value);

        /// <summary>
        /// White balance custom 2 levels.
        /// </summary>
        public int[] WB_GRBGLevelsCustom2 => this.GetValue("WB_GRBGLevelsCustom2").ToArray<int>();

        /// <summary>
        /// Sets WB_GRBGLevelsCustom2 property value.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void SetWbGrbgLevelsCustom2(int[] value) => this.SetValue("WB_GRBGLevelsCustom2", value);
    }
}
