using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Raw;

namespace GalnoRas.Metadata.Formats.Raw.Cr2
{
	/// <summary>
	/// Represents Functions1DTag metadata package in Cr2 files.
	/// </summary>
	[ComVisible(false)]
	public sealed class Cr2Functions1DPackage : RawDictionaryBasePackage
	{
		/// <summary>
		/// Descriptors for this package come from CameraPropertyDescriptors, and a new instance is
		/// built on every call.
		/// </summary>
		internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors() => new CameraPropertyDescriptors();

		/// <summary>
		/// Gets the FocusingScreenTag value of current package.
		/// </summary>
		public ushort FocusingScreen => (ushort)GetValue("FocusingScreen").ToStruct<long>(0L);

		/// <summary>
		/// Widened to long because every getter in this package reads its entry back as long. Any
		/// ushort fits, so a value set here reads back unchanged. The key must match the getter's
		/// string exactly, or FocusingScreen keeps reading the old entry.
		/// </summary>
		internal void SetFocusingScreen(ushort value) => SetValue("FocusingScreen", (long)value);

		/// <summary>
		/// Gets the FinderDisplayDuringExposureTag value of current package.
		/// </summary>
		public ushort FinderDisplayDuringExposure => (ushort)GetValue("FinderDisplayDuringExposure").ToStruct<long>(0L);

		/// <summary>
		/// In an unchecked context the getter keeps only the low 16 bits of the stored long. Only
		/// values written through these ushort setters are sure to read back as written; a stored
		/// 65536 would read as 0, and 65537 as 1.
		/// </summary>
		internal void SetFinderDisplayDuringExposure(ushort value) => SetValue("FinderDisplayDuringExposure", (long)value);

		/// <summary>
		/// Gets the ShutterReleaseNoCFTag value of current package.
		/// </summary>
		public ushort ShutterReleaseNoCFCard => (ushort)GetValue("ShutterReleaseNoCFCard").ToStruct<long>(0L);

		/// <summary>
		/// The key "ShutterReleaseNoCFCard" differs from the tag name ShutterReleaseNoCFTag in the
		/// summary. The getter uses this same key, so the two must change together.
		/// </summary>
		internal void SetShutterReleaseNoCFCard(ushort value) => SetValue("ShutterReleaseNoCFCard", (long)value);

		/// <summary>
		/// Gets the ISOSpeedExpansionTag value of current package.
		/// </summary>
		public ushort ISOSpeedExpansion => (ushort)GetValue("ISOSpeedExpansion").ToStruct<long>(0L);

		internal void SetISOSpeedExpansion(ushort value) => SetValue("ISOSpeedExpansion", (long)value);

		/// <summary>
		/// Gets the ShutterAELButtonTag value of current package.
		/// </summary>
		public ushort ShutterAELButton => (ushort)GetValue("ShutterAELButton").ToStruct<long>(0L);

		internal void SetShutterAELButton(ushort value) => SetValue("ShutterAELButton", (long)value);

		/// <summary>
		/// Gets the ManualTvTag value of current package.
		/// </summary>
		public ushort ManualTv => (ushort)GetValue("ManualTv").ToStruct<long>(0L);

		internal void SetManualTv(ushort value) => SetValue("ManualTv", (long)value);

		/// <summary>
		/// Gets the ExposureLevelIncrementsTag value of current package.
		/// </summary>
		public ushort ExposureLevelIncrements => (ushort)GetValue("ExposureLevelIncrements").ToStruct<long>(0L);

		internal void SetExposureLevelIncrements(ushort value) => SetValue("ExposureLevelIncrements", (long)value);

		/// <summary>
		/// Gets the USMLensElectronicMFTag value of current package.
		/// </summary>
		public ushort USMLensElectronicMF => (ushort)GetValue("USMLensElectronicMF").ToStruct<long>(0L);

		internal void SetUSMLensElectronicMF(ushort value) => SetValue("USMLensElectronicMF", (long)value);

		/// <summary>
		/// Gets the LCDPanelsTag value of current package.
		/// </summary>
		public ushort LCDPanels => (ushort)GetValue("LCDPanels").ToStruct<long>(0L);

		internal void SetLCDPanels(ushort value) => SetValue("LCDPanels", (long)value);

		/// <summary>
		/// Gets the AEBSequenceAutoCancelTag value of current package.
		/// </summary>
		public ushort AEBSequenceAutoCancel => (ushort)GetValue("AEBSequenceAutoCancel").ToStruct<long>(0L);

