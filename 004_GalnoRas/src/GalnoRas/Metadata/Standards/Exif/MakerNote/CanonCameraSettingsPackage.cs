using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Image;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Standards.Exif.MakerNote
{
    /// <summary>
    /// Contains the Canon CameraSettings property attribute. 
    /// </summary>
    [ComVisible(false)]
    public sealed class CanonCameraSettingsPackage : CustomPackage
    {
        /// <summary>
        /// Gets the macro mode.
        /// </summary>
        public short MacroMode => (short)(GetArrayUShort(CanonSettingId.MacroMode));

        /// <summary>
        /// Gets the self-timer delay time.
        /// </summary>
        public short SelfTimer => (short)GetArrayUShort(CanonSettingId.SelfTimer);

        /// <summary>
        /// Gets the overall quality of picture
        /// </summary>
        public short Quality => (short)GetArrayUShort(CanonSettingId.Quality);

        /// <summary>
        /// Gets the flash firing method.
        /// </summary>
        public short CanonFlashMode => (short)GetArrayUShort(CanonSettingId.CanonFlashMode);

        /// <summary>
        /// Gets the continuous drive mode.
        /// </summary>
        public short ContinuousDrive => (short)GetArrayUShort(CanonSettingId.ContinuousDrive);

        /// <summary>
        /// Gets the focus mode.
        /// </summary>
        public short FocusMode => (short)GetArrayUShort(CanonSettingId.FocusMode);

        /// <summary>
        /// Gets the record mode.
        /// </summary>
        public short RecordMode => (short)GetArrayUShort(CanonSettingId.RecordMode);

        /// <summary>
        /// Gets the Canon image size.
        /// </summary>
        public short CanonImageSize => (short)GetArrayUShort(CanonSettingId.CanonImageSize);

        /// <summary>
        /// Gets the Canon easy-shooting mode.
        /// </summary>
        public short EasyMode => (short)GetArrayUShort(CanonSettingId.EasyMode);

        /// <summary>
        /// Gets the digital zoom amount.
        /// </summary>
        public short DigitalZoom => (short)GetArrayUShort(CanonSettingId.DigitalZoom);

        /// <summary>
        /// Gets the contrast.
        /// </summary>
        public short Contrast => (short)GetArrayUShort(CanonSettingId.Contrast);

        /// <summary>
        /// Gets the saturation.
        /// </summary>
        public short Saturation => (short)GetArrayUShort(CanonSettingId.Saturation);

        /// <summary>
        /// Gets the sharpness.
        /// </summary>
        public short Sharpness => (short)GetArrayUShort(CanonSettingId.Sharpness);

        /// <summary>
        /// Gets the Canon ISO value.
        /// </summary>
        public short CameraIso => (short)GetArrayUShort(CanonSettingId.CameraIso);

        /// <summary>
        /// Gets the metering mode.
        /// </summary>
        public short MeteringMode => (short)GetArrayUShort(CanonSettingId.MeteringMode);

        /// <summary>
        /// Gets the focus range.
        /// </summary>
        public short FocusRange => (short)GetArrayUShort(CanonSettingId.FocusRange);

        /// <summary>
        /// Gets the selected auto-focus point.
        /// </summary>
        public short AFPoint => (short)GetArrayUShort(CanonSettingId.AFPoint);

        /// <summary>
        /// Gets the Canon exposure mode.
        /// </summary>
        public short CanonExposureMode => (short)GetArrayUShort(CanonSettingId.CanonExposureMode);

        /// <summary>
        /// Gets the lens type.
        /// </summary>
        public ushort LensType => (ushort)GetArrayUShort(CanonSettingId.LensType);

        /// <summary>
        /// Gets the maximum focal length.
        /// </summary>
        public ushort MaxFocalLength => (ushort)GetArrayUShort(CanonSettingId.MaxFocalLength);

        /// <summary>
        /// Gets the minimum focal length
        /// </summary>
        public ushort MinFocalLength => (ushort)GetArrayUShort(CanonSettingId.MinFocalLength);

        /// <summary>
        /// Gets the image stabilization.
        /// </summary>
        public short ImageStabilization => (short)GetArrayUShort(CanonSettingId.ImageStabilization);


        #region private methods

        /// <summary>
        /// Reads one CameraSettings entry. Entries are stored under the decimal text of the setting
        /// id, so a member whose value is 1 is read from the key "1". Despite the method's name,
        /// the result is an int, and each property narrows it itself.
        /// </summary>
        private int GetArrayUShort(CanonSettingId i)
        {
            // The narrowing in the callers is unchecked. Properties cast to short turn values
            // above 32767 negative, so 65535 reads as -1 and 32768 as -32768. LensType and the
            // focal lengths are cast to ushort and keep the full 0 to 65535 range.
            return GetValue(((int)i).ToString()).ToStruct<int>(0);
        }
        #endregion
    }
}
