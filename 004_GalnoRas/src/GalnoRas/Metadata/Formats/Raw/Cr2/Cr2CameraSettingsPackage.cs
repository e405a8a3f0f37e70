using GalnoRas.Metadata.Common;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Raw.Cr2
{
	/// <summary>
	/// Represents information about camera settings.
	/// </summary>
	[ComVisible(false)]
	public sealed class Cr2CameraSettingsPackage : RawDictionaryBasePackage
	{
		/// <summary>
		/// Gets the descriptors of the package properties.
		/// </summary>
		internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
		{
			// A new CanonPropertyDescriptors instance replaces the base descriptors on every call.
			return new CanonPropertyDescriptors();
		}

		/// <summary>
		/// Gets the Macro mode.
		/// </summary>
		public ushort MacroMode
		{
			get
			{
				// The long-to-ushort cast has no range check, so only the low 16 bits come back:
				// 70000 reads as 4464. Every getter in this class reads its value this way.
				return (ushort)base.GetValue("MacroMode").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the Macro mode.
		/// </summary>
		internal void SetMacroMode(ushort value)
		{
			// Widening to long matches the type the getter unpacks, so any ushort reads back
			// unchanged. Every setter below does the same.
			base.SetValue("MacroMode", (long)value);
		}
		/// <summary>
		/// Gets the self timer.
		/// </summary>
		public ushort SelfTimer
		{
			get
			{
				return (ushort)base.GetValue("SelfTimer").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the self timer.
		/// </summary>
		internal void SetSelfTimer(ushort value)
		{
			base.SetValue("SelfTimer", (long)value);
		}
		/// <summary>
		/// Gets the Quality.
		/// </summary>
		public ushort Quality
		{
			get
			{
				return (ushort)base.GetValue("Quality").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the Quality.
		/// </summary>
		internal void SetQuality(ushort value)
		{
			base.SetValue("Quality", (long)value);
		}
		/// <summary>
		/// Gets the flash mode.
		/// </summary>
		public ushort CanonFlashMode
		{
			get
			{
				return (ushort)base.GetValue("CanonFlashMode").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the flash mode.
		/// </summary>
		internal void SetCanonFlashMode(ushort value)
		{
			base.SetValue("CanonFlashMode", (long)value);
		}
		/// <summary>
		/// Gets the Continuous drive.
		/// </summary>
		public ushort ContinuousDrive
		{
			get
			{
				return (ushort)base.GetValue("ContinuousDrive").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the Continuous drive.
		/// </summary>
		internal void SetContinuousDrive(ushort value)
		{
			base.SetValue("ContinuousDrive", (long)value);
		}
		/// <summary>
		/// Gets the FocusMode.
		/// </summary>
		public ushort FocusMode
		{
			get
			{
				return (ushort)base.GetValue("FocusMode").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the FocusMode.
		/// </summary>
		internal void SetFocusMode(ushort value)
		{
			base.SetValue("FocusMode", (long)value);
		}
		/// <summary>
		/// Gets the RecordMode.
		/// </summary>
		public ushort RecordMode
		{
			get
			{
				return (ushort)base.GetValue("RecordMode").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the RecordMode.
		/// </summary>
		internal void SetRecordMode(ushort value)
		{
			base.SetValue("RecordMode", (long)value);
		}
		/// <summary>
		/// Gets the Image size.
		/// </summary>
		public ushort CanonImageSize
		{
			get
			{
				return (ushort)base.GetValue("CanonImageSize").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the Image size.
		/// </summary>
		internal void SetCanonImageSize(ushort value)
		{
			base.SetValue("CanonImageSize", (long)value);
		}
		/// <summary>
		/// Gets the easy shooting mode.
		/// </summary>
		public ushort EasyMode
		{
			get
			{
				return (ushort)base.GetValue("EasyMode").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the easy shooting mode.
		/// </summary>
		internal void SetEasyMode(ushort value)
		{
			base.SetValue("EasyMode", (long)value);
		}
		/// <summary>
		/// Gets the digital zoom.
		/// </summary>
		public ushort DigitalZoom
		{
			get
			{
				return (ushort)base.GetValue("DigitalZoom").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the digital zoom.
		/// </summary>
		internal void SetDigitalZoom(ushort value)
		{
			base.SetValue("DigitalZoom", (long)value);
		}
		/// <summary>
		/// Gets the contrast.
		/// </summary>
		public ushort Contrast
		{
			get
			{
				return (ushort)base.GetValue("Contrast").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the contrast.
		/// </summary>
		internal void SetContrast(ushort value)
		{
			base.SetValue("Contrast", (long)value);
		}
		/// <summary>
		/// Gets the saturation.
		/// </summary>
		public ushort Saturation
		{
			get
			{
				return (ushort)base.GetValue("Saturation").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the saturation.
		/// </summary>
		internal void SetSaturation(ushort value)
		{
			base.SetValue("Saturation", (long)value);
		}
		/// <summary>
		/// Gets the sharpness.
		/// </summary>
		public ushort Sharpness
		{
			get
			{
				return (ushort)base.GetValue("Sharpness").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the sharpness.
		/// </summary>
		internal void SetSharpness(ushort value)
		{
			base.SetValue("Sharpness", (long)value);
		}
		/// <summary>
		/// Gets the ISO.
		/// </summary>
		public ushort CameraIso
		{
			get
			{
				return (ushort)base.GetValue("CameraIso").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the ISO.
		/// </summary>
		internal void SetCameraIso(ushort value)
		{
			base.SetValue("CameraIso", (long)value);
		}
		/// <summary>
		/// Gets the metering mode.
		/// </summary>
		public ushort MeteringMode
		{
			get
			{
				return (ushort)base.GetValue("MeteringMode").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the metering mode.
		/// </summary>
		internal void SetMeteringMode(ushort value)
		{
			base.SetValue("MeteringMode", (long)value);
		}
		/// <summary>
		/// Gets the focus range.
		/// </summary>
		public ushort FocusRange
		{
			get
			{
				return (ushort)base.GetValue("FocusRange").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the focus range.
		/// </summary>
		internal void SetFocusRange(ushort value)
		{
			base.SetValue("FocusRange", (long)value);
		}
		/// <summary>
		/// Gets the AF point used.
		/// </summary>
		public ushort AFPoint
		{
			get
			{
				return (ushort)base.GetValue("AFPoint").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the AF point used.
		/// </summary>
		internal void SetAFPoint(ushort value)
		{
			base.SetValue("AFPoint", (long)value);
		}
		/// <summary>
		/// Gets the exposure.
		/// </summary>
		public ushort CanonExposureMode
		{
			get
			{
				return (ushort)base.GetValue("CanonExposureMode").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the exposure.
		/// </summary>
		internal void SetCanonExposureMode(ushort value)
		{
			base.SetValue("CanonExposureMode", (long)value);
		}
		/// <summary>
		/// Gets the Lens type.
		/// </summary>
		public ushort LensType
		{
			get
			{
				return (ushort)base.GetValue("LensType").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the Lens type.
		/// </summary>
		internal void SetLensType(ushort value)
		{
			base.SetValue("LensType", (long)value);
		}
		/// <summary>
		/// Gets the MaxFocalLength in focal length units.
		/// </summary>
		public ushort MaxFocalLength
		{
			get
			{
				// The raw stored number is returned with no unit conversion. Nothing here checks
				// it against MinFocalLength.
				return (ushort)base.GetValue("MaxFocalLength").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the MaxFocalLength in focal length units.
		/// </summary>
		internal void SetMaxFocalLength(ushort value)
		{
			base.SetValue("MaxFocalLength", (long)value);
		}
		/// <summary>
		/// Gets the MinFocalLength in focal length units.
		/// </summary>
		public ushort MinFocalLength
		{
			get
			{
				// Nothing keeps this value at or below MaxFocalLength, so callers should not
				// assume the two are ordered.
				return (ushort)base.GetValue("MinFocalLength").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the MinFocalLength in focal length units.
		/// </summary>
		internal void SetMinFocalLength(ushort value)
		{
			base.SetValue("MinFocalLength", (long)value);
		}
		/// <summary>
		/// Gets the focal length units per millimeter.
		/// </summary>
		public ushort FocalUnits
		{
			get
			{
				// This can be 0 when nothing has been stored or the stored value's low 16 bits are
				// zero. Anything that divides by it must handle that case.
				return (ushort)base.GetValue("FocalUnits").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the focal length units per millimeter.
		/// </summary>
		internal void SetFocalUnits(ushort value)
		{
			base.SetValue("FocalUnits", (long)value);
		}
		/// <summary>
		/// Gets the MaxAperture in EXIF units.
		/// </summary>
		public ushort MaxAperture
		{
			get
			{
				// The raw stored number is returned as is, with no conversion from the units named
				// in the summary.
				return (ushort)base.GetValue("MaxAperture").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the MaxAperture in EXIF units.
		/// </summary>
		internal void SetMaxAperture(ushort value)
		{
			base.SetValue("MaxAperture", (long)value);
		}
		/// <summary>
		/// Gets the MinAperture in EXIF units.
		/// </summary>
		public ushort MinAperture
		{
			get
			{
				// Nothing here checks this against MaxAperture. Both are read independently.
				return (ushort)base.GetValue("MinAperture").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the MinAperture in EXIF units.
		/// </summary>
		internal void SetMinAperture(ushort value)
		{
			base.SetValue("MinAperture", (long)value);
		}
		/// <summary>
		/// Gets the flash activity.
		/// </summary>
		public ushort FlashActivity
		{
			get
			{
				return (ushort)base.GetValue("FlashActivity").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the flash activity.
		/// </summary>
		internal void SetFlashActivity(ushort value)
		{
			base.SetValue("FlashActivity", (long)value);
		}
		/// <summary>
		/// Gets the flash details.
		/// </summary>
		public ushort FlashBits
		{
			get
			{
				// The whole ushort is returned with any flag bits still packed together. Callers
				// must test the bits themselves.
				return (ushort)base.GetValue("FlashBits").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the flash details.
		/// </summary>
		internal void SetFlashBits(ushort value)
		{
			base.SetValue("FlashBits", (long)value);
		}
		/// <summary>
		/// Gets the Focus continuous.
		/// </summary>
		public ushort FocusContinuous
		{
			get
			{
				return (ushort)base.GetValue("FocusContinuous").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the Focus continuous.
		/// </summary>
		internal void SetFocusContinuous(ushort value)
		{
			base.SetValue("FocusContinuous", (long)value);
		}
		/// <summary>
		/// Gets the AE setting.
		/// </summary>
		public ushort AESetting
		{
			get
			{
				return (ushort)base.GetValue("AESetting").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the AE setting.
		/// </summary>
		internal void SetAESetting(ushort value)
		{
			base.SetValue("AESetting", (long)value);
		}
		/// <summary>
		/// Gets the image stabilization.
		/// </summary>
		public ushort ImageStabilization
		{
			get
			{
				return (ushort)base.GetValue("ImageStabilization").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the image stabilization.
		/// </summary>
		internal void SetImageStabilization(ushort value)
		{
			base.SetValue("ImageStabilization", (long)value);
		}
		/// <summary>
		/// Gets the display aperture.
		/// </summary>
		public ushort DisplayAperture
		{
			get
			{
				return (ushort)base.GetValue("DisplayAperture").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the display aperture.
		/// </summary>
		internal void SetDisplayAperture(ushort value)
		{
			base.SetValue("DisplayAperture", (long)value);
		}
		/// <summary>
		/// Gets the ZoomSourceWidth.
		/// </summary>
		public ushort ZoomSourceWidth
		{
			get
			{
				return (ushort)base.GetValue("ZoomSourceWidth").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the ZoomSourceWidth.
		/// </summary>
		internal void SetZoomSourceWidth(ushort value)
		{
			base.SetValue("ZoomSourceWidth", (long)value);
		}
		/// <summary>
		/// Gets the ZoomTargetWidth.
		/// </summary>
		public ushort ZoomTargetWidth
		{
			get
			{
				// Nothing relates this to ZoomSourceWidth, and either can be 0. A ratio built from
				// the two needs a zero check.
				return (ushort)base.GetValue("ZoomTargetWidth").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the ZoomTargetWidth.
		/// </summary>
		internal void SetZoomTargetWidth(ushort value)
		{
			base.SetValue("ZoomTargetWidth", (long)value);
		}
		/// <summary>
		/// Gets the Spot metering mode.
		/// </summary>
		public ushort SpotMeteringMode
		{
			get
			{
				return (ushort)base.GetValue("SpotMeteringMode").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the Spot metering mode.
		/// </summary>
		internal void SetSpotMeteringMode(ushort value)
		{
			base.SetValue("SpotMeteringMode", (long)value);
		}
		/// <summary>
		/// Gets the Photo effect.
		/// </summary>
		public ushort PhotoEffect
		{
			get
			{
				return (ushort)base.GetValue("PhotoEffect").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the Photo effect.
		/// </summary>
		internal void SetPhotoEffect(ushort value)
		{
			base.SetValue("PhotoEffect", (long)value);
		}
		/// <summary>
		/// Gets the Manual flash output.
		/// </summary>
		public ushort ManualFlashOutput
		{
			get
			{
				return (ushort)base.GetValue("ManualFlashOutput").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the Manual flash output.
		/// </summary>
		internal void SetManualFlashOutput(ushort value)
		{
			base.SetValue("ManualFlashOutput", (long)value);
		}
		/// <summary>
		/// Gets the Color tone.
		/// </summary>
		public ushort ColorTone
		{
			get
			{
				return (ushort)base.GetValue("ColorTone").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the Color tone.
		/// </summary>
		internal void SetColorTone(ushort value)
		{
			base.SetValue("ColorTone", (long)value);
		}
		/// <summary>
		/// Gets the SRAW quality.
		/// </summary>
		public ushort SRAWQuality
		{
			get
			{
				// This key must be spelled exactly as in SetSRAWQuality. A mismatch would make the
				// getter and setter use different entries.
				return (ushort)base.GetValue("SRAWQuality").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the SRAW quality.
		/// </summary>
		internal void SetSRAWQuality(ushort value)
		{
			base.SetValue("SRAWQuality", (long)value);
		}
	}
}