		internal void SetAEBSequenceAutoCancel(ushort value) => SetValue("AEBSequenceAutoCancel", (long)value);

		/// <summary>
		/// Gets the AFPointIlluminationTag value of current package.
		/// </summary>
		public ushort AFPointIllumination => (ushort)GetValue("AFPointIllumination").ToStruct<long>(0L);

		internal void SetAFPointIllumination(ushort value) => SetValue("AFPointIllumination", (long)value);

		/// <summary>
		/// Gets the AFPointSelectionTag value of current package.
		/// </summary>
		public ushort AFPointSelection => (ushort)GetValue("AFPointSelection").ToStruct<long>(0L);

		internal void SetAFPointSelection(ushort value) => SetValue("AFPointSelection", (long)value);

		/// <summary>
		/// Gets the MirrorLockupTag value of current package.
		/// </summary>
		public ushort MirrorLockup => (ushort)GetValue("MirrorLockup").ToStruct<long>(0L);

		internal void SetMirrorLockup(ushort value) => SetValue("MirrorLockup", (long)value);

		/// <summary>
		/// Gets the AFPointSpotMeteringTag value of current package.
		/// </summary>
		public ushort AFPointSpotMetering => (ushort)GetValue("AFPointSpotMetering").ToStruct<long>(0L);

		internal void SetAFPointSpotMetering(ushort value) => SetValue("AFPointSpotMetering", (long)value);

		/// <summary>
		/// Gets the FillFlashAutoReductionTag value of current package.
		/// </summary>
		public ushort FillFlashAutoReduction => (ushort)GetValue("FillFlashAutoReduction").ToStruct<long>(0L);

		internal void SetFillFlashAutoReduction(ushort value) => SetValue("FillFlashAutoReduction", (long)value);

		/// <summary>
		/// Gets the ShutterCurtainSyncTag value of current package.
		/// </summary>
		public ushort ShutterCurtainSync => (ushort)GetValue("ShutterCurtainSync").ToStruct<long>(0L);

		internal void SetShutterCurtainSync(ushort value) => SetValue("ShutterCurtainSync", (long)value);

		/// <summary>
		/// Gets the SafetyShiftInAvOrTvTag value of current package.
		/// </summary>
		public ushort SafetyShiftInAvOrTv => (ushort)GetValue("SafetyShiftInAvOrTv").ToStruct<long>(0L);

		internal void SetSafetyShiftInAvOrTv(ushort value) => SetValue("SafetyShiftInAvOrTv", (long)value);

		/// <summary>
		/// Gets the AFPointActivationAreaTag value of current package.
		/// </summary>
		public ushort AFPointActivationArea => (ushort)GetValue("AFPointActivationArea").ToStruct<long>(0L);

		internal void SetAFPointActivationArea(ushort value) => SetValue("AFPointActivationArea", (long)value);

		/// <summary>
		/// Gets the SwitchToRegisteredAFPointTag value of current package.
		/// </summary>
		public ushort SwitchToRegisteredAFPoint => (ushort)GetValue("SwitchToRegisteredAFPoint").ToStruct<long>(0L);

		internal void SetSwitchToRegisteredAFPoint(ushort value) => SetValue("SwitchToRegisteredAFPoint", (long)value);

		/// <summary>
		/// Gets the LensAFStopButtonTag value of current package.
		/// </summary>
		public ushort LensAFStopButton => (ushort)GetValue("LensAFStopButton").ToStruct<long>(0L);

		internal void SetLensAFStopButton(ushort value) => SetValue("LensAFStopButton", (long)value);

		/// <summary>
		/// Gets the AIServoTrackingSensitivityTag value of current package.
		/// </summary>
		public ushort AIServoTrackingSensitivity => (ushort)GetValue("AIServoTrackingSensitivity").ToStruct<long>(0L);

		internal void SetAIServoTrackingSensitivity(ushort value) => SetValue("AIServoTrackingSensitivity", (long)value);

		/// <summary>
		/// Gets the AIServoContinuousShootingTag value of current package.
		/// </summary>
		public ushort AIServoContinuousShooting => (ushort)GetValue("AIServoContinuousShooting").ToStruct<long>(0L);

		/// <summary>
		/// A new setting needs a getter and setter sharing one key string. Nothing in this class
		/// checks that key against the descriptors.
		/// </summary>
		internal void SetAIServoContinuousShooting(ushort value) => SetValue("AIServoContinuousShooting", (long)value);
	}
}
