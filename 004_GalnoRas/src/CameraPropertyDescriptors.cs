/*
 * Enumerates descriptors for a group of camera settings as two parallel runs of 22 entries each,
 * all with Update access. The first run asks the base class's CreateInterpretedTag for entries
 * keyed by raw numeric ids 0 to 21 and stored as single bytes. The second run builds entries keyed
 * by readable names and typed as integers. Entries at the same position in the two runs get the
 * same interpreter type, so a raw tag and its named counterpart read their values through the same
 * label table.
 */
using System.Collections.Generic;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Raw;

/// <summary>
/// Holds no state of its own: everything it describes comes from the enumerator below, and
/// TagCollectionBase builds the tag-based entries.
/// </summary>
internal sealed class CameraPropertyDescriptors : TagCollectionBase
{
	/// <summary>
	/// Because this uses yield return, nothing is built until enumeration starts, and each pass
	/// runs the body again and constructs new descriptors and interpreters.
	/// </summary>
	public override IEnumerator<PropertyDescriptor> GetEnumerator()
	{
		// Raw ids start at 0, and each raw entry's interpreter matches the named entry at the same
		// position below; for example, id 0 and FocusingScreen both use CategoryCatalog.
		yield return base.CreateInterpretedTag(0u, RawTagType.Byte, PropertyAccessLevels.Update, new CategoryCatalog());
		yield return base.CreateInterpretedTag(1u, RawTagType.Byte, PropertyAccessLevels.Update, new ToggleLabels2());
		yield return base.CreateInterpretedTag(2u, RawTagType.Byte, PropertyAccessLevels.Update, new YesNoLabels());
		yield return base.CreateInterpretedTag(3u, RawTagType.Byte, PropertyAccessLevels.Update, new YesNoLabels2());
		yield return base.CreateInterpretedTag(4u, RawTagType.Byte, PropertyAccessLevels.Update, new FocusLockModes());
		yield return base.CreateInterpretedTag(5u, RawTagType.Byte, PropertyAccessLevels.Update, new ViewModeNames());
		yield return base.CreateInterpretedTag(6u, RawTagType.Byte, PropertyAccessLevels.Update, new StopSetDescriptions());
		yield return base.CreateInterpretedTag(7u, RawTagType.Byte, PropertyAccessLevels.Update, new ElectronicFocusModes());
		yield return base.CreateInterpretedTag(8u, RawTagType.Byte, PropertyAccessLevels.Update, new ShotLabelSet());
		yield return base.CreateInterpretedTag(9u, RawTagType.Byte, PropertyAccessLevels.Update, new PositionLabels());
		yield return base.CreateInterpretedTag(10u, RawTagType.Byte, PropertyAccessLevels.Update, new BrightnessSetting());
		yield return base.CreateInterpretedTag(11u, RawTagType.Byte, PropertyAccessLevels.Update, new ViewLayoutTable());
		yield return base.CreateInterpretedTag(12u, RawTagType.Byte, PropertyAccessLevels.Update, new MirrorLockupModes());
		yield return base.CreateInterpretedTag(13u, RawTagType.Byte, PropertyAccessLevels.Update, new SpotMeteringModes());
		yield return base.CreateInterpretedTag(14u, RawTagType.Byte, PropertyAccessLevels.Update, new ToggleState2());
		yield return base.CreateInterpretedTag(15u, RawTagType.Byte, PropertyAccessLevels.Update, new FlashSyncMode());
		yield return base.CreateInterpretedTag(16u, RawTagType.Byte, PropertyAccessLevels.Update, new EnableStateLabels5());
		yield return base.CreateInterpretedTag(17u, RawTagType.Byte, PropertyAccessLevels.Update, new AutoFocusModes());
		yield return base.CreateInterpretedTag(18u, RawTagType.Byte, PropertyAccessLevels.Update, new AssistModeLabels());
		yield return base.CreateInterpretedTag(19u, RawTagType.Byte, PropertyAccessLevels.Update, new CameraStatusLabels());
		// Id 21 is yielded before id 20, so the output is not in id order here. This keeps
		// positions aligned with the named run, where AIServoContinuousShooting
		// (ShootingStatusMessages) comes before AIServoTrackingSensitivity
		// (TrackingSensitivityLevels). Pairing the two runs by index gives matching interpreters,
		// but assuming the nth raw entry has id n is wrong for the last two.
		yield return base.CreateInterpretedTag(21u, RawTagType.Byte, PropertyAccessLevels.Update, new ShootingStatusMessages());
		yield return base.CreateInterpretedTag(20u, RawTagType.Byte, PropertyAccessLevels.Update, new TrackingSensitivityLevels());
		// The named run starts here. These entries use MetadataPropertyType.Integer instead of a
		// byte raw type, and each gets its own new interpreter instance.
		yield return new PropertyDescriptor("FocusingScreen", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new CategoryCatalog());
		yield return new PropertyDescriptor("FinderDisplayDuringExposure", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ToggleLabels2());
		yield return new PropertyDescriptor("ShutterReleaseNoCFCard", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new YesNoLabels());
		yield return new PropertyDescriptor("ISOSpeedExpansion", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new YesNoLabels2());
		yield return new PropertyDescriptor("ShutterAELButton", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new FocusLockModes());
		yield return new PropertyDescriptor("ManualTv", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ViewModeNames());
		yield return new PropertyDescriptor("ExposureLevelIncrements", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new StopSetDescriptions());
		yield return new PropertyDescriptor("USMLensElectronicMF", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ElectronicFocusModes());
		yield return new PropertyDescriptor("LCDPanels", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ShotLabelSet());
		yield return new PropertyDescriptor("AEBSequenceAutoCancel", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new PositionLabels());
		yield return new PropertyDescriptor("AFPointIllumination", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new BrightnessSetting());
		yield return new PropertyDescriptor("AFPointSelection", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ViewLayoutTable());
		yield return new PropertyDescriptor("MirrorLockup", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new MirrorLockupModes());
		yield return new PropertyDescriptor("AFPointSpotMetering", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new SpotMeteringModes());
		yield return new PropertyDescriptor("FillFlashAutoReduction", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ToggleState2());
		yield return new PropertyDescriptor("ShutterCurtainSync", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new FlashSyncMode());
		yield return new PropertyDescriptor("SafetyShiftInAvOrTv", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new EnableStateLabels5());
		yield return new PropertyDescriptor("AFPointActivationArea", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new AutoFocusModes());
		yield return new PropertyDescriptor("SwitchToRegisteredAFPoint", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new AssistModeLabels());
		yield return new PropertyDescriptor("LensAFStopButton", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new CameraStatusLabels());
		yield return new PropertyDescriptor("AIServoContinuousShooting", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ShootingStatusMessages());
		// This ends the named run. A new setting needs both a raw tag and a named entry with the
		// same interpreter type, at matching positions, to keep the runs aligned.
		yield return new PropertyDescriptor("AIServoTrackingSensitivity", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new TrackingSensitivityLevels());
	}
}
